/*
 * Plays a two-player local round end to end: from the start menu into the local character screen,
 * a mask choice and ready-up for each player, a split-screen round on one world, and the end
 * screen naming the player who stayed up.
 */
using UnityEngine;
using Xunit;

public class LocalRoundTests : GameTest
{
    [Fact]
    public void TwoPlayersChooseMasksReadyUpPlaySideBySideAndTheOneWhoKeepsBalanceWins()
    {
        Boot();
        SaveManager.UnlockMask(3);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Assert.Contains("[LOCAL (focused)] shown", Screen);
        Press(KeyCode.Return, 1f);
        Assert.Equal(ScreenType.LOCAL_CHARACTER_SCREEN, GUIController.Instance.CurrentScreenType);
        Assert.Contains("[Player 1 Select] shown", Screen);
        Assert.Contains("[Player 2 Select] shown", Screen);

        // One D press moves player 1 from mask 0 to mask 3, unlocked above, while player 2 keeps
        // mask 0.
        Press(KeyCode.D);
        Assert.Contains("[Player 1 Mask] DEVIL MASK", Screen);
        Assert.Equal(3, GameManager.Instance.GetPlayerMaskID(0));
        Assert.Equal(0, GameManager.Instance.GetPlayerMaskID(1));
        // F readies player 1 only; the round starts once H readies player 2 as well.
        Press(KeyCode.F);
        Assert.Contains("[Player 1 Ready] READY", Screen);
        Assert.Equal(ScreenType.LOCAL_CHARACTER_SCREEN, GUIController.Instance.CurrentScreenType);
        Press(KeyCode.H, 1f);
        Assert.Equal(GameState.PLAYING, GameEngine.Instance.CurrentState);
        Assert.Equal(GameMode.Local, GameManager.Instance.GameMode);

        Environment one = EnvironmentFactory.GetEnvironment(PlayerID.One);
        Environment two = EnvironmentFactory.GetEnvironment(PlayerID.Two);
        Assert.Equal(one.currentWorld.worldId, two.currentWorld.worldId);
        // Player 1's camera takes the top half of the screen and player 2's the bottom half.
        Assert.Equal(new Rect(0f, 0.5f, 1f, 0.5f).ToString(), GameManager.Instance.GetPlayerManager(0).playerCamera.thisCamera.rect.ToString());
        Assert.Equal(new Rect(0f, 0f, 1f, 0.5f).ToString(), GameManager.Instance.GetPlayerManager(1).playerCamera.thisCamera.rect.ToString());

        // Player 1 leans left and keeps leaning; player 2 steers against the lean.
        Input.SetKey(KeyCode.A, true);
        // J steers player 2 left and L steers it right, always against the lean, while player 1
        // holds A until its round ends.
        RunUntil(() =>
        {
            bool leansRight = two.GetCurrentBendFactor() > 0f;
            Input.SetKey(KeyCode.J, leansRight);
            Input.SetKey(KeyCode.L, !leansRight);
            return one.isEnded();
        }, 10f);
        Assert.True(two.GetCurrentBendFactor() > -1f && two.GetCurrentBendFactor() < 1f);
        Assert.False(two.isEnded());
        Assert.Contains("[Player 2] YOU WIN!", Screen);
        // All keys are released so none stays held into the end screen.
        Input.SetKey(KeyCode.A, false);
        Input.SetKey(KeyCode.J, false);
        Input.SetKey(KeyCode.L, false);

        RunUntil(() => GUIController.Instance.CurrentScreenType == ScreenType.LOCAL_END_SCREEN);
        Assert.Contains("[Winner] PLAYER 2 WINS", Screen);
        int mark = Screen.Length;
        // Return leaves the end screen for the start screen, which reopens with LOCAL focused.
        Press(KeyCode.Return, 1f);
        Assert.Equal(ScreenType.START_SCREEN, GUIController.Instance.CurrentScreenType);
        Assert.Contains("[LOCAL (focused)] shown", Since(mark));
        Assert.Empty(Engine.Exceptions);
    }
}
