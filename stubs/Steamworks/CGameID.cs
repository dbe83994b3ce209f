// Stand-in for Steamworks.NET: CGameID.
namespace Steamworks;

public struct CGameID
{
	public ulong m_GameID;

	public CGameID(ulong value) { m_GameID = value; }
}
