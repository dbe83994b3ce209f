// Stand-in for Steamworks.NET: UserStatsReceived_t, a callback.
namespace Steamworks;

public struct UserStatsReceived_t
{
	public ulong m_nGameID;
	public EResult m_eResult;
	public CSteamID m_steamIDUser;
}
