/*
 * Steam button states: pressed, down, up, and previously pressed.
 */
using UnityEngine;

public enum SteamButtonState
{
	Pressed,
	Down,
	Up,
	PreviousPressed
}
