// Stand-in for Steamworks.NET: GameOverlayActivated_t, a callback.
namespace Steamworks;

public struct GameOverlayActivated_t
{
	public byte m_bActive;
}
