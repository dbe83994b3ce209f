// Stand-in for Steamworks.NET: GlobalStatsReceived_t, a call result.
namespace Steamworks;

public struct GlobalStatsReceived_t
{
	public ulong m_nGameID;
	public EResult m_eResult;
}
