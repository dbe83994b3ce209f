/*
 * Wraps the Steamworks user-stats calls the game uses: local and global stats, achievements and
 * leaderboards, each named by its enum value's name. Stats requests queue their callbacks in
 * onStatsReceived, and the next result, success or failure, runs and clears all of them.
 * Leaderboards are found in LeaderboardID order, one lookup at a time, so leaderboardsFound is
 * both how many handles are valid and the index of the next lookup. A report or download for a
 * board not found yet is stored in waitingForLeaderboards and rerun after each later find, queuing
 * itself again if its board is still missing.
 */
using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

/// <summary>
/// Steam achievements, statistics and leaderboards for SteamPlatform. The Steam names are the enum
/// names of AchievementID, StatisticID and LeaderboardID. Leaderboards are looked up one after
/// another; reports and downloads asked for before theirs is found wait and run once it is.
/// </summary>
public class SteamAchievementsStats
{
    SteamPlatform platform;

    /// <summary>
    /// Held so the registration lasts as long as this object; the callback answers every
    /// RequestCurrentStats.
    /// </summary>
    Callback<UserStatsReceived_t> userStatsReceived;
    /// <summary>
    /// Each entry is called once, by the next stats result, and then dropped.
    /// </summary>
    List<Action<bool>> onStatsReceived = new List<Action<bool>>();

    /// <summary>
    /// Indexed by LeaderboardID; only the first leaderboardsFound entries hold real handles.
    /// </summary>
    SteamLeaderboard_t[] leaderboards = new SteamLeaderboard_t[(int)LeaderboardID.Count];
    int leaderboardsFound;
    /// <summary>
    /// Stops a second lookup from starting while one is pending, so two lookups never race for the
    /// same index.
    /// </summary>
    bool findingLeaderboard;
    List<Action> waitingForLeaderboards = new List<Action>();
    Action<LeaderboardID, LeaderboardScoreUploaded_t> onLeaderboardUploaded;

    public SteamAchievementsStats(SteamPlatform steamPlatform)
    {
        platform = steamPlatform;
        userStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
    }

    /// <summary>
    /// Completes one Steam call with its own CallResult, so calls of one kind may overlap.
    /// </summary>
    static void OnCallResult<T>(SteamAPICall_t call, Action<T, bool> onResult) where T : struct
    {
        // Declared before it is assigned so the lambda can capture it and dispose of its own
        // CallResult once it fires; Dispose runs before onResult, so the handle is released even
        // if onResult throws.
        CallResult<T> callResult = null;
        callResult = CallResult<T>.Create((result, ioFailure) =>
        {
            callResult.Dispose();
            onResult(result, ioFailure);
        });
        callResult.Set(call);
    }

    // ----------------------------------------------------------------------
    //                    Stats
    // ----------------------------------------------------------------------
    public void RequestUserStats()
    {
        RequestCurrentStats(null);
    }

    public void RequestCurrentStats(Action<bool> onReceived)
    {
        if (onReceived != null)
            onStatsReceived.Add(onReceived);
        // False means the request was not sent, so the queued callbacks hear false at once instead
        // of waiting.
        if (!SteamUserStats.RequestCurrentStats())
            OnStatsReceived(false);
    }

    void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        // Steam reports stats for other users too; only the local user's answer completes the
        // queue.
        if (pCallback.m_steamIDUser == SteamUser.GetSteamID())
            OnStatsReceived(pCallback.m_eResult == EResult.k_EResultOK);
    }

    void OnStatsReceived(bool success)
    {
        if (Debugger.Platform) Debug.Log("SteamAchievementsStats: user stats received " + success);
        // Copied and cleared before the loop, so a callback that calls RequestCurrentStats again
        // queues for the next result instead of being run in this one.
        Action<bool>[] callbacks = onStatsReceived.ToArray();
        onStatsReceived.Clear();
        foreach (Action<bool> callback in callbacks)
            callback(success);
    }

    public void RequestGlobalStats(Action<bool> onReceived)
    {
        // The argument is the number of days of history to fetch; 0 asks for none.
        OnCallResult<GlobalStatsReceived_t>(SteamUserStats.RequestGlobalStats(0), (result, ioFailure) =>
        {
            if (onReceived != null)
                onReceived(!ioFailure && result.m_eResult == EResult.k_EResultOK);
        });
    }

    public int GetIntLocalStat(StatisticID stat)
    {
        int value;
        SteamUserStats.GetStat(stat.ToString(), out value);
        return value;
    }

    public float GetFloatLocalStat(StatisticID stat)
    {
        float value;
        SteamUserStats.GetStat(stat.ToString(), out value);
        return value;
    }

    public long GetIntGlboalStat(StatisticID stat)
    {
        long value;
        SteamUserStats.GetGlobalStat(stat.ToString(), out value);
        return value;
    }

    public double GetFloatGlboalStat(StatisticID stat)
    {
        double value;
        SteamUserStats.GetGlobalStat(stat.ToString(), out value);
        return value;
    }

    public void SetStatsInt(StatisticID stat, int value, bool send)
    {
        SteamUserStats.SetStat(stat.ToString(), value);
        // With send false the change stays local until StoreStats runs.
        if (send)
            StoreStats();
    }

    public void SetStatsFloat(StatisticID stat, float value, bool send)
    {
        SteamUserStats.SetStat(stat.ToString(), value);
        if (send)
            StoreStats();
    }

    public bool StoreStats()
    {
        // Uploads every stat and achievement change made since the last store.
        return SteamUserStats.StoreStats();
    }

    // ----------------------------------------------------------------------
    //                    Achievements
    // ----------------------------------------------------------------------
    public void UnlockAchievement(AchievementID achievement)
    {
        // Marks the achievement locally; it reaches the server with the next StoreStats.
        SteamUserStats.SetAchievement(achievement.ToString());
    }

    public void ResetAchievement(AchievementID achievement)
    {
        SteamUserStats.ClearAchievement(achievement.ToString());
    }

    public void ProgressAchievement(AchievementID achievement, uint currProgress, uint maxProgress)
    {
        // Shows a progress notice only; it does not unlock the achievement.
        SteamUserStats.IndicateAchievementProgress(achievement.ToString(), currProgress, maxProgress);
    }

    // ----------------------------------------------------------------------
    //                    Leaderboards
    // ----------------------------------------------------------------------
    public bool LeaderboardFound { get { return leaderboardsFound >= (int)LeaderboardID.Count; } }

    /// <summary>
    /// With three boards and leaderboardsFound 1, board 0 counts as found and boards 1 and 2 do
    /// not.
    /// </summary>
    bool IsFound(LeaderboardID leaderboard) { return (int)leaderboard < leaderboardsFound; }

    public void FindLeaderboards()
    {
        FindNextLeaderboard();
    }

    /// <summary>
    /// Looks up the first leaderboard not found yet; when found, the waiting requests run and the
    /// next one is looked up. A failed lookup stops there until this is called again.
    /// </summary>
    public void FindNextLeaderboard()
    {
        if (LeaderboardFound || findingLeaderboard)
            return;
        findingLeaderboard = true;
        // Boards are found in enum order, so the count of found ones names the next board to look
        // up.
        LeaderboardID leaderboard = (LeaderboardID)leaderboardsFound;
        OnCallResult<LeaderboardFindResult_t>(SteamUserStats.FindLeaderboard(leaderboard.ToString()), (result, ioFailure) =>
        {
            findingLeaderboard = false;
            // A failure leaves leaderboardsFound unchanged, so the next call retries the same
            // board, and waiting requests stay queued.
            if (ioFailure || result.m_bLeaderboardFound == 0)
            {
                Debug.LogWarning("SteamAchievementsStats: leaderboard not found: " + leaderboard);
                return;
            }
            leaderboards[leaderboardsFound++] = result.m_hSteamLeaderboard;
            // The list is swapped out before the loop because a request whose board is still
            // missing adds itself again, which would change a list being iterated.
            List<Action> waiting = waitingForLeaderboards;
            waitingForLeaderboards = new List<Action>();
            foreach (Action request in waiting)
                request();
            // Chains on to the next board until LeaderboardFound is true.
            FindNextLeaderboard();
        });
    }

    public void SetLeaderboardUploadedCallback(Action<LeaderboardID, LeaderboardScoreUploaded_t> callback)
    {
        onLeaderboardUploaded = callback;
    }

    public void ReportScore(LeaderboardID leaderboard, int score, int[] data, ELeaderboardUploadScoreMethod method)
    {
        if (!IsFound(leaderboard))
        {
            // Rerun after the next find; it may queue itself again if that find was another board.
            waitingForLeaderboards.Add(() => ReportScore(leaderboard, score, data, method));
            return;
        }
        // With no details, data is null and a count of 0 is passed.
        SteamAPICall_t call = SteamUserStats.UploadLeaderboardScore(leaderboards[(int)leaderboard], method, score, data, data != null ? data.Length : 0);
        OnCallResult<LeaderboardScoreUploaded_t>(call, (result, ioFailure) =>
        {
            // An IO failure drops the result without calling the callback.
            if (!ioFailure && onLeaderboardUploaded != null)
                onLeaderboardUploaded(leaderboard, result);
        });
    }

    /// <summary>
    /// Entries of ranks start to end; (0, 0) means the user's own entry and those around it.
    /// </summary>
    public void DownloadLeaderboardEntries(LeaderboardID leaderboard, int start, int end, Action<List<LeaderboardEntry_t>> onDownloaded)
    {
        if (!IsFound(leaderboard))
        {
            waitingForLeaderboards.Add(() => DownloadLeaderboardEntries(leaderboard, start, end, onDownloaded));
            return;
        }
        // Start 0 and end 0 select the range around the user, where the start and end become
        // offsets from the user's own entry.
        ELeaderboardDataRequest request = start == 0 && end == 0
            ? ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser
            : ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal;
        OnCallResult<LeaderboardScoresDownloaded_t>(SteamUserStats.DownloadLeaderboardEntries(leaderboards[(int)leaderboard], request, start, end), (result, ioFailure) =>
        {
            List<LeaderboardEntry_t> entries = new List<LeaderboardEntry_t>();
            // On IO failure the loop does not run, so onDownloaded still receives an empty list.
            for (int i = 0; !ioFailure && i < result.m_cEntryCount; i++)
            {
                LeaderboardEntry_t entry;
                // A null details array with size 0 reads the entry without its detail values.
                if (SteamUserStats.GetDownloadedLeaderboardEntry(result.m_hSteamLeaderboardEntries, i, out entry, null, 0))
                    entries.Add(entry);
            }
            if (onDownloaded != null)
                onDownloaded(entries);
        });
    }

    /// <summary>
    /// The same download: LeaderboardEntry_t carries each entry's whole record (rank, score and
    /// the count of its details).
    /// </summary>
    public void DownloadLeaderboardEntriesFull(LeaderboardID leaderboard, int start, int end, Action<List<LeaderboardEntry_t>> onDownloaded)
    {
        DownloadLeaderboardEntries(leaderboard, start, end, onDownloaded);
    }
}
