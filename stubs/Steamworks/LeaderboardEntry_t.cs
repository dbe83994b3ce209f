// Stand-in for Steamworks.NET: LeaderboardEntry_t, one downloaded leaderboard entry.
namespace Steamworks;

public struct LeaderboardEntry_t
{
	public CSteamID m_steamIDUser;
	public int m_nGlobalRank, m_nScore, m_cDetails;
}
