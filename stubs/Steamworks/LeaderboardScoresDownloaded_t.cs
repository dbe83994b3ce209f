// Stand-in for Steamworks.NET: LeaderboardScoresDownloaded_t, a call result.
namespace Steamworks;

public struct LeaderboardScoresDownloaded_t
{
	public SteamLeaderboard_t m_hSteamLeaderboard;
	public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
	public int m_cEntryCount;
}
