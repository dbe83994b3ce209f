// Stand-in for Steamworks.NET: ControllerDigitalActionData_t.
namespace Steamworks;

public struct ControllerDigitalActionData_t
{
	public bool bState, bActive;
}
