// Stand-in for Steamworks.NET: LobbyKicked_t, a callback.
namespace Steamworks;

public struct LobbyKicked_t
{
}
