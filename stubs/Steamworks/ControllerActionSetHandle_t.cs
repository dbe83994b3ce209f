// Stand-in for Steamworks.NET: ControllerActionSetHandle_t, a handle.
namespace Steamworks;

public struct ControllerActionSetHandle_t
{
	public ulong m_ControllerActionSetHandle;

	public ControllerActionSetHandle_t(ulong value) { m_ControllerActionSetHandle = value; }
}
