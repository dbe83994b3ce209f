/*
 * Tracks opponents as they join an online lobby. For each remote member it points that member's
 * presentation panel at the member and sets the client state. When an opponent's data arrives it
 * updates the mask, avatar, ready state and select screen, then goes straight on to the lobby-full
 * check. Panels are indexed by playerId - 1, so the player ids used here must be 1 or more.
 * Initialize must run before any method that uses the Steam network object.
 */
using Steamworks;
using UnityEngine;

public class PresentationManager : MonoBehaviour
{
	private static PresentationManager instance;

	public PresentationPanel[] presentationPanel;

	private SteamNetwork steamNetwork;

	/// <summary>
	/// Found lazily on first use; throws if the scene has no instance.
	/// </summary>
	public static PresentationManager Instance
	{
		get
		{
			if (null == instance)
			{
				instance = Object.FindObjectOfType(typeof(PresentationManager)) as PresentationManager;
				if (null == instance)
				{
					throw new UnityException("PresentationManager not found");
				}
			}
			return instance;
		}
	}

	public void Initialize()
	{
		steamNetwork = (Platform.Current as SteamPlatform).Network;
	}

	/// <summary>
	/// Refreshes the member list and waits on every member except the local user.
	/// </summary>
	public void WaitForAllOpponentsData()
	{
		LobbyMembersManager.RefreshLobbyMembers();
		foreach (LobbyMember member in LobbyMembersManager.LobbyMembers.Values)
		{
			if (member.steamID.m_SteamID != steamNetwork.GetSteamID())
			{
				WaitForOpponentData(member.steamID.m_SteamID);
			}
		}
	}

	/// <summary>
	/// The state becomes Presentation only for a known member; an unknown id sets WaitingForReady
	/// instead.
	/// </summary>
	public void WaitForOpponentData(ulong steamId)
	{
		LobbyMembersManager.RefreshLobbyMembers();
		LobbyMember lobbyMember = LobbyMembersManager.GetLobbyMember(steamId);
		if (lobbyMember != null)
		{
			MultiplayerClientState.ClientState = ClientState.Presentation;
			int playerId = lobbyMember.playerId;
			presentationPanel[playerId - 1].WaitForOpponentData(steamId);
		}
		else
		{
			MultiplayerClientState.ClientState = ClientState.WaitingForReady;
		}
	}

	public void OnOpponentDataReceived(ulong steamId)
	{
		// Does nothing unless the lobby is valid, it has at least two members, and the id is a
		// known member other than the local user.
		if (steamNetwork.IsLobbyValid() && MultiplayerManager.Instance.GetNumLobbyMembers() > 1)
		{
			LobbyMember lobbyMember = LobbyMembersManager.GetLobbyMember(steamId);
			if (lobbyMember != null && lobbyMember.steamID.m_SteamID != steamNetwork.GetSteamID())
			{
				int playerId = lobbyMember.playerId;
				// A negative charId skips the mask update.
				if (lobbyMember.charId >= 0)
				{
					MultiplayerManager.Instance.UpdatePlayerMaskID(playerId, lobbyMember.charId);
				}
				AvatarsManager.Instance.ResetBotAvatar(playerId);
				GUIController.Instance.onlineSelectScreen.OnMemberEntered(playerId);
				MultiplayerManager.Instance.ChangePlayerReadyState(playerId, lobbyMember.ready);
				AvatarsManager.Instance.UpdateAvatarTexture(playerId, steamNetwork.GetLobbyMemberAvatar(lobbyMember));
				AvatarsManager.Instance.ShowAvatar(playerId);
				LobbyMembersManager.RefreshMemberInfo(lobbyMember);
				StartPresentation(steamId);
			}
		}
	}

	/// <summary>
	/// For a known member this calls OnPresentationEnded right away.
	/// </summary>
	public void StartPresentation(ulong opponentId)
	{
		LobbyMember lobbyMember = LobbyMembersManager.GetLobbyMember(opponentId);
		if (lobbyMember != null)
		{
			OnPresentationEnded(opponentId);
		}
	}

	public void StopOpponentPresentation(ulong opponentId)
	{
		LobbyMember lobbyMember = LobbyMembersManager.GetLobbyMember(opponentId);
		if (lobbyMember != null)
		{
			presentationPanel[lobbyMember.playerId - 1].StopWaitingForOpponentData();
		}
	}

	public void StopAllPresentationCoroutines()
	{
		for (int i = 0; i < presentationPanel.Length; i++)
		{
			presentationPanel[i].StopWaitingForOpponentData();
		}
	}

	/// <summary>
	/// The member is looked up before the refresh, and an unknown id leaves the state unchanged. A
	/// full lobby moves to WaitingForReady and, for play-now or four members, starts the kick timer
	/// and the ready check; otherwise the state becomes WaitingForOpponent.
	/// </summary>
	public void OnPresentationEnded(ulong opponentId)
	{
		LobbyMember lobbyMember = LobbyMembersManager.GetLobbyMember(opponentId);
		LobbyMembersManager.RefreshLobbyMembers();
		if (lobbyMember != null)
		{
			if (steamNetwork.IsLobbyFull())
			{
				MultiplayerClientState.ClientState = ClientState.WaitingForReady;
				if (MultiplayerManager.Instance.IsPlayNow || MultiplayerManager.Instance.GetNumLobbyMembers() == 4)
				{
					MultiplayerManager.Instance.CheckKickTimerStart();
					MultiplayerManager.Instance.CheckAllPlayersReady();
				}
			}
			else
			{
				MultiplayerClientState.ClientState = ClientState.WaitingForOpponent;
			}
		}
	}
}
