/*
 * Runs online four-seat rounds over Steam lobbies and P2P packets. A player searches for or
 * creates a lobby, publishes lobby and member data, gets bots in the empty seats, streams each
 * frame's chain state during the round, and learns the winner. Control runs from StartSearch or
 * JoinLobby through the lobby callbacks into OnLobbyEnter. From there the owner's timers, or the
 * PlayNow lobby flag on other members, lead to BeginGameStart, then the CreatingGame timer, then
 * StartGame, which calls GameEngine.StartNewGame. The flags gameStarting, gameStarted and
 * gameEnded are set in that order and are cleared together by ResetLobbyState; most entry points
 * check them to drop calls that come too early or too late. When Initialize finds no Steam
 * network, steamNetwork stays null and the lobby methods that check it do nothing.
 */
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

/// <summary>
/// Online play. Play joins the fullest public lobby or creates one; the owner publishes seed,
/// version and PlayNow, every member its data. When the owner's SearchGame timer runs out (or the
/// lobby is full and all ready) it sets PlayNow: on every member bots fill the free seats and,
/// after CreatingGame, the round starts for four with the lobby seed. Each frame the local chain
/// (and the owner's bots) go out over P2P; when one seat is left the owner's EndGame names it.
/// </summary>
public class MultiplayerManager : MonoBehaviour, INetworkClient
{
	/// <summary>
	/// A joining member whose lobby carries a different, non-empty version leaves it in
	/// OnLobbyEnter and goes on to create a lobby of its own.
	/// </summary>
	const string GameVersion = "1";
	/// <summary>
	/// All in seconds. SearchTime is how long the owner waits before starting with whoever joined;
	/// KickTime is how long a full lobby waits for members who are not ready; CreatingTime is the
	/// gap between BeginGameStart and StartGame; ErrorTime is how long an error stays on the status
	/// line.
	/// </summary>
	const float SearchTime = 15f, KickTime = 10f, CreatingTime = 2f, ErrorTime = 3f;

	static MultiplayerManager instance;

	/// <summary>
	/// Stays null without Steam; every null check on it means online play is off.
	/// </summary>
	SteamNetwork steamNetwork;
	LobbyManager lobbyManager;
	/// <summary>
	/// Ticked only in Update; all three share OnLobbyTimer as their callback, and it tells them
	/// apart by type.
	/// </summary>
	LobbyTimer searchTimer, kickTimer, creatingTimer;

	/// <summary>
	/// -1 means no seed yet. The owner draws the seed and publishes it as lobby data, and
	/// StartNewGame reads it back through CurrentSeed.
	/// </summary>
	int currentSeed = -1;
	/// <summary>
	/// The three round flags are set in order: gameStarting in BeginGameStart, gameStarted in
	/// StartGame, gameEnded in EndGame. isPlayNow is set by the owner in StartGameNow and copied
	/// from lobby data by the other members.
	/// </summary>
	bool isPlayNow, gameStarting, gameStarted, gameEnded;
	/// <summary>
	/// Members a Connect packet has gone to. HashSet.Add returns false for an entry that is already
	/// there, so SendConnect sends at most once per member until the entry is removed.
	/// </summary>
	readonly HashSet<ulong> connectSent = new HashSet<ulong>();
	/// <summary>
	/// Seats reported dead before StartGame built the environments; StartGame replays them.
	/// </summary>
	readonly List<int> pendingDeaths = new List<int>();
	float errorUntil;
	string errorText;
	/// <summary>
	/// The last line pushed to the select screen. UpdateStatus compares against it, so only changes
	/// are sent; an empty string hides the bar.
	/// </summary>
	string statusLine = "";

	public static MultiplayerManager Instance
	{
		get
		{
			if (null == instance)
			{
				instance = Object.FindObjectOfType(typeof(MultiplayerManager)) as MultiplayerManager;
				if (null == instance)
					throw new UnityException("MultiplayerManager not found");
			}
			return instance;
		}
	}

	public int CurrentSeed { get { return currentSeed; } }

	public bool IsPlayNow { get { return isPlayNow; } }

	public bool IsInLobby { get { return steamNetwork != null && steamNetwork.IsLobbyValid(); } }

	public bool IsStartingGame { get { return gameStarting; } }

	// Called once by GameEngine.Initialize after the platform is up.
	public void Initialize()
	{
		// The "as" cast gives null on any other platform, which leaves online play off.
		SteamPlatform platform = Platform.Current as SteamPlatform;
		if (platform == null || platform.Network == null)
		{
			Debug.LogWarning("MultiplayerManager: Steam is not available, online play is off");
			return;
		}
		steamNetwork = platform.Network;
		MultiplayerClientState.ClientState = ClientState.None;
		lobbyManager = new LobbyManager();
		searchTimer = new LobbyTimer(LobbyTimerType.SearchGame, SearchTime, OnLobbyTimer);
		kickTimer = new LobbyTimer(LobbyTimerType.KickTimer, KickTime, OnLobbyTimer);
		creatingTimer = new LobbyTimer(LobbyTimerType.CreatingGame, CreatingTime, OnLobbyTimer);
	}

	public int GetNumLobbyMembers()
	{
		return steamNetwork != null ? steamNetwork.GetNumLobbyMembers() : 0;
	}

	// The online select screen's play button.
	public void StartSearch()
	{
		// A search only starts from ClientState.None and outside a start, so pressing again while
		// a search runs does nothing. ResetLobbyState first clears anything left from an earlier
		// lobby.
		if (steamNetwork == null)
			ShowErrorMessage("STEAM IS NOT AVAILABLE");
		else if (MultiplayerClientState.ClientState == ClientState.None && !gameStarting)
		{
			ResetLobbyState();
			MultiplayerClientState.ClientState = ClientState.SearchingLobby;
			steamNetwork.RequestLobbyList();
		}
	}

	public void JoinLobby(CSteamID lobby)
	{
		// Ignored once a start has begun. Otherwise any current lobby is left through
		// ResetLobbyState before joining.
		if (steamNetwork == null || gameStarting)
			return;
		ResetLobbyState();
		MultiplayerClientState.ClientState = ClientState.EnteringLobby;
		if (GUIController.Instance.CurrentScreenType != ScreenType.MULTI_CHARACTER_SCREEN)
			GUIController.Instance.ShowOnlineSelectScreen(GameMode.Online);
		steamNetwork.JoinLobby(lobby);
	}

	// No lobby to join (none listed, all failed, bad seed): this player creates one.
	public void OnGameNotFound()
	{
		ClientState state = MultiplayerClientState.ClientState;
		// Acts only while searching or entering a lobby, so a late "not found" arriving in any
		// other state does not create a lobby.
		if (steamNetwork == null || (state != ClientState.SearchingLobby && state != ClientState.EnteringLobby))
			return;
		MultiplayerClientState.ClientState = ClientState.CreatingLobby;
		steamNetwork.CreateLobby(ELobbyType.k_ELobbyTypePublic, 4);
	}

	// In a lobby, created (seed -1: the owner draws one) or joined (the owner's seed).
	public void OnLobbyEnter(int seed, bool publishMemberData)
	{
		if (steamNetwork == null)
			return;
		bool owner = steamNetwork.IamLobbyOwner;
		string version = lobbyManager.GetLobbyData(LobbyDataKey.Version);
		// An empty version is accepted; only a different, non-empty one makes the member leave.
		if (!owner && !string.IsNullOrEmpty(version) && version != GameVersion)
		{
			steamNetwork.LeaveLobby();
			OnGameNotFound();
			return;
		}

		LobbyMembersManager.ClearAll();
		connectSent.Clear();
		for (int i = 0; i < 4; i++)
		{
			// Win counters start again with each lobby; a counter is only reset when it is above
			// zero.
			PlayerWinsCounter wins = GameManager.Instance.GetPlayerManager(i).winsCounter;
			if (wins.Wins > 0)
				wins.ResetWins();
			GUIController.Instance.onlineSelectScreen.SetSeatState(i, "");
		}
		// The owner keeps a given seed of 0 or more, or draws one from 1 up to int.MaxValue - 1.
		// Example: an owner entering with -1 might draw 52811, and a joiner passed 52811 keeps it.
		currentSeed = owner ? (seed >= 0 ? seed : Random.Range(1, int.MaxValue)) : seed;
		isPlayNow = false;
		if (owner)
		{
			lobbyManager.SetLobbyData(LobbyDataKey.Seed, currentSeed.ToString());
			lobbyManager.SetLobbyData(LobbyDataKey.Version, GameVersion);
			lobbyManager.SetLobbyData(LobbyDataKey.PlayNow, false.ToString());
		}
		// Seat 0's data goes out only when the caller asks for it.
		if (publishMemberData)
			SetLocalMemberData();

		MultiplayerClientState.ClientState = ClientState.WaitingForOpponent;
		AvatarsManager.Instance.ShowOtherAvatars();
		PresentationManager.Instance.WaitForAllOpponentsData();
		// Connect goes to every member already in the lobby, and the owner starts the search
		// countdown.
		foreach (LobbyMember member in new List<LobbyMember>(LobbyMembersManager.LobbyMembers.Values))
			SendConnect(member.steamID);
		if (owner)
			searchTimer.Start();
	}

	void SetLocalMemberData()
	{
		// Seat 0 is always the local player. Ready is published as true at once, and every value
		// goes out as its ToString text, so a bool becomes "True".
		SetMemberData(MemberDataKey.Name, SteamFriends.GetPersonaName());
		SetMemberData(MemberDataKey.CharId, GameManager.Instance.GetPlayerMaskID(0));
		SetMemberData(MemberDataKey.Skill, SaveManager.GetIntValue(IntKeys.LastSkill));
		SetMemberData(MemberDataKey.Rank, SaveManager.GetIntValue(IntKeys.LastRank));
		SetMemberData(MemberDataKey.Level, SaveManager.GetCurrentLevel());
		SetMemberData(MemberDataKey.Best, SaveManager.GetIntValue(IntKeys.BestScore));
		SetMemberData(MemberDataKey.Wins, SaveManager.GetULongValue(ULongKeys.TotalWins));
		SetMemberData(MemberDataKey.Ready, true);
	}

	static void SetMemberData(MemberDataKey key, object value)
	{
		LobbyMembersManager.SetLobbyMemberData(key, value.ToString());
	}

	public void OnLobbyInvite()
	{
		// LobbyManager leaves the lobby after this.
		if (!gameStarting)
			ResetLobbyState();
	}

	// Back on the online select or end screen.
	public void LeaveGame()
	{
		// Input is turned off before the lobby is left and the menu fades in.
		GameEngine.Instance.DisableInput();
		ResetLobbyState();
		GUIController.Instance.ShowMenuAfterFade();
	}

	// Local two-player play: no lobby, the local panels show.
	public void CreateLocalGame()
	{
		ResetLobbyState();
		GUIController.Instance.ShowLocalSelectScreen(GameMode.Local);
	}

	void ResetLobbyState()
	{
		// The flags, seed, error text and lists are cleared even without Steam. With Steam, the
		// timers also stop, the lobby and all P2P sessions are closed, the members are dropped,
		// the player count goes back to 4 and the state goes back to None.
		gameStarting = gameStarted = gameEnded = isPlayNow = false;
		currentSeed = -1;
		errorText = null;
		pendingDeaths.Clear();
		connectSent.Clear();
		if (steamNetwork == null)
			return;
		searchTimer.Stop();
		kickTimer.Stop();
		creatingTimer.Stop();
		PresentationManager.Instance.StopAllPresentationCoroutines();
		if (steamNetwork.IsLobbyValid())
			steamNetwork.LeaveLobby();
		P2PManager.CloseP2PSessionWithAllUsers();
		LobbyMembersManager.ClearAll();
		LobbyMembersManager.SetPlayersCount(4);
		MultiplayerClientState.ClientState = ClientState.None;
	}

	public void ShowErrorMessage(string message)
	{
		Debug.LogWarning("MultiplayerManager: " + message);
		// During a running round the error is only logged and the round goes on. Otherwise the
		// lobby is reset and the message shows for ErrorTime seconds.
		if (gameStarted && !gameEnded)
			return;
		ResetLobbyState();
		errorText = message;
		errorUntil = Time.time + ErrorTime;
	}

	public void MemberEntered(ulong steamId)
	{
		// The member's own entry and any entry after a start has begun are ignored, because the
		// seats are fixed by then.
		if (steamNetwork == null || gameStarting || steamId == steamNetwork.GetSteamID())
			return;
		GameEngine.Instance.soundEngine.playClip(ClipType.Connect, -1);
		PresentationManager.Instance.WaitForOpponentData(steamId);
		SendConnect(new CSteamID(steamId));
	}

	// Before the round the seat frees (a new owner takes over the search); after, it stays, dead.
	public void MemberLeft(ulong steamId)
	{
		if (steamNetwork == null)
			return;
		LobbyMember member = LobbyMembersManager.GetLobbyMember(steamId);
		connectSent.Remove(steamId);
		// Once a start has begun the seat is kept and killed instead of freed, and only until the
		// round ends.
		if (gameStarting)
		{
			if (member != null && !gameEnded)
				MemberLeftInGame(member, steamId);
			return;
		}
		GameEngine.Instance.soundEngine.playClip(ClipType.Disconnect, -1);
		LobbyMembersManager.OnMemberLeft(member, steamId);
		// Seat 0 is the local player, so only other seats get their avatar and seat label reset.
		if (member != null && member.playerId > 0)
		{
			AvatarsManager.Instance.ResetAvatar(member.playerId);
			GUIController.Instance.onlineSelectScreen.SetSeatState(member.playerId, "");
		}
		// The owner, who may have just taken over from a leaving owner, restarts the search
		// countdown if it is idle. The kick wait stops once the lobby is no longer full.
		if (steamNetwork.IamLobbyOwner && !searchTimer.IsActive())
			searchTimer.Start();
		if (!steamNetwork.IsLobbyFull())
			kickTimer.Stop();
	}

	void MemberLeftInGame(LobbyMember member, ulong steamId)
	{
		LobbyMembersManager.OnMemberLeftInGame(member, steamId);
		// The owner tells everyone else to drop the leaver's seat by its Steam id, and then drives
		// any bots left without a driver.
		if (steamNetwork.IamLobbyOwner)
		{
			P2PManager.SendP2PPacket(new PlayerForceDeadMessage(steamId));
			TakeOverBots();
		}
		// With a round over already, a member who just became owner here ends it, since the old
		// owner can no longer send EndGame.
		KillSeat(member.playerId);
		// A member who took over from a leaving owner ends a round that was over already.
		if (steamNetwork.IamLobbyOwner && gameStarted && LobbyMembersManager.IsGameOver())
			EndGame(Winner(member.playerId));
	}

	// A new owner in a round steers the bots the old owner drove.
	void TakeOverBots()
	{
		if (!gameStarted || gameEnded)
			return;
		// Seat 0 is skipped. A bot seat whose environment is still packet-driven here belonged to
		// the old owner; enabling its colliders and bot makes it run locally.
		for (int seat = 1; seat < 4; seat++)
		{
			LobbyMember member = LobbyMembersManager.GetLobbyMemberById(seat);
			Environment env = EnvironmentFactory.GetEnvironment((PlayerID)seat);
			if (member != null && member.isBot && env != null && env.isPlaying() && !env.IsBot)
			{
				env.EnablePartyColliders();
				env.EnableBot();
			}
		}
	}

	public void UpdateSeed(int seed)
	{
		// The seed is frozen once a start has begun, so every member builds its round with the
		// seed it started with.
		if (!gameStarting)
			currentSeed = seed;
	}

	public void OnLobbyPlayNow(bool playNow)
	{
		// The owner sets PlayNow itself in StartGameNow, so only the other members react to the
		// lobby flag.
		if (steamNetwork == null || steamNetwork.IamLobbyOwner)
			return;
		isPlayNow = playNow;
		if (playNow && !gameStarting && steamNetwork.IsLobbyValid())
			BeginGameStart();
	}

	public void OnLobbyFull()
	{
		CheckKickTimerStart();
	}

	public void OnLobbyNotLongerFull()
	{
		if (kickTimer != null && !gameStarting)
			kickTimer.Stop();
	}

	public void SetLobbyMemberLimit(int limit, bool closeLobby)
	{
		if (steamNetwork == null || !steamNetwork.IamLobbyOwner)
			return;
		steamNetwork.SetLobbyMemberLimit(limit);
		if (closeLobby)
			lobbyManager.CloseLobby();
	}

	public void LobbyMemberIsReady(int playerId)
	{
		ChangePlayerReadyState(playerId, true);
	}

	public void ChangePlayerReadyState(int playerId, bool ready)
	{
		if (!gameStarting)
			GUIController.Instance.onlineSelectScreen.SetSeatState(playerId, ready ? "READY" : "NOT READY");
	}

	public void UpdatePlayerMaskID(int playerId, int maskId)
	{
		// Seat 0 is the local player and keeps its own choice; out-of-range seats and changes
		// after a start are ignored.
		if (playerId > 0 && playerId < 4 && !gameStarting)
			GameManager.Instance.SetPlayerMaskID(playerId, maskId);
	}

	public void CheckReadyState()
	{
		if (steamNetwork == null || gameStarting)
			return;
		for (int seat = 1; seat < 4; seat++)
		{
			LobbyMember member = LobbyMembersManager.GetLobbyMemberById(seat);
			// Bots have no ready state to show.
			if (member != null && !member.isBot)
				ChangePlayerReadyState(seat, member.ready);
		}
	}

	// The owner calls the round early when the lobby is full, all ready and reached by P2P.
	public void CheckAllPlayersReady()
	{
		if (steamNetwork == null || gameStarting || !steamNetwork.IsLobbyValid() || !steamNetwork.IamLobbyOwner)
			return;
		// Nothing happens until the lobby is full or PlayNow is already set.
		if (!steamNetwork.IsLobbyFull() && !isPlayNow)
			return;
		bool allReady = LobbyMembersManager.CheckStartGame();
		for (int seat = 0; seat < 4; seat++)
		{
			LobbyMember member = LobbyMembersManager.GetLobbyMemberById(seat);
			// Empty seats and bots count as ready. Example: with four humans and seat 2 not ready,
			// allReady is false, so the kick wait starts and the round begins anyway after
			// KickTime.
			allReady &= member == null || member.isBot || member.ready;
		}
		if (allReady)
			StartGameNow();
		else
			CheckKickTimerStart();
	}

	// A full lobby waits at most KickTime for the slow: then the owner starts with who is there.
	public void CheckKickTimerStart()
	{
		if (steamNetwork != null && steamNetwork.IamLobbyOwner && !gameStarting && !kickTimer.IsActive())
			kickTimer.Start();
	}

	void OnLobbyTimer(LobbyTimerType type)
	{
		switch (type)
		{
			// When either wait runs out, only a valid lobby's owner starts the round.
			// CreatingGame, in contrast, runs StartGame on every member.
			case LobbyTimerType.SearchGame:
			case LobbyTimerType.KickTimer:
				if (!gameStarting && steamNetwork.IsLobbyValid() && steamNetwork.IamLobbyOwner)
					StartGameNow();
				break;
			case LobbyTimerType.CreatingGame:
				StartGame();
				break;
		}
	}

	void StartGameNow()
	{
		if (gameStarting)
			return;
		isPlayNow = true;
		// Publishing PlayNow is what starts the other members through OnLobbyPlayNow. The member
		// limit is capped at the current count, at least 1, and the lobby is closed so nobody
		// joins during the start. Example: two members give a limit of 2.
		lobbyManager.SetLobbyData(LobbyDataKey.PlayNow, true.ToString());
		SetLobbyMemberLimit(Mathf.Max(1, GetNumLobbyMembers()), true);
		BeginGameStart();
	}

	// On every member: bots take the free seats (the same bot ids everywhere, as all count the
	// same lobby), the humans' masks are set, and the round starts after CreatingTime.
	void BeginGameStart()
	{
		if (gameStarting)
			return;
		// Set first, so any repeated call through StartGameNow, OnLobbyPlayNow or a timer returns
		// at the top.
		gameStarting = true;
		searchTimer.Stop();
		kickTimer.Stop();
		PresentationManager.Instance.StopAllPresentationCoroutines();
		LobbyMembersManager.RefreshLobbyMembers();
		LobbyMembersManager.AddBots();
		LobbyMembersManager.RefreshLobbyMembers();
		LobbyMembersManager.SetPlayersCount(4);
		for (int seat = 1; seat < 4; seat++)
		{
			LobbyMember member = LobbyMembersManager.GetLobbyMemberById(seat);
			// Human seats take the mask they published; a charId below 0 leaves the seat's current
			// mask.
			if (member != null && !member.isBot && member.charId >= 0)
				GameManager.Instance.SetPlayerMaskID(seat, member.charId);
		}
		MultiplayerClientState.ClientState = ClientState.Connected;
		creatingTimer.Start();
	}

	void StartGame()
	{
		// Guards against a second run, and against a run without a start having begun.
		if (!gameStarting || gameStarted)
			return;
		gameStarted = true;
		gameEnded = false;
		MultiplayerClientState.ClientState = ClientState.Playing;
		GameEngine.Instance.StartNewGame(GameMode.Online, 4);
		// A copy is walked because KillSeat reaches OnPlayerDied, which removes the seat from
		// pendingDeaths; removing from the list being enumerated would throw.
		foreach (int seat in pendingDeaths.ToArray())
			KillSeat(seat);
	}

	// Called by GameEngine.StartNewGame for every seat: the owner's bots steer themselves, other
	// players' seats follow their packets.
	public void SetupEnvironment(Environment env, int seat)
	{
		env.PlayerManager.NameText.text = LobbyMembersManager.GetPlayerName(seat);
		if (seat == 0)
			return;
		// Bots run here only on the owner. Every other remote seat follows its packets and has its
		// party colliders turned off.
		LobbyMember member = LobbyMembersManager.GetLobbyMemberById(seat);
		if (member != null && member.isBot && steamNetwork.IamLobbyOwner)
			env.EnableBot();
		else
			env.DisablePartyColliders();
	}

	void Update()
	{
		if (steamNetwork != null)
		{
			searchTimer.Tick();
			kickTimer.Tick();
			creatingTimer.Tick();
			// Packets are still read after the lobby is gone, as long as a round was started. The
			// status is updated even without Steam, so an error line still expires.
			if (steamNetwork.IsLobbyValid() || gameStarted)
				P2PManager.CheckP2PPackets();
			if (gameStarted && !gameEnded)
				SendUpdates();
		}
		UpdateStatus();
	}

	// The local chain and this member's bots (only the owner has any) every frame. The place sent
	// is the chain's within its environment, which is what PartyPeople.UpdatePosition sets.
	void SendUpdates()
	{
		// Seats that are not playing are skipped, as are remote seats not driven as bots here.
		// Each frame sends a fresh state, so a lost unreliable packet is replaced by the next one.
		for (int seat = 0; seat < 4; seat++)
		{
			Environment env = EnvironmentFactory.GetEnvironment((PlayerID)seat);
			if (env == null || !env.isPlaying() || (seat > 0 && !env.IsBot))
				continue;
			float x = env.partyPeople.transform.localPosition.x, speed = env.partyPeople.getMoveSpeed(), bend = env.GetCurrentBendFactor();
			// Seat 0 needs no id because receivers take the sender's. A bot's update carries the
			// bot's own Steam id so receivers find its seat.
			if (seat == 0)
				P2PManager.SendP2PPacketUnreliable(new PlayerUpdateMesssage(x, speed, bend));
			else
				P2PManager.SendP2PPacketUnreliable(new BotUpdateMessage(LobbyMembersManager.GetPlayerSteamID(seat), x, speed, bend));
		}
	}

	void SendConnect(CSteamID steamId)
	{
		if (steamId.m_SteamID != steamNetwork.GetSteamID() && connectSent.Add(steamId.m_SteamID))
			P2PManager.SendP2PPacket(steamId, new BaseServerMessage(GameNetworkMessage.Connect));
	}

	public void OnP2PConnectionRequest(int connectedCount)
	{
		CheckAllPlayersReady();
	}

	public void OnConnectionError(CSteamID steamId)
	{
		// A player really gone also leaves the lobby: MemberLeft handles the seat.
		Debug.LogWarning("MultiplayerManager: P2P connection failed with " + steamId.m_SteamID);
		connectSent.Remove(steamId.m_SteamID);
	}

	public void OnP2PMessageReceived(GameNetworkMessage message, byte[] data, LobbyMember member, CSteamID steamId)
	{
		// Any packet marks its sender as connected.
		bool known = LobbyMembersManager.ConnectedMembers.Contains(steamId.m_SteamID);
		LobbyMembersManager.AddConnectedMember(steamId.m_SteamID);
		if (message == GameNetworkMessage.Connect)
		{
			// A Connect from a sender not seen before is answered even if one went out earlier, so
			// both sides complete the exchange; then the owner checks whether all are ready.
			if (!known)
			{
				connectSent.Remove(steamId.m_SteamID);
				SendConnect(steamId);
			}
			CheckAllPlayersReady();
			return;
		}
		if (!gameStarting || gameEnded)
			return;
		// Deaths may come during the start countdown (KillSeat keeps them); the rest needs the round.
		if (!gameStarted && message != GameNetworkMessage.PlayerDead && message != GameNetworkMessage.PlayerForceDead)
			return;
		PlayerManager pm;
		switch (message)
		{
			// RemoteSeat returns null for seat 0, for seats driven as bots here and for unknown
			// ids, so updates for seats this member drives are dropped.
			case GameNetworkMessage.PlayerUpdate:
				PlayerUpdateMesssage update = BaseServerMessage.ReadMessage<PlayerUpdateMesssage>(data);
				if ((pm = RemoteSeat(member.steamID.m_SteamID)) != null)
					pm.OnPlayerUpdate(update.posX, update.speed, update.bend, update.timeStamp);
				break;
			case GameNetworkMessage.BotUpdate:
				BotUpdateMessage bot = BaseServerMessage.ReadMessage<BotUpdateMessage>(data);
				if ((pm = RemoteSeat(bot.steamId)) != null)
					pm.OnPlayerUpdate(bot.posX, bot.speed, bot.bend, bot.timeStamp);
				break;
			case GameNetworkMessage.PlayerStick:
				PlayerStickMessage stick = BaseServerMessage.ReadMessage<PlayerStickMessage>(data);
				if ((pm = RemoteSeat(stick.steamId)) != null)
					pm.OnPlayerStick(stick.direction == 1);
				break;
			case GameNetworkMessage.DoorSwitch:
				DoorSwitchMessage door = BaseServerMessage.ReadMessage<DoorSwitchMessage>(data);
				if ((pm = RemoteSeat(door.steamId)) != null)
					pm.OnDoorSwitch(door.direction == 1);
				break;
			case GameNetworkMessage.PlayerDead:
				// PlayerDead carries no id; the dead seat is the sender's.
				KillSeat(member.playerId);
				break;
			case GameNetworkMessage.PlayerForceDead:
				KillSeat(SeatOf(BaseServerMessage.ReadMessage<PlayerForceDeadMessage>(data).deadPlayerID));
				break;
			case GameNetworkMessage.EndGame:
				// An unknown winner id gives -1 and the message is ignored.
				int winner = SeatOf(BaseServerMessage.ReadMessage<EndGameMessage>(data).winnerSteamID);
				if (winner >= 0)
					EndGame(winner);
				break;
		}
	}

	int SeatOf(ulong steamId)
	{
		LobbyMember member = LobbyMembersManager.GetLobbyMember(steamId);
		return member != null ? member.playerId : -1;
	}

	// The PlayerManager of a seat driven by packets (not this member's own, nor its bots).
	PlayerManager RemoteSeat(ulong steamId)
	{
		int seat = SeatOf(steamId);
		// Seat 0 is always local, so only seats 1 to 3 can be remote.
		if (seat <= 0 || seat > 3)
			return null;
		Environment env = EnvironmentFactory.GetEnvironment((PlayerID)seat);
		return env != null && !env.IsBot ? GameManager.Instance.GetPlayerManager(seat) : null;
	}

	public void PlayerStick(int playerId, bool isLeft)
	{
		if (gameStarted && !gameEnded)
			P2PManager.SendP2PPacket(new PlayerStickMessage(LobbyMembersManager.GetPlayerSteamID(playerId), (byte)(isLeft ? 1 : 0)));
	}

	public void DoorSwitch(int playerId, bool isLeft)
	{
		if (gameStarted && !gameEnded)
			P2PManager.SendP2PPacket(new DoorSwitchMessage(LobbyMembersManager.GetPlayerSteamID(playerId), (byte)(isLeft ? 1 : 0)));
	}

	public void PlayerDied(bool isProgressDead)
	{
		PlayerDied(PlayerID.One);
	}

	// The local chain or an owner's bot fell (Environment.handleEnd): the others hear it.
	public void PlayerDied(PlayerID playerId)
	{
		// Nothing is sent before the round. Seat 0 sends a plain PlayerDead; an owner's bot sends
		// PlayerForceDead with the bot's Steam id.
		if (!gameStarted)
			return;
		int seat = (int)playerId;
		if (seat == 0)
			P2PManager.SendP2PPacket(new BaseServerMessage(GameNetworkMessage.PlayerDead));
		else
			P2PManager.SendP2PPacket(new PlayerForceDeadMessage(LobbyMembersManager.GetPlayerSteamID(seat)));
		OnPlayerDied(seat);
	}

	// A seat gone elsewhere falls here too (before the round, once it plays).
	void KillSeat(int seat)
	{
		// Deaths out of range or after the end are ignored. Before the round a seat is queued
		// once; during the round its environment is ended if it still plays.
		if (seat < 0 || seat > 3 || gameEnded)
			return;
		if (!gameStarted)
		{
			if (!pendingDeaths.Contains(seat))
				pendingDeaths.Add(seat);
			return;
		}
		Environment env = EnvironmentFactory.GetEnvironment((PlayerID)seat);
		if (env != null && env.isPlaying())
			env.FakeHandleEnd();
		OnPlayerDied(seat);
	}

	// Every fallen seat (GameManager.PlayerDied). With one seat left the owner ends the round; the
	// others end it on its EndGame.
	public void OnPlayerDied(int seat)
	{
		if (!gameStarted || gameEnded)
			return;
		ulong steamId = LobbyMembersManager.GetPlayerSteamID(seat);
		// A seat with no Steam id is ignored, as is a seat already in DeadMembers, so a seat
		// reported twice (its own death and a forced one) counts once.
		if (steamId == 0 || LobbyMembersManager.DeadMembers.Contains(steamId))
			return;
		LobbyMembersManager.LobbyMemberDied(steamId);
		pendingDeaths.Remove(seat);
		if (seat == 0)
			MultiplayerClientState.ClientState = ClientState.Died;
		// The owner ends the round. If the lobby is gone there is no owner to send EndGame, so
		// each member ends it on its own.
		if (LobbyMembersManager.IsGameOver() && (steamNetwork.IamLobbyOwner || !steamNetwork.IsLobbyValid()))
			EndGame(Winner(seat));
	}

	int Winner(int lastSeat)
	{
		// Returns the first seat still alive, or the last seat to die when none is. Example: seats
		// 0, 1 and 3 dead gives seat 2.
		for (int i = 0; i < 4; i++)
		{
			if (!LobbyMembersManager.IsLobbyMemberDead(i))
				return i;
		}
		return lastSeat;
	}

	void EndGame(int winnerSeat)
	{
		if (!gameStarted || gameEnded)
			return;
		// Set first, so EndGame, OnPlayerDied and KillSeat ignore anything that arrives later.
		gameEnded = true;
		pendingDeaths.Clear();
		MultiplayerClientState.ClientState = ClientState.GameFinished;
		GameEngine.Instance.CurrentState = GameState.END_MULTI;
		if (steamNetwork.IamLobbyOwner)
			P2PManager.SendP2PPacket(new EndGameMessage(LobbyMembersManager.GetPlayerSteamID(winnerSeat)));
		for (int i = 0; i < 4; i++)
		{
			Environment env = EnvironmentFactory.GetEnvironment((PlayerID)i);
			if (env != null)
			{
				env.DisableBot();
				env.StopPlaying();
			}
		}
		PlayerManager winner = GameManager.Instance.GetPlayerManager(winnerSeat);
		winner.winsCounter.AddWin();
		winner.OnWin();
		ReportPlay(winnerSeat == 0);
		GUIController.Instance.showOnlineEnd(winnerSeat);
	}

	// The new skill is an Elo step against each other seat, won when this player outlasted it.
	void ReportPlay(bool won)
	{
		SaveManager.SetULongValue(ULongKeys.TotalMultiPlays, SaveManager.GetULongValue(ULongKeys.TotalMultiPlays) + 1);
		if (won)
			SaveManager.SetULongValue(ULongKeys.TotalWins, SaveManager.GetULongValue(ULongKeys.TotalWins) + 1);

		// A place is the index in DeadMembers, so a later death has a higher place. A seat never
		// listed counts as int.MaxValue, above everyone.
		List<ulong> dead = LobbyMembersManager.DeadMembers;
		int me = Place(dead, LobbyMembersManager.GetPlayerSteamID(0));
		float skill = Skill(SaveManager.GetIntValue(IntKeys.LastSkill)), change = 0f;
		for (int seat = 1; seat < 4; seat++)
		{
			LobbyMember other = LobbyMembersManager.GetLobbyMemberById(seat);
			if (other == null)
				continue;
			int place = Place(dead, other.steamID.m_SteamID);
			// A player who died later scores 1; equal places happen only when both are alive and
			// score 0.5; an earlier death scores 0.
			float score = me > place ? 1f : me == place ? 0.5f : 0f;
			// The K factor of 32 is split over three opponents, against the standard Elo expected
			// score. Example: at skill 1000 against 1200, the expectation is 1/(1+10^0.5) ≈ 0.240,
			// so a win adds 10.67 × 0.760 ≈ 8.1.
			change += 32f / 3f * (score - 1f / (1f + Mathf.Pow(10f, (Skill(other.skill) - skill) / 400f)));
		}
		int newSkill = Mathf.RoundToInt(skill + change);
		SaveManager.SetIntValue(IntKeys.LastSkill, newSkill);
		Platform.Current.ReportScore(LeaderboardID.Skill, newSkill, null, true);
		SaveManager.Save();
	}

	static int Place(List<ulong> dead, ulong steamId)
	{
		int place = dead.IndexOf(steamId);
		return place < 0 ? int.MaxValue : place;
	}

	static float Skill(int skill)
	{
		// A skill of 0 or below counts as 1000.
		return skill > 0 ? skill : 1000f;
	}

	// The line on the online select screen while something goes on, as "SEARCHING FOR PLAYERS 12".
	public bool IsStatusBarVisible()
	{
		return statusLine.Length > 0;
	}

	string CurrentStatus()
	{
		// The checks run in priority order. An error wins until it expires and is then cleared;
		// after that, nothing shows without Steam or during a round.
		if (errorText != null)
		{
			if (Time.time < errorUntil)
				return errorText;
			errorText = null;
		}
		if (steamNetwork == null || gameStarted)
			return "";
		if (gameStarting)
			return "STARTING GAME";
		ClientState state = MultiplayerClientState.ClientState;
		if (state == ClientState.SearchingLobby || state == ClientState.EnteringLobby)
			return "SEARCHING FOR GAMES...";
		if (state == ClientState.CreatingLobby)
			return "CREATING GAME...";
		if (state == ClientState.None || state == ClientState.GameFinished || !steamNetwork.IsLobbyValid())
			return "";
		// The countdown is rounded up: 2.4 seconds shows as 3.
		if (searchTimer.IsActive())
			return "SEARCHING FOR PLAYERS " + Mathf.CeilToInt(searchTimer.CurrentTime());
		return steamNetwork.IsLobbyFull() ? "WAITING FOR PLAYERS TO GET READY" : "WAITING FOR PLAYERS";
	}

	void UpdateStatus()
	{
		string line = CurrentStatus();
		if (line != statusLine)
		{
			statusLine = line;
			GUIController.Instance.onlineSelectScreen.SetStatus(line);
			// The tick plays on each change of the line while the timer is at 3 seconds or under,
			// so each new number in the last seconds ticks once.
			if (searchTimer != null && searchTimer.IsActive() && searchTimer.CurrentTime() <= 3f)
				GameEngine.Instance.soundEngine.playClip(ClipType.CountTick, -1);
		}
	}

}
