// Stand-in for Steamworks.NET: LeaderboardScoreUploaded_t, a call result.
namespace Steamworks;

public struct LeaderboardScoreUploaded_t
{
	public byte m_bSuccess, m_bScoreChanged;
	public SteamLeaderboard_t m_hSteamLeaderboard;
	public int m_nScore, m_nGlobalRankNew, m_nGlobalRankPrevious; // rank 1 is the best, 0 none
}
