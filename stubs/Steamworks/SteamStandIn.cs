// Stand-in for Steamworks.NET: the Steam client and servers behind the static APIs, kept in one process.
using System;
using System.Collections.Generic;

namespace Steamworks;

/// <summary>
/// The in-process Steam backend. The static APIs act as CurrentUser: LocalUser, or the user a test
/// gave to ActAs. Callbacks wait in each user's queue for SteamAPI.RunCallbacks run as that user.
/// </summary>
public static class SteamStandIn
{
	public const uint AppId = 480;
	const ulong FirstUserId = 0x0110000100000000UL + 1000;  // public universe, individual account
	const ulong FirstLobbyId = 0x0186000000000000UL;        // public universe, chat account, lobby flags

	public static SteamStandInUser LocalUser { get; private set; }
	public static SteamStandInUser CurrentUser { get; private set; }
	public static bool Initialized { get; internal set; }
	public static IReadOnlyList<SteamStandInController> Controllers => controllers;

	internal static Dictionary<ulong, SteamStandInUser> Users;
	internal static Dictionary<ulong, SteamStandInLobby> Lobbies;
	internal static List<SteamStandInLeaderboard> Leaderboards;
	internal static Dictionary<ulong, List<(LeaderboardEntry_t entry, int[] details)>> Downloads;
	static Dictionary<string, ulong> actionHandles;
	static List<SteamStandInController> controllers;
	static ulong lastId;

	static SteamStandIn() { Reset(); }

	// A fresh backend holding only the local user (STEAM_USER_NAME, else the OS user name).
	public static void Reset()
	{
		(Users, Lobbies, Leaderboards, Downloads, actionHandles, controllers) = (new(), new(), new(), new(), new(), new());
		(lastId, Initialized) = (0, false);
		string name = System.Environment.GetEnvironmentVariable("STEAM_USER_NAME");
		LocalUser = CurrentUser = CreateUser(string.IsNullOrEmpty(name) ? System.Environment.UserName : name);
	}

	// Another user, online and in no lobby.
	public static SteamStandInUser CreateUser(string name)
	{
		var user = new SteamStandInUser(new CSteamID(FirstUserId + (ulong)Users.Count), name, Users.Count + 1);
		Users.Add(user.Id, user);
		return user;
	}

	// Runs the static APIs as user until the returned scope is disposed.
	public static IDisposable ActAs(SteamStandInUser user)
	{
		var scope = new SteamStandInScope(CurrentUser);
		CurrentUser = user;
		return scope;
	}

	internal static void Restore(SteamStandInUser user) => CurrentUser = user;

	// Queues any callback struct to user, e.g. a GameLobbyJoinRequested_t from its overlay.
	public static void Post(SteamStandInUser user, object callback) => user.Queue.Add((callback, 0UL));

	public static SteamStandInController ConnectController()
	{
		var controller = new SteamStandInController(new ControllerHandle_t(NewId()));
		controllers.Add(controller);
		return controller;
	}

	public static void DisconnectController(SteamStandInController controller) => controllers.Remove(controller);

	internal static ulong NewId() => ++lastId;
	internal static ulong NewLobbyId() => FirstLobbyId + NewId();

	internal static SteamAPICall_t Call(SteamStandInUser user, object payload)
	{
		var call = new SteamAPICall_t(NewId());
		user.Queue.Add((payload, call.m_SteamAPICall));
		return call;
	}

	internal static SteamStandInUser User(CSteamID id) => Users.GetValueOrDefault(id.m_SteamID);
	internal static SteamStandInLobby Lobby(CSteamID id) => Lobbies.GetValueOrDefault(id.m_SteamID);

	internal static ulong ActionHandle(string kind, string name)
	{
		if (string.IsNullOrEmpty(name))
			return 0;
		if (!actionHandles.TryGetValue(kind + name, out ulong handle))
			actionHandles[kind + name] = handle = NewId();
		return handle;
	}
}
