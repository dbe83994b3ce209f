using System;
using System.IO;
using Steamworks;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    void Restart(bool sameSteamUser)
    {
        Engine.Quit();
        Engine.Reset();
        if (!sameSteamUser)
            SteamStandIn.Reset();
        Host.RegisterScenes();
        Boot();
    }

    static void AssertAllSaved()
    {
        foreach (IntKeys key in Enum.GetValues(typeof(IntKeys)))
            Assert.Equal(10 + (int)key, SaveManager.GetIntValue(key));
        foreach (ULongKeys key in Enum.GetValues(typeof(ULongKeys)))
            Assert.Equal(5000000000UL + (ulong)key, SaveManager.GetULongValue(key));
        foreach (FloatKeys key in Enum.GetValues(typeof(FloatKeys)))
            Assert.Equal(250.5f + (int)key, SaveManager.GetFloatValue(key));
        Assert.Equal("0,4", SaveManager.GetStringValue(StringKeys.UnlockedMasksIds));
        Assert.Equal("power", SaveManager.GetStringValue(StringKeys.MasksPower));
    }

    [Fact]
    public void EverySavedValueComesBackInTheNextRunFromTheFileAndFromTheCloud()
    {
        Boot();
        foreach (IntKeys key in Enum.GetValues(typeof(IntKeys)))
            SaveManager.SetIntValue(key, 10 + (int)key);
        foreach (ULongKeys key in Enum.GetValues(typeof(ULongKeys)))
            SaveManager.SetULongValue(key, 5000000000UL + (ulong)key);
        foreach (FloatKeys key in Enum.GetValues(typeof(FloatKeys)))
            SaveManager.SetFloatValue(key, 250.5f + (int)key);
        SaveManager.SetStringValue(StringKeys.UnlockedMasksIds, "0,4");
        SaveManager.SetStringValue(StringKeys.MasksPower, "power");
        // The saved values put the player at level 3, which the avatar shows after restart.
        Assert.Equal(3, SaveManager.GetCurrentLevel());

        Restart(false);
        AssertAllSaved();
        Assert.Contains("[Menu Avatar Level] 3", Screen);

        // With prefs.txt gone and the same Steam user kept, values can only come back from the
        // cloud.
        File.Delete(Path.Combine(DataDir, "prefs.txt"));
        Restart(true);
        AssertAllSaved();
        Assert.Empty(Engine.Exceptions);
    }
}
