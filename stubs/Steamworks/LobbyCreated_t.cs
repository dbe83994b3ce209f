// Stand-in for Steamworks.NET: LobbyCreated_t, a call result.
namespace Steamworks;

public struct LobbyCreated_t
{
	public EResult m_eResult;
	public ulong m_ulSteamIDLobby;
}
