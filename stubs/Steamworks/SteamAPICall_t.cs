// Stand-in for Steamworks.NET: SteamAPICall_t, the handle of an asynchronous call.
namespace Steamworks;

public struct SteamAPICall_t
{
	public ulong m_SteamAPICall;

	public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
}
