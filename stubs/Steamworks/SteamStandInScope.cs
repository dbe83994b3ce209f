// Stand-in for Steamworks.NET: the scope of SteamStandIn.ActAs, which restores the previous user when disposed.
using System;

namespace Steamworks;

internal sealed class SteamStandInScope : IDisposable
{
	readonly SteamStandInUser previous;

	public SteamStandInScope(SteamStandInUser previous) { this.previous = previous; }

	public void Dispose() { SteamStandIn.Restore(previous); }
}
