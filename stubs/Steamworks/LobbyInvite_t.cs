// Stand-in for Steamworks.NET: LobbyInvite_t, a callback.
namespace Steamworks;

public struct LobbyInvite_t
{
}
