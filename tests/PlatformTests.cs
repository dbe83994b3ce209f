using System.Collections.Generic;
using System.Text;
using Steamworks;
using UnityEngine;
using Xunit;

public class PlatformTests : GameTest
{
    [Fact]
    public void ARoundsEndReachesAchievementsStatsAndLeaderboardsAndOnlyAnOnlineRoundRatesTheSkillAndRank()
    {
        Boot();
        // The count of online rounds is seeded with four before the avatar downloads leaderboards;
        // with that count the avatar still shows its not-yet text.
        SaveManager.SetULongValue(ULongKeys.TotalMultiPlays, 4);
        GUIController.Instance.menuAvatar.DownloadLeaderboards();
        Assert.True(GUIController.Instance.menuAvatar.notYetText.activeSelf);

        int rankShown = 0;
        GUIController.Instance.menuAvatar.onRankUpdated += (rank, change) => rankShown = rank;
        // Total dance time starts at 3595, so one single round earns DANCE_1 but not DANCE_5, as
        // asserted below.
        SaveManager.SetFloatValue(FloatKeys.TotalDanceTime, 3595f);
        Press(KeyCode.Return, 1f);
        Environment env = EnvironmentFactory.GetEnvironment(PlayerID.One);
        RunUntil(() => GUIController.Instance.CurrentScreenType == ScreenType.END_SCREEN, 120f);
        int score = env.getScore();

        bool achieved;
        SteamUserStats.GetAchievement(AchievementID.DANCE_1.ToString(), out achieved);
        Assert.True(achieved);
        SteamUserStats.GetAchievement(AchievementID.DANCE_5.ToString(), out achieved);
        Assert.False(achieved);

        IPlatform platform = Platform.Current;
        Assert.Equal(1, platform.GetIntUserStat(StatisticID.TotalPlays));
        bool received = false;
        // The global stats answer arrives through a callback, so the test runs frames before
        // reading it.
        platform.RequestGlobalStats(ok => received = ok);
        Run(0.1f);
        Assert.True(received);
        Assert.Equal(1L, platform.GetIntGloblStat(StatisticID.TotalPlays));

        List<LeaderboardEntry_t> entries = null;
        platform.DownloadLeaderboardEntries(LeaderboardID.BestScore, 1, 10, false, e => entries = e);
        Run(0.1f);
        // The top leaderboard entry holds this round's score.
        Assert.Equal(score, entries[0].m_nScore);
        // After a single round, skill is still 0 and no rank update has reached the avatar.
        Assert.Equal(0, SaveManager.GetIntValue(IntKeys.LastSkill));
        Assert.Equal(0, rankShown);

        // Escape leaves the end screen, and the presses that follow repeat the walk to online
        // play.
        Press(KeyCode.Escape, 1f);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return, 1f);
        Press(KeyCode.Return, 1f);
        RunUntil(() => GUIController.Instance.CurrentScreenType == ScreenType.ONLINE_END_SCREEN, 400f);
        // The extra run lets the skill and rank results reach the avatar.
        Run(0.1f);
        int skill = SaveManager.GetIntValue(IntKeys.LastSkill);
        Assert.NotEqual(0, skill);
        Assert.Contains("[Menu Avatar Skill] " + skill, Screen);
        Assert.Contains("[Menu Avatar Rank] 1", Screen);
        Assert.False(GUIController.Instance.menuAvatar.notYetText.activeSelf);
        Assert.Equal(1, SaveManager.GetIntValue(IntKeys.LastRank));
        // The rank event carries rank 1, which matches the saved last rank and the text on the
        // avatar.
        Assert.Equal(1, rankShown);
    }

    [Fact]
    public void CloudFilesAndTheOverlayGoThroughThePlatform()
    {
        Boot();
        IPlatform platform = Platform.Current;
        byte[] data = Encoding.UTF8.GetBytes("chain");
        Assert.True(platform.WriteFile("a.sav", data));
        // After copying a to b, moving b to c and deleting a, only c remains, holding the original
        // bytes.
        platform.CopyFile("a.sav", "b.sav");
        platform.MoveFile("b.sav", "c.sav");
        platform.DeleteFile("a.sav");
        Assert.False(platform.IsFileExists("a.sav"));
        Assert.False(platform.IsFileExists("b.sav"));
        byte[] read;
        Assert.True(platform.ReadFile("c.sav", out read));
        Assert.Equal(data, read);
        // Reading a deleted file reports failure.
        Assert.False(platform.ReadFile("a.sav", out read));

        platform.ShowAchievements();
        Run(0.1f);
        Assert.True(platform.IsOverlayActive());
        Assert.Equal("Achievements", SteamStandIn.LocalUser.OverlayDialog);
        SteamStandIn.LocalUser.CloseOverlay();
        Run(0.1f);
        Assert.False(platform.IsOverlayActive());
        platform.OpenURL("https://example.org/party");
        Assert.Equal("https://example.org/party", SteamStandIn.LocalUser.OverlayURL);
    }
}
