// Stand-in for Steamworks.NET: ControllerAnalogActionData_t.
namespace Steamworks;

public struct ControllerAnalogActionData_t
{
	public float x, y;
	public bool bActive;
}
