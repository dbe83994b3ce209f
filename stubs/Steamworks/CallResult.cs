// Stand-in for Steamworks.NET: CallResult<T>, which completes the SteamAPICall_t last given to Set.
using System;

namespace Steamworks;

// Completes for the user current at Create, when SteamAPI.RunCallbacks runs as that user; never an IO failure.
public sealed class CallResult<T> : IDisposable where T : struct
{
	public delegate void APIDispatchDelegate(T param, bool bIOFailure);

	readonly SteamStandInUser user = SteamStandIn.CurrentUser;
	APIDispatchDelegate func;
	ulong handle;

	public static CallResult<T> Create(APIDispatchDelegate func = null)
	{
		var result = new CallResult<T> { func = func };
		result.user.Listeners.Add(result.Deliver);
		return result;
	}

	public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
	{
		this.func = func ?? this.func;
		handle = hAPICall.m_SteamAPICall;
	}

	public void Dispose() { handle = 0; user.Listeners.Remove(Deliver); }

	void Deliver(object payload, ulong call)
	{
		if (call == 0 || call != handle || payload is not T param)
			return;
		handle = 0;
		func?.Invoke(param, false);
	}
}
