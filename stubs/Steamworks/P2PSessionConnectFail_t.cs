// Stand-in for Steamworks.NET: P2PSessionConnectFail_t, a callback.
namespace Steamworks;

public struct P2PSessionConnectFail_t
{
	public CSteamID m_steamIDRemote;
	public byte m_eP2PSessionError; // an EP2PSessionError
}
