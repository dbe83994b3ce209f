using System;
using System.IO;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test starts a fresh world, Steam and save folder, and reads what the game shows (its
/// printed lines) from Screen.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const float Frame = 1f / 60f;

    readonly StringWriter screen = new StringWriter();
    readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        System.Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        Engine.Reset();
        SteamStandIn.Reset();
        UnityEngine.Random.InitState(7);
        Engine.Output = screen;
        Host.RegisterScenes();
    }

    public virtual void Dispose()
    {
        Engine.Output = Console.Out;
        string keep = System.Environment.GetEnvironmentVariable("GAME_TEST_SCREENS");
        if (!string.IsNullOrEmpty(keep))
            File.WriteAllText(Path.Combine(keep, GetType().Name + "-" + DateTime.Now.Ticks + ".txt"), Screen);
        if (Directory.Exists(dataDir))
            Directory.Delete(dataDir, true);
    }

    protected string Screen { get { return screen.ToString(); } }

    protected string DataDir { get { return dataDir; } }

    /// <summary>
    /// Loads the first scene as Main does and runs until the start screen is up.
    /// </summary>
    protected void Boot()
    {
        SceneManager.LoadScene("loading");
        RunUntil(() => GUIController.Instance != null && GUIController.Instance.CurrentScreenType == ScreenType.START_SCREEN && GameEngine.Instance.IsInputEnabled);
        Run(1f);
    }

    protected void Run(float seconds)
    {
        Engine.Run(seconds, Frame);
    }

    protected void RunUntil(Func<bool> done, float maxSeconds = 30f)
    {
        for (float t = 0; !done(); t += Frame)
        {
            Assert.True(t < maxSeconds, "timed out");
            Engine.Step(Frame);
        }
    }

    /// <summary>
    /// A key typed once, then time for the game to answer it.
    /// </summary>
    protected void Press(KeyCode key, float after = 0.4f)
    {
        Input.Press(key);
        Run(after);
    }

    /// <summary>
    /// What the screen printed since the mark.
    /// </summary>
    protected string Since(int mark)
    {
        return Screen.Substring(mark);
    }

    protected Environment Env { get { return EnvironmentFactory.GetEnvironment(PlayerID.One); } }

    /// <summary>
    /// Holds the key against the lean, as a player keeping the chain up would.
    /// </summary>
    protected void Balance()
    {
        bool leansRight = Env.GetCurrentBendFactor() > 0f;
        Input.SetKey(KeyCode.LeftArrow, leansRight);
        Input.SetKey(KeyCode.RightArrow, !leansRight);
    }

    /// <summary>
    /// Guests who have walked in link on (as when the chain reaches them) until done.
    /// </summary>
    protected void LinkGuestsUntil(System.Func<bool> done)
    {
        for (float t = 0; !done(); t += Frame)
        {
            Assert.True(t < 60f, "timed out");
            Balance();
            foreach (Person p in Env.partyPeople.getTempPeople().ToArray())
                if (!p.isMoving())
                    p.handleSticked(false);
            Engine.Step(Frame);
        }
    }
}
