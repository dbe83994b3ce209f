// Stand-in for Steamworks.NET: SteamController, reading the controllers a test connected through SteamStandIn.
using System.Collections.Generic;
using System.Linq;

namespace Steamworks;

/// <summary>
/// Action handles are made per name on first use, so a test may set states by name. Every action
/// of a connected controller is active; a state holds until the test changes it.
/// </summary>
public static class SteamController
{
	public static bool Init() => SteamStandIn.Initialized;
	public static bool Shutdown() => true;
	public static void RunFrame() { } // nothing to poll in process

	public static int GetConnectedControllers(ControllerHandle_t[] handlesOut)
	{
		var controllers = SteamStandIn.Controllers;
		for (int i = 0; i < handlesOut.Length; i++)
			handlesOut[i] = i < controllers.Count ? controllers[i].Handle : default;
		return System.Math.Min(controllers.Count, handlesOut.Length);
	}

	/// <summary>
	/// Any non-empty name gets a handle here, whereas Steam gives 0 for a name absent from the
	/// game's action file.
	/// </summary>
	public static ControllerActionSetHandle_t GetActionSetHandle(string pszActionSetName) => new(SteamStandIn.ActionHandle("set:", pszActionSetName));
	public static ControllerDigitalActionHandle_t GetDigitalActionHandle(string pszActionName) => new(SteamStandIn.ActionHandle("digital:", pszActionName));
	public static ControllerAnalogActionHandle_t GetAnalogActionHandle(string pszActionName) => new(SteamStandIn.ActionHandle("analog:", pszActionName));

	static SteamStandInController Find(ControllerHandle_t handle) => SteamStandIn.Controllers.FirstOrDefault(c => c.Handle.m_ControllerHandle == handle.m_ControllerHandle);

	public static void ActivateActionSet(ControllerHandle_t controllerHandle, ControllerActionSetHandle_t actionSetHandle)
	{
		if (Find(controllerHandle) is SteamStandInController controller)
			controller.ActionSet = actionSetHandle;
	}

	/// <summary>
	/// This and GetAnalogActionData ignore the activated action set, which in Steam decides
	/// bActive.
	/// </summary>
	public static ControllerDigitalActionData_t GetDigitalActionData(ControllerHandle_t controllerHandle, ControllerDigitalActionHandle_t digitalActionHandle)
	{
		ulong action = digitalActionHandle.m_ControllerDigitalActionHandle;
		return Find(controllerHandle) is SteamStandInController controller && action != 0
			? new ControllerDigitalActionData_t { bActive = true, bState = controller.Digital.GetValueOrDefault(action) } : default;
	}

	public static ControllerAnalogActionData_t GetAnalogActionData(ControllerHandle_t controllerHandle, ControllerAnalogActionHandle_t analogActionHandle)
	{
		ulong action = analogActionHandle.m_ControllerAnalogActionHandle;
		if (Find(controllerHandle) is not SteamStandInController controller || action == 0)
			return default;
		var (x, y) = controller.Analog.GetValueOrDefault(action);
		return new ControllerAnalogActionData_t { bActive = true, x = x, y = y };
	}

	public static void TriggerRepeatedHapticPulse(ControllerHandle_t controllerHandle, ESteamControllerPad eTargetPad, ushort usDurationMicroSec, ushort usOffMicroSec, ushort unRepeat, uint nFlags)
	{
		Find(controllerHandle)?.HapticPulses.Add((eTargetPad, usDurationMicroSec, usOffMicroSec, unRepeat));
	}
}
