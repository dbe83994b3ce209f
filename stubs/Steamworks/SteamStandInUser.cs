// Stand-in for Steamworks.NET: one Steam user of the in-process backend (the local player or a test's remote one).
using System.Collections.Generic;

namespace Steamworks;

public sealed class SteamStandInUser
{
	internal SteamStandInUser(CSteamID id, string name, int avatarImage) => (SteamID, Name, AvatarImage) = (id, name, avatarImage);

	public CSteamID SteamID { get; }
	public string Name { get; set; }
	public bool OverlayActive { get; internal set; }
	public string OverlayDialog { get; internal set; }
	public string OverlayURL { get; internal set; }

	// Closes the overlay as the user would, queueing GameOverlayActivated_t (0).
	public void CloseOverlay()
	{
		if (OverlayActive)
			SteamStandIn.Post(this, new GameOverlayActivated_t { m_bActive = 0 });
		OverlayActive = false;
	}

	// Removes and returns the callbacks queued to this user, oldest first, undelivered.
	public List<object> DrainCallbacks()
	{
		var callbacks = Queue.ConvertAll(item => item.payload);
		Queue.Clear();
		return callbacks;
	}

	internal ulong Id => SteamID.m_SteamID;
	internal readonly int AvatarImage;
	internal readonly List<(object payload, ulong call)> Queue = new();
	internal readonly List<System.Action<object, ulong>> Listeners = new();
	internal readonly List<(ulong from, byte[] data, int channel)> Inbox = new();
	internal readonly HashSet<ulong> Sessions = new(), Requested = new();
	internal readonly Dictionary<string, double> Stats = new(), StoredStats = new();
	internal readonly HashSet<string> Achievements = new();
	internal readonly Dictionary<string, byte[]> Files = new();
	internal readonly List<ulong> LobbyList = new();
	internal bool StatsReceived, GlobalStatsReceived;
}
