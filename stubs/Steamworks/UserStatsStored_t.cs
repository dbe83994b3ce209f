// Stand-in for Steamworks.NET: UserStatsStored_t, a callback.
namespace Steamworks;

public struct UserStatsStored_t
{
	public ulong m_nGameID;
	public EResult m_eResult;
}
