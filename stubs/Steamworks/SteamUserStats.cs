// Stand-in for Steamworks.NET: SteamUserStats, stats, achievements and leaderboards of the in-process users.
using System;
using System.Collections.Generic;
using static Steamworks.ELeaderboardDataRequest;

namespace Steamworks;

/// <summary>
/// Any stat (starting at 0) or achievement name exists; they are read and set only after
/// RequestCurrentStats. Global stats sum what each user last stored. Any leaderboard name is
/// found (made on first use), sorted descending.
/// </summary>
public static class SteamUserStats
{
	static SteamStandInUser Me => SteamStandIn.CurrentUser;
	const ulong Game = SteamStandIn.AppId;

	public static bool RequestCurrentStats()
	{
		// Stats count as received at once here, so reads and writes work before the queued
		// UserStatsReceived_t is handled. Steam refuses them until that callback has come.
		Me.StatsReceived = true;
		SteamStandIn.Post(Me, new UserStatsReceived_t { m_nGameID = Game, m_eResult = EResult.k_EResultOK, m_steamIDUser = Me.SteamID });
		return true;
	}

	static double Stat(string name) => Me.Stats.GetValueOrDefault(name);
	public static bool GetStat(string pchName, out int pData) { pData = (int)Stat(pchName); return Me.StatsReceived; }
	public static bool GetStat(string pchName, out float pData) { pData = (float)Stat(pchName); return Me.StatsReceived; }
	public static bool SetStat(string pchName, int nData) => Change(() => Me.Stats[pchName] = nData);
	public static bool SetStat(string pchName, float fData) => Change(() => Me.Stats[pchName] = fData);
	public static bool GetAchievement(string pchName, out bool pbAchieved) { pbAchieved = Me.Achievements.Contains(pchName); return Me.StatsReceived; }
	public static bool SetAchievement(string pchName) => Change(() => Me.Achievements.Add(pchName));
	public static bool ClearAchievement(string pchName) => Change(() => Me.Achievements.Remove(pchName));

	static bool Change(Action change)
	{
		if (Me.StatsReceived)
			change();
		return Me.StatsReceived;
	}

	// Queues UserAchievementStored_t; fails when unlocked already or progress is not below max.
	public static bool IndicateAchievementProgress(string pchName, uint nCurProgress, uint nMaxProgress)
	{
		if (!Me.StatsReceived || Me.Achievements.Contains(pchName) || nCurProgress >= nMaxProgress)
			return false;
		SteamStandIn.Post(Me, new UserAchievementStored_t { m_nGameID = Game, m_rgchAchievementName = pchName, m_nCurProgress = nCurProgress, m_nMaxProgress = nMaxProgress });
		return true;
	}

	/// <summary>
	/// Only UserStatsStored_t is posted here. Steam also posts UserAchievementStored_t for each
	/// achievement unlocked since the last store.
	/// </summary>
	public static bool StoreStats() => Change(() =>
	{
		Me.StoredStats.Clear();
		foreach (var stat in Me.Stats)
			Me.StoredStats[stat.Key] = stat.Value;
		SteamStandIn.Post(Me, new UserStatsStored_t { m_nGameID = Game, m_eResult = EResult.k_EResultOK });
	});

	/// <summary>
	/// nHistoryDays is ignored here, unlike Steam, which keeps up to that many days of global
	/// history.
	/// </summary>
	public static SteamAPICall_t RequestGlobalStats(int nHistoryDays)
	{
		Me.GlobalStatsReceived = true;
		return SteamStandIn.Call(Me, new GlobalStatsReceived_t { m_nGameID = Game, m_eResult = EResult.k_EResultOK });
	}

	static double GlobalStat(string name)
	{
		double sum = 0;
		foreach (var user in SteamStandIn.Users.Values)
			sum += user.StoredStats.GetValueOrDefault(name);
		return sum;
	}

	public static bool GetGlobalStat(string pchStatName, out long pData) { pData = (long)GlobalStat(pchStatName); return Me.GlobalStatsReceived; }
	public static bool GetGlobalStat(string pchStatName, out double pData) { pData = GlobalStat(pchStatName); return Me.GlobalStatsReceived; }

	public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
	{
		var boards = SteamStandIn.Leaderboards;
		var board = boards.Find(b => b.Name == pchLeaderboardName);
		if (board == null && !string.IsNullOrEmpty(pchLeaderboardName))
			boards.Add(board = new SteamStandInLeaderboard { Name = pchLeaderboardName, Handle = new SteamLeaderboard_t((ulong)boards.Count + 1) });
		return SteamStandIn.Call(Me, new LeaderboardFindResult_t { m_hSteamLeaderboard = board?.Handle ?? default, m_bLeaderboardFound = (byte)(board != null ? 1 : 0) });
	}

	static SteamStandInLeaderboard Board(SteamLeaderboard_t handle) => SteamStandIn.Leaderboards.Find(b => b.Handle.m_SteamLeaderboard == handle.m_SteamLeaderboard);

	// KeepBest replaces only a lower score, ForceUpdate any other; a rank of 0 means no entry.
	public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
	{
		var board = Board(hSteamLeaderboard);
		var result = new LeaderboardScoreUploaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore };
		if (board != null)
		{
			int i = board.Entries.FindIndex(e => e.user == Me.Id);
			bool changed = i < 0 || (eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate
				? nScore != board.Entries[i].score : nScore > board.Entries[i].score);
			result.m_bSuccess = 1;
			result.m_bScoreChanged = (byte)(changed ? 1 : 0);
			result.m_nGlobalRankPrevious = board.RankOf(Me.Id);
			// Details are cut only to the array's length here. Steam accepts at most 64
			// (k_cLeaderboardDetailsMax).
			var entry = (Me.Id, nScore, (pScoreDetails ?? new int[0])[..Math.Clamp(cScoreDetailsCount, 0, pScoreDetails?.Length ?? 0)]);
			if (changed && i < 0)
				board.Entries.Add(entry);
			else if (changed)
				board.Entries[i] = entry;
			result.m_nGlobalRankNew = board.RankOf(Me.Id);
		}
		return SteamStandIn.Call(Me, result);
	}

	/// <summary>
	/// Global: ranks nRangeStart..nRangeEnd. GlobalAroundUser: the user's rank plus the offsets,
	/// moved to stay inside the board (none when the user has no entry). Friends: every entry, as
	/// every in-process user counts as a friend.
	/// </summary>
	public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
	{
		var board = Board(hSteamLeaderboard);
		var ranked = board?.Ranked() ?? new();
		int first = 1, last = ranked.Count, rank = board?.RankOf(Me.Id) ?? 0;
		if (eLeaderboardDataRequest == k_ELeaderboardDataRequestGlobal)
			(first, last) = (nRangeStart, nRangeEnd);
		else if (eLeaderboardDataRequest == k_ELeaderboardDataRequestGlobalAroundUser)
		{
			(first, last) = rank == 0 ? (1, 0) : (rank + nRangeStart, rank + nRangeEnd);
			if (first < 1) (first, last) = (1, last + 1 - first);
			if (last > ranked.Count) (first, last) = (first - (last - ranked.Count), ranked.Count);
		}
		var entries = new List<(LeaderboardEntry_t, int[])>();
		for (int r = Math.Max(first, 1); r <= Math.Min(last, ranked.Count); r++)
		{
			var (user, score, details) = ranked[r - 1];
			entries.Add((new LeaderboardEntry_t { m_steamIDUser = new CSteamID(user), m_nGlobalRank = r, m_nScore = score, m_cDetails = details.Length }, details));
		}
		var handle = new SteamLeaderboardEntries_t(SteamStandIn.NewId());
		SteamStandIn.Downloads[handle.m_SteamLeaderboardEntries] = entries;
		return SteamStandIn.Call(Me, new LeaderboardScoresDownloaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_hSteamLeaderboardEntries = handle, m_cEntryCount = entries.Count });
	}

	public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
	{
		var entries = SteamStandIn.Downloads.GetValueOrDefault(hSteamLeaderboardEntries.m_SteamLeaderboardEntries);
		bool found = entries != null && index >= 0 && index < entries.Count;
		var (entry, details) = found ? entries[index] : default;
		pLeaderboardEntry = entry;
		if (found && pDetails != null)
			Array.Copy(details, pDetails, Math.Min(details.Length, Math.Min(cDetailsMax, pDetails.Length)));
		return found;
	}
}
