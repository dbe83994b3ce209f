// Stand-in for Steamworks.NET: SteamLeaderboard_t, a handle.
namespace Steamworks;

public struct SteamLeaderboard_t
{
	public ulong m_SteamLeaderboard;

	public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
}
