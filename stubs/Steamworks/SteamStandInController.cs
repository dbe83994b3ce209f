// Part of the Steam stand-in's own backend, not of Steamworks.NET: a Steam Controller device that a
// test connects (SteamStandIn.ConnectController) and whose actions it sets.
using System.Collections.Generic;

namespace Steamworks;

public sealed class SteamStandInController
{
	internal SteamStandInController(ControllerHandle_t handle) { Handle = handle; }

	public ControllerHandle_t Handle { get; }
	public ControllerActionSetHandle_t ActionSet { get; internal set; } // the last activated
	public List<(ESteamControllerPad pad, ushort onMicroSec, ushort offMicroSec, ushort repeat)> HapticPulses { get; } = new();

	internal readonly Dictionary<ulong, bool> Digital = new();
	internal readonly Dictionary<ulong, (float x, float y)> Analog = new();

	public void SetDigital(string action, bool pressed) => SetDigital(SteamController.GetDigitalActionHandle(action), pressed);
	public void SetDigital(ControllerDigitalActionHandle_t action, bool pressed) => Digital[action.m_ControllerDigitalActionHandle] = pressed;
	public void SetAnalog(string action, float x, float y) => SetAnalog(SteamController.GetAnalogActionHandle(action), x, y);
	public void SetAnalog(ControllerAnalogActionHandle_t action, float x, float y) => Analog[action.m_ControllerAnalogActionHandle] = (x, y);
}
