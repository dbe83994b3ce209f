/*
 * Boots to the start screen, walks focus down to EXIT, confirms quitting, and expects prefs.txt
 * saved in the data folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void TheGameStartsOnTheStartScreenAndQuitsFromItsExitDialog()
    {
        Boot();
        Assert.Contains("[Loading Fade] plays Fade_Loading", Screen);
        Assert.Contains("[Start Screen] shown", Screen);
        Assert.Contains("[PLAY (focused)] shown", Screen);
        Assert.Contains("[Menu Avatar Name] " + Steamworks.SteamStandIn.LocalUser.Name, Screen);
        Assert.Empty(Engine.Exceptions);

        int mark = Screen.Length;
        Press(KeyCode.DownArrow);
        Assert.Contains("[PLAY (focused)] hidden", Since(mark));
        Assert.Contains("[MULTIPLAYER (focused)] shown", Since(mark));

        // Four more presses take focus from MULTIPLAYER past MASKS, OPTIONS and HELP to EXIT,
        // which must be the last line printed.
        for (int i = 0; i < 4; i++)
            Press(KeyCode.DownArrow);
        Assert.EndsWith("[EXIT (focused)] shown", Screen.TrimEnd());
        Press(KeyCode.Return);
        Assert.Contains("[QUIT? NO (focused)] shown", Screen);
        // RightArrow moves focus off NO in the quit dialog, Return then confirms, and the
        // one-second wait lets the fade start.
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return, 1f);
        Assert.Contains("[Fade] shown", Screen);
        Assert.True(Engine.QuitRequested);

        Engine.Quit();
        Assert.True(File.Exists(Path.Combine(DataDir, "prefs.txt")));
        Assert.Empty(Engine.Exceptions);
    }
}
