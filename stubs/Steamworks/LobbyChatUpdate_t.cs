// Stand-in for Steamworks.NET: LobbyChatUpdate_t, a callback.
namespace Steamworks;

public struct LobbyChatUpdate_t
{
	public ulong m_ulSteamIDLobby, m_ulSteamIDUserChanged, m_ulSteamIDMakingChange;
	public uint m_rgfChatMemberStateChange; // EChatMemberStateChange flags
}
