/*
 * Adapts the game's IPlatform interface to Steamworks. Initialize runs only when SteamManager
 * reports Steam ready: it builds the helper objects, requests user and global stats, starts the
 * leaderboard lookup, marks the status initialized and then initializes player prefs and the game
 * engine. Nearly every later member forwards to one of those helpers, so callers need a successful
 * Initialize first, since the helper fields stay null until then. Shutdown saves through
 * SaveManager and runs on application quit. Achievements, leaderboards and URLs are shown in the
 * Steam overlay.
 */
using UnityEngine;
using System.Collections.Generic;
using Steamworks;

public class SteamPlatform : MonoBehaviour, IPlatform
{
    Steamworks.CGameID m_GameID;

    SteamAchievementsStats steamAchievementsStats;
    SteamCloud steamCloud;
    SteamNetwork steamNetwork;
    SteamUtilities steamUtilities;

    public SteamAchievementsStats AchievementsStats { get { return steamAchievementsStats; } }
    public SteamCloud Cloud { get { return steamCloud; } }
    public SteamNetwork Network { get { return steamNetwork; } }
    public SteamUtilities Utilities { get { return steamUtilities; } }

    /// <summary>
    /// When SteamManager is not initialized nothing happens: helpers stay null, Status keeps its
    /// default value, and neither player prefs nor the game engine get initialized from here.
    /// </summary>
    public void Initialize(System.Action<bool> initComplete = null)
    {        
        if (SteamManager.Initialized)
        {
            if (Debugger.Platform) Debug.Log("SteamPlatform.Initialize()");  
            
            // Create some local objects.
            steamAchievementsStats = new SteamAchievementsStats(this);
            steamCloud = new SteamCloud();
            steamUtilities = new SteamUtilities();
            steamNetwork = new SteamNetwork();
            
            // User stats are requested before the global stats and the leaderboard lookup, all on
            // the same helper.
            steamAchievementsStats.RequestUserStats();

            // Request global statistics.
            steamAchievementsStats.RequestGlobalStats(null);

            // Find the valid leaderboard handles.
            steamAchievementsStats.FindLeaderboards();

            // Init platform-depended objects
            _status = PlatformStatus.Initalized;
            // Player prefs and the game engine are initialized only on this Steam-ready path,
            // after the status has been set.
            MyPlayerPrefs.Initialize();

            GameEngine.Instance.Initialize();

        }
    }

    void OnApplicationQuit()
    {
        // Quitting the application saves game data through Shutdown.
        Shutdown();
    }

    public void Shutdown()
    {
        SaveManager.Save();
    }

    // ----------------------------------------------------------------------
    //                    IPlatform
    // ----------------------------------------------------------------------
    public GamePlatform GamePlatform { get { return global::GamePlatform.SteamPC; } }

    /// <summary>
    /// This platform matches only GamePlatform.SteamPC.
    /// </summary>
    public bool IsPlatform(GamePlatform platform) { return this.GamePlatform == platform; }
    // ----------------------------------------------------------------------
    //                    Authentication
    // ----------------------------------------------------------------------
    public PlatformStatus Status { get { return _status; } }
    /// <summary>
    /// Holds its default value until Initialize succeeds.
    /// </summary>
    PlatformStatus _status;

    public void Authenticate(System.Action<bool> authComplete = null)
    {
        // Pointless
    }

    /// <summary>
    /// Both authentication properties return constant false on this platform.
    /// </summary>
    public bool AuthenticationInProgress { get { return false; } }
    public bool Authenticated { get { return false; } }

    public void SignOut()
    {
        // Pointless
    }

    // ----------------------------------------------------------------------
    //                    Achievements
    // ----------------------------------------------------------------------

    public void UnlockAchievement(AchievementID achievementID)
    {
        steamAchievementsStats.UnlockAchievement(achievementID);
        // Stats are stored right after unlocking so the unlock is sent to Steam straight away,
        // while ResetAchievement does not store here.
        steamAchievementsStats.StoreStats();
    }

    public void ResetAchievement(AchievementID achievementID)
    {
        steamAchievementsStats.ResetAchievement(achievementID);
    }

    public void ProgressAchievement(AchievementID achievementID, uint currProgress, uint maxProgress)
    {
        // Only exact equality unlocks: 5 of 5 unlocks and stores, while 3 of 5, and also 6 of 5,
        // take the progress branch.
        if (currProgress == maxProgress)
        {
            UnlockAchievement(achievementID);
        }
        else
        {
            steamAchievementsStats.ProgressAchievement(achievementID, currProgress, maxProgress);
        }

    }

    public void ShowAchievements()
    {
        // Opens the Steam overlay on its Achievements dialog.
        SteamFriends.ActivateGameOverlay("Achievements");
    }

    // ----------------------------------------------------------------------
    //                    Leaderboards
    // ----------------------------------------------------------------------

    public void ReportScore(LeaderboardID leaderboard, int score, int[] data, bool forceUpdate = false)
    {
        // ForceUpdate replaces the stored score, whereas KeepBest keeps the better one: with 100
        // stored on a higher-is-better board, reporting 80 leaves 100 unless forceUpdate is true.
        if (forceUpdate)
        {
            steamAchievementsStats.ReportScore(leaderboard, score, data, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate);
        }
        else
        {
            steamAchievementsStats.ReportScore(leaderboard, score, data, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest);
        }
      
    }

    public void FindNextLeaderboards()
    {
        steamAchievementsStats.FindNextLeaderboard();
    }

    public void ShowLeaderboards()
    {
        // Opens the same overlay dialog as ShowAchievements.
        SteamFriends.ActivateGameOverlay("Achievements");
    }
    // ----------------------------------------------------------------------
    //                    Cloud
    // ----------------------------------------------------------------------
    public bool IsFileExists(string filePath) { return steamCloud.IsFileExists(filePath); }

    /// <summary>
    /// data comes back through the out parameter, and the return value is the cloud helper's
    /// success flag.
    /// </summary>
    public bool ReadFile(string filePath, out byte[] data) { return steamCloud.ReadFile(filePath, out data); }
    public bool WriteFile(string filePath, byte[] data) { return steamCloud.WriteFile(filePath, data); }
    public void DeleteFile(string filePath) { steamCloud.DeleteFile(filePath); }
    public void MoveFile(string srcFilePath, string dstFilePath) { steamCloud.MoveFile(srcFilePath, dstFilePath); }
    public void CopyFile(string srcFilePath, string dstFilePath) { steamCloud.CopyFile(srcFilePath, dstFilePath); }

    // ----------------------------------------------------------------------
    //                    Stats
    // ----------------------------------------------------------------------
    public void RequestCurrentStats(System.Action<bool> onStatsReceived = null)
    {
        steamAchievementsStats.RequestCurrentStats(onStatsReceived);
    }

    public void RequestGlobalStats(System.Action<bool> onStatsReceived = null)
    {
        steamAchievementsStats.RequestGlobalStats(onStatsReceived);
    }

    public int      GetIntUserStat  (StatisticID stat) { return steamAchievementsStats.GetIntLocalStat(stat); }
    /// <summary>
    /// Global stats come back as long and double, the wider types Steam uses for aggregated values,
    /// while user stats use int and float.
    /// </summary>
    public long     GetIntGloblStat (StatisticID stat) { return steamAchievementsStats.GetIntGlboalStat(stat); }
    public float    GetFloatUserStat(StatisticID stat) { return steamAchievementsStats.GetFloatLocalStat(stat); }
    public double   GetFloatGloblStat(StatisticID stat) { return steamAchievementsStats.GetFloatGlboalStat(stat); }

    /// <summary>
    /// send defaults to true and is passed to the helper unchanged.
    /// </summary>
    public void SetStatsFloat(StatisticID statID, float value, bool send = true)
    {
        steamAchievementsStats.SetStatsFloat(statID, value, send);
    }

    public void SetStatsInt(StatisticID statID, int value, bool send = true)
    {
        steamAchievementsStats.SetStatsInt(statID, value, send);
    }

    public bool StoreStats()
    {
        return steamAchievementsStats.StoreStats();
    }


    // ----------------------------------------------------------------------
    //                   Leaderboards
    // ----------------------------------------------------------------------

    public void DownloadLeaderboardEntries(LeaderboardID leaderboardID, int rangeStart, int rangeEnd, bool isFull, System.Action<List<LeaderboardEntry_t>> onLeaderboardDownloaded = null)
    {
        // isFull chooses the helper's Full download variant, and the range and callback are passed
        // through unchanged either way.
        if (isFull)
        {
            steamAchievementsStats.DownloadLeaderboardEntriesFull(leaderboardID, rangeStart, rangeEnd, onLeaderboardDownloaded);
        }
        else
        {
            steamAchievementsStats.DownloadLeaderboardEntries(leaderboardID, rangeStart, rangeEnd, onLeaderboardDownloaded);
        }

    }

    /// <summary>
    /// Reflects the helper's LeaderboardFound flag, set by the lookup started in Initialize.
    /// </summary>
    public bool LeaderboardsFound { get { return steamAchievementsStats.LeaderboardFound; } }

    public void SetLeaderboardUploadedCallback(System.Action<LeaderboardID, LeaderboardScoreUploaded_t> callback)
    {
        steamAchievementsStats.SetLeaderboardUploadedCallback(callback);
    }

    // ----------------------------------------------------------------------
    //                   Overlay
    // ----------------------------------------------------------------------
    public bool IsOverlayActive()
    {
        // Reads the overlay state kept by the utilities helper.
        return steamUtilities.IsOverlayActive;
    }

    // ----------------------------------------------------------------------
    //                    Riching
    // ----------------------------------------------------------------------

    public int GetVersion { get { return 0; } }
    /// <summary>
    /// GetVersion and GetLanguage both return the constant 0.
    /// </summary>
    public int GetLanguage { get { return 0; } }

    // ----------------------------------------------------------------------
    //                    Browser
    // ----------------------------------------------------------------------
    public void OpenURL(string url)
    {
        // The page opens in the Steam overlay's browser rather than in an external browser.
        SteamFriends.ActivateGameOverlayToWebPage(url);
    }
}
