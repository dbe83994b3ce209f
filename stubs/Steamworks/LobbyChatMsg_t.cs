// Stand-in for Steamworks.NET: LobbyChatMsg_t, a callback.
namespace Steamworks;

public struct LobbyChatMsg_t
{
}
