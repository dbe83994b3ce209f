// Stand-in for Steamworks.NET: ControllerHandle_t, a handle.
namespace Steamworks;

public struct ControllerHandle_t
{
	public ulong m_ControllerHandle;

	public ControllerHandle_t(ulong value) { m_ControllerHandle = value; }
}
