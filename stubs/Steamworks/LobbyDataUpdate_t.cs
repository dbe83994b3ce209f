// Stand-in for Steamworks.NET: LobbyDataUpdate_t, a callback.
namespace Steamworks;

public struct LobbyDataUpdate_t
{
	public ulong m_ulSteamIDLobby, m_ulSteamIDMember; // member == lobby: the lobby's own data
	public byte m_bSuccess;
}
