// Part of the Steam stand-in's own backend, not of Steamworks.NET: a test's "act as this user" scope
// (SteamStandIn.ActAs), which restores the previous user when disposed.
using System;

namespace Steamworks;

internal sealed class SteamStandInScope : IDisposable
{
	readonly SteamStandInUser previous;

	public SteamStandInScope(SteamStandInUser previous) { this.previous = previous; }

	public void Dispose() { SteamStandIn.Restore(previous); }
}
