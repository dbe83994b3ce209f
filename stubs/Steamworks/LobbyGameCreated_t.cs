// Stand-in for Steamworks.NET: LobbyGameCreated_t, a callback.
namespace Steamworks;

public struct LobbyGameCreated_t
{
}
