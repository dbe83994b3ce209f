// Stand-in for Steamworks.NET: ControllerAnalogActionHandle_t, a handle.
namespace Steamworks;

public struct ControllerAnalogActionHandle_t
{
	public ulong m_ControllerAnalogActionHandle;

	public ControllerAnalogActionHandle_t(ulong value) { m_ControllerAnalogActionHandle = value; }
}
