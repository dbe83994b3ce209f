// Stand-in for Steamworks.NET: LeaderboardFindResult_t, a call result.
namespace Steamworks;

public struct LeaderboardFindResult_t
{
	public SteamLeaderboard_t m_hSteamLeaderboard;
	public byte m_bLeaderboardFound;
}
