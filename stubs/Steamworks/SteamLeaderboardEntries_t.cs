// Stand-in for Steamworks.NET: SteamLeaderboardEntries_t, a handle.
namespace Steamworks;

public struct SteamLeaderboardEntries_t
{
	public ulong m_SteamLeaderboardEntries;

	public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
}
