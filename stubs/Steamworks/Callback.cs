// Stand-in for Steamworks.NET: Callback<T>, a listener for one kind of Steam callback.
namespace Steamworks;

// Hears the callbacks of type T queued to the user current at Create, when SteamAPI.RunCallbacks runs as that user.
public sealed class Callback<T> where T : struct
{
	public delegate void DispatchDelegate(T param);

	public static Callback<T> Create(DispatchDelegate func)
	{
		SteamStandIn.CurrentUser.Listeners.Add((payload, call) => { if (payload is T param) func(param); });
		return new Callback<T>();
	}
}
