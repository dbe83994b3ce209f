// Stand-in for Steamworks.NET: P2PSessionRequest_t, a callback.
namespace Steamworks;

public struct P2PSessionRequest_t
{
	public CSteamID m_steamIDRemote;
}
