/*
 * Abstracts a game platform backend behind one contract. It covers identity and status,
 * initialization and authentication, achievements, leaderboards, user and global statistics, file
 * storage, URL opening and overlay state. Several asynchronous operations take an optional
 * completion callback that defaults to null, so callers may ignore the outcome. Leaderboard
 * download results and upload notifications use Steamworks structs directly.
 */
using System;
using System.Collections.Generic;
using Steamworks;

public interface IPlatform
{
	GamePlatform GamePlatform { get; }

	PlatformStatus Status { get; }

	int GetVersion { get; }

	int GetLanguage { get; }

	bool Authenticated { get; }

	bool LeaderboardsFound { get; }

	bool AuthenticationInProgress { get; }

	bool IsPlatform(GamePlatform platform);

	/// <summary>
	/// The completion callback receives a bool result and may be omitted.
	/// </summary>
	void Initialize(Action<bool> initComplete = null);

	void Shutdown();

	void Authenticate(Action<bool> authComplete = null);

	void SignOut();

	void UnlockAchievement(AchievementID achievement);

	void ResetAchievement(AchievementID achievement);

	/// <summary>
	/// Progress is expressed as a current value out of a maximum, both unsigned.
	/// </summary>
	void ProgressAchievement(AchievementID achievement, uint currProgress, uint maxProgress);

	/// <summary>
	/// forceUpdate defaults to false; data carries extra integers alongside the score.
	/// </summary>
	void ReportScore(LeaderboardID leaderboard, int score, int[] data, bool forceUpdate = false);

	void ShowAchievements();

	void ShowLeaderboards();

	void RequestCurrentStats(Action<bool> onStatsReceived = null);

	void RequestGlobalStats(Action<bool> onStatsReceived = null);

	float GetFloatUserStat(StatisticID stat);

	int GetIntUserStat(StatisticID stat);

	long GetIntGloblStat(StatisticID stat);

	double GetFloatGloblStat(StatisticID stat);

	/// <summary>
	/// send defaults to true; passing false lets several stats be set before a single StoreStats
	/// call.
	/// </summary>
	void SetStatsInt(StatisticID statID, int value, bool send = true);

	void SetStatsFloat(StatisticID statID, float value, bool send = true);

	bool StoreStats();

	bool IsFileExists(string filePath);

	bool ReadFile(string filePath, out byte[] data);

	bool WriteFile(string filePath, byte[] data);

	void DeleteFile(string filePath);

	void MoveFile(string srcFilePath, string dstFilePath);

	void CopyFile(string srcFilePath, string dstFilePath);

	void OpenURL(string url);

	bool IsOverlayActive();

	/// <summary>
	/// Entries between rangeStart and rangeEnd are delivered to the optional callback as a list.
	/// </summary>
	void DownloadLeaderboardEntries(LeaderboardID leaderboardID, int rangeStart, int rangeEnd, bool isFull, Action<List<LeaderboardEntry_t>> onLeaderboardDownloaded = null);

	void SetLeaderboardUploadedCallback(Action<LeaderboardID, LeaderboardScoreUploaded_t> callback);
}
