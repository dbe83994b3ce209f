// Stand-in for Steamworks.NET: ControllerDigitalActionHandle_t, a handle.
namespace Steamworks;

public struct ControllerDigitalActionHandle_t
{
	public ulong m_ControllerDigitalActionHandle;

	public ControllerDigitalActionHandle_t(ulong value) { m_ControllerDigitalActionHandle = value; }
}
