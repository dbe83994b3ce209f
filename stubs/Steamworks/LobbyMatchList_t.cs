// Stand-in for Steamworks.NET: LobbyMatchList_t, a call result.
namespace Steamworks;

public struct LobbyMatchList_t
{
	public uint m_nLobbiesMatching;
}
