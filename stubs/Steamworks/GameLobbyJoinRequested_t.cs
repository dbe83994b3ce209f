// Stand-in for Steamworks.NET: GameLobbyJoinRequested_t, a callback.
namespace Steamworks;

public struct GameLobbyJoinRequested_t
{
	public CSteamID m_steamIDLobby;
}
