/*
 * Plays single rounds through the real game loop, steering with simulated arrow keys. Guests are
 * linked through GameTest helpers. Each test starts at Play on the start screen, then checks score
 * and best score, leaning and falling, steering speed after a link, doors leading to a new world,
 * and special guests' effects.
 */
using Steamworks;
using UnityEngine;
using Xunit;

public class SingleRoundTests : GameTest
{
    void StartRound()
    {
        Boot();
        Press(KeyCode.Return, 1f);
        // The round must already be playing once the Return press finishes.
        Assert.Equal(GameState.PLAYING, GameEngine.Instance.CurrentState);
    }

    [Fact]
    public void ARoundFromThePlayButtonEndsOnTheEndScreenWithItsScoreAndKeepsTheBest()
    {
        StartRound();
        Assert.Contains("[Player 1] WELCOME TO THE " + Env.currentWorld.worldName, Screen);

        RunUntil(() => GameEngine.Instance.CurrentState == GameState.END_SINGLE, 120f);
        int links = Env.getScore();
        Assert.True(links > 0);
        Assert.Contains("[Score P1] " + links, Screen);
        Assert.Contains("[Player 1 GAME OVER] shown", Screen);
        RunUntil(() => GUIController.Instance.CurrentScreenType == ScreenType.END_SCREEN);
        Assert.Contains("[Result] " + links, Screen);
        Assert.Contains("[Best] " + links, Screen);

        // The current screen text length marks where the replay's text begins, so the check below
        // ignores the first round's lines.
        int mark = Screen.Length;
        Press(KeyCode.Return, 1f);
        Assert.Equal(GameState.PLAYING, GameEngine.Instance.CurrentState);
        Assert.Contains("[Score P1] 0", Since(mark));
        RunUntil(() => GUIController.Instance.CurrentScreenType == ScreenType.END_SCREEN, 120f);
        // The stored best is the higher of the two rounds' scores.
        int best = Mathf.Max(links, Env.getScore());
        Press(KeyCode.Escape, 1f);
        Assert.Equal(ScreenType.START_SCREEN, GUIController.Instance.CurrentScreenType);
        Assert.Equal(best, SaveManager.GetIntValue(IntKeys.BestScore));

        Engine.Quit();
        Engine.Reset();
        SteamStandIn.Reset();
        Host.RegisterScenes();
        Boot();
        Assert.Equal(best, SaveManager.GetIntValue(IntKeys.BestScore));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SteeringLeansTheChainWhichWalksThatWayAndFallsPastMinusOne()
    {
        StartRound();
        float startX = Env.partyPeople.transform.position.x;
        Input.SetKey(KeyCode.LeftArrow, true);
        Run(0.3f);
        // After 0.3 s of holding left, the bend is clearly negative but has not reached -1.
        Assert.InRange(Env.GetCurrentBendFactor(), -0.99f, -0.1f);
        Assert.True(Env.isPlaying());
        // The first rotation indicator's needle is turned more than 5 degrees.
        Assert.True(GUIController.Instance.rotateIndicators[0].needle.localRotation.eulerAngles.z > 5f);
        Assert.True(Env.partyPeople.transform.position.x < startX);

        RunUntil(() => Env.isEnded(), 5f);
        // The round ends once the bend reaches -1 or less.
        Assert.True(Env.GetCurrentBendFactor() <= -1f);
        Assert.Equal(GameState.END_SINGLE, GameEngine.Instance.CurrentState);
    }

    [Fact]
    public void ALinkOnAStrongLeftLeanSpeedsTheSteeringUpAsOneOnARightLeanDoes()
    {
        StartRound();
        LinkGuestsUntil(() => Env.getScore() >= 2);
        Person guest = null;
        // Balance is called while waiting, so the chain stays up until a resting guest appears.
        RunUntil(() => { Balance(); guest = Env.partyPeople.getTempPeople().Find(p => !p.isMoving()); return guest != null; }, 20f);
        Input.SetKey(KeyCode.RightArrow, false);
        Input.SetKey(KeyCode.LeftArrow, true);
        RunUntil(() => Env.GetCurrentBendFactor() < -0.8f, 5f);
        // Linking during a strong left lean drives the party factor below -1.
        guest.handleSticked(false);
        Assert.True(Env.CurrentPartyFactor < -1f);

        float bend = Env.GetCurrentBendFactor();
        Env.handleHold(Direction.RIGHT, 1f);
        // The bend rate from one right hold must exceed 3 per second, which shows the link sped up
        // the steering.
        Assert.True((Env.GetCurrentBendFactor() - bend) / Time.deltaTime > 3f);
    }

    [Fact]
    public void TenLinksBringDoorsAndTheChainLeaningIntoThemGoesToANewWorld()
    {
        StartRound();
        LinkGuestsUntil(() => Env.getScore() >= 10);
        RunUntil(() => { Balance(); return Screen.Contains("Doors World P1] "); }, 20f);
        // This picks the doors whose side and world name appear in the screen text.
        Doors doors = System.Array.Find(Env.GetComponentsInChildren<Doors>(), d => Screen.Contains((d.isLeft() ? "[Left" : "[Right") + " Doors World P1] " + Env.getWorld(d.worldId).worldName));
        string next = Env.getWorld(doors.worldId).worldName;
        Assert.NotEqual(next, Env.currentWorld.worldName);

        int people = Env.getPeopleNumber();
        Vector3 pos = Env.partyPeople.transform.position;
        // Only the chain's x is moved onto the doors; y and z stay.
        Env.partyPeople.transform.position = new Vector3(doors.transform.position.x, pos.y, pos.z);
        for (int i = 0; i < 30; i++)
        {
            Balance();
            Engine.Step(Frame);
        }
        Assert.Equal(next, Env.currentWorld.worldName);
        Assert.Contains("[Player 1] WELCOME TO THE " + next, Screen);
        // Going through doors removes 40 percent of the people, rounded down. For example, 12
        // people lose 4 and keep 8.
        Assert.Equal(people - (int)(people * 0.4f), Env.getPeopleNumber());
        Assert.True(Env.isPlaying());
    }

    [Fact]
    public void SpecialGuestsAreAnnouncedAndActThroughTheGamesParts()
    {
        StartRound();
        PeopleGenerator generator = Env.peopleGenerator;
        Person[] specials = generator.specialPrefabs;
        // Only round-camera specials are left, so the next special guest is the upside mask.
        generator.specialPrefabs = System.Array.FindAll(specials, p => p.specialAbility == Ability.ROUND_CAMERA);
        LinkGuestsUntil(() => Screen.Contains("[Player 1] UPSIDE MASK"));
        Assert.Contains("[Special Guest Mask P1] UPSIDE MASK", Screen);
        Assert.True(GameManager.Instance.GetPlayerManager(0).followCamera.isUpside());

        generator.specialPrefabs = System.Array.FindAll(specials, p => p.specialAbility == Ability.REMOVE_PEOPLE);
        LinkGuestsUntil(() => Screen.Contains("[Player 1] BOUNCER MASK"));
        // The bouncer's effect leaves the people count 3 to 5 below the score plus one.
        Assert.InRange(Env.getScore() + 1 - Env.getPeopleNumber(), 3, 5);
    }
}
