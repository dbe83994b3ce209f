// Stand-in for Steamworks.NET: SteamAPI, start-up, callback pumping and shutdown.
namespace Steamworks;

public static class SteamAPI
{
	public static bool Init() => SteamStandIn.Initialized = true;
	public static void Shutdown() => SteamStandIn.Initialized = false;

	/// <summary>
	/// Delivers the callbacks queued to the current user before this call, oldest first, to that
	/// user's listeners; those queued meanwhile wait for the next run.
	/// </summary>
	public static void RunCallbacks()
	{
		var queue = SteamStandIn.CurrentUser.Queue;
		var queued = queue.ToArray();
		queue.Clear();
		foreach (var (payload, call) in queued)
			foreach (var listener in SteamStandIn.CurrentUser.Listeners.ToArray())
				listener(payload, call);
	}
}
