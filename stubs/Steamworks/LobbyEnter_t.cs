// Stand-in for Steamworks.NET: LobbyEnter_t, a callback (and JoinLobby's call result).
namespace Steamworks;

public struct LobbyEnter_t
{
	public ulong m_ulSteamIDLobby;
	public uint m_EChatRoomEnterResponse; // an EChatRoomEnterResponse
}
