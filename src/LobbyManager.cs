/*
 * Bridges Steam lobby callbacks to MultiplayerManager. The constructor registers this object as
 * the network receiver, and each callback checks client state and lobby validity before
 * forwarding. A search result becomes a queue sorted by member count; TryJoinLobby takes entries
 * from it, and OnLobbyEnter either accepts the lobby or falls back to the next entry. Non-owners
 * read the seed and play-now flag, along with member ready and character changes, in
 * OnLobbyDataUpdate.
 */
using UnityEngine;

using System.Collections.Generic;

using Steamworks;


public class LobbyManager : INetworkReceiver
{
	SteamNetwork			steamNetwork;

	/// <summary>
	/// Candidate lobbies from the latest search, best first. It is null until a search result
	/// arrives, and TryJoinLobby removes entries as it uses them.
	/// </summary>
	List<CSteamID>		    lobbyListQueue;
	
	public LobbyManager()
	{
		// Requires the current platform to be SteamPlatform; any other platform makes the cast
		// yield null and this line throw.
		steamNetwork = (Platform.Current as SteamPlatform).Network;
		steamNetwork.SetReceiver(this);
	}
	
	public void SetLobbyData(LobbyDataKey dataKey, string value)
	{
        steamNetwork.SetLobbyData(dataKey.ToString(), value);
	}

    public string GetLobbyData(LobbyDataKey dataKey)
	{
        return steamNetwork.GetLobbyData(dataKey.ToString());
	}
	
	public void CloseLobby()
	{
		if (!steamNetwork.IsLobbyValid())
			return;
		
		if (Debugger.Multiplayer)
			Debug.Log("LobbyManager: CloseLobby");
		
		SteamMatchmaking.SetLobbyType(steamNetwork.Lobby, ELobbyType.k_ELobbyTypePrivate);
	}
	
	public void OpenLobby(bool isPrivate)
	{
		if (!steamNetwork.IsLobbyValid())
			return;
		
		if (Debugger.Multiplayer)
			Debug.Log("LobbyManager: OpenLobby");

		// isPrivate selects friends-only rather than Steam's private type. Either way the member
		// limit is then set to 4.
		if (isPrivate)
			SteamMatchmaking.SetLobbyType(steamNetwork.Lobby, ELobbyType.k_ELobbyTypeFriendsOnly);
		else
			SteamMatchmaking.SetLobbyType(steamNetwork.Lobby, ELobbyType.k_ELobbyTypePublic);
        MultiplayerManager.Instance.SetLobbyMemberLimit(4, false);
	}

	public void OnFavoritesListChanged(FavoritesListChanged_t pCallback)
	{
	}
	
	public void OnLobbyInvite(LobbyInvite_t pCallback)
	{
        MultiplayerManager.Instance.OnLobbyInvite();

		if (steamNetwork.IsLobbyValid())
			steamNetwork.LeaveLobby();
	}
	
	public void OnLobbyEnter(LobbyEnter_t pCallback, EChatRoomEnterResponse enterStatus)
	{
		if (enterStatus == EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess)
		{
			int seed = -1;
	        CSteamID lobby = new CSteamID(pCallback.m_ulSteamIDLobby);
			
			// Only a non-owner needs the seed. The owner passes this check and enters with seed
			// still -1, while a guest whose Seed value won't parse is treated as a failed join.
			if (steamNetwork.GetLobbyOwner(lobby).m_SteamID != steamNetwork.GetSteamID() && 
                !int.TryParse(steamNetwork.GetLobbyData(lobby, LobbyDataKey.Seed.ToString()), out seed))
			{
				Debug.Log("LobbyManager: Failed on parse Lobby Seed!");
				// Falls back to the next queued lobby from the current search if any remain;
				// otherwise the search ends as not found.
				if (lobbyListQueue != null && lobbyListQueue.Count > 0)
					TryJoinLobby();
				else
				{
					steamNetwork.LeaveLobby();
                    MultiplayerManager.Instance.OnGameNotFound();
				}
				return;
			}
            if (!MultiplayerClientState.IsLobbyState)
			{
				steamNetwork.LeaveLobby();
				return;
			}

			// When the entered lobby differs from the tracked one, the tracked one is left first
			// and then replaced by the new id.
			if (steamNetwork.Lobby.m_SteamID != lobby.m_SteamID)
			{
				steamNetwork.LeaveLobby();
				steamNetwork.UpdateLobbySteamID(lobby);
			}

			if (Debugger.Multiplayer)
                Debug.Log("LobbyManager: OnEnterLobby: " + pCallback.m_ulSteamIDLobby);
            MultiplayerManager.Instance.OnLobbyEnter(seed, true);
		}
		else 
		{
            // A failed entry is an error only while creating. While joining from a search, it
            // moves on to the next queued candidate.
            if (MultiplayerClientState.ClientState == ClientState.CreatingLobby)
			{
                MultiplayerManager.Instance.ShowErrorMessage("LobbyManager: Failed to created lobby!");
			}
            else if (MultiplayerClientState.ClientState == ClientState.EnteringLobby)
			{
				if (lobbyListQueue != null && lobbyListQueue.Count > 0)
					TryJoinLobby();
				else
				{
					if (Debugger.Multiplayer)
						Debug.Log("LobbyManager: Failed to join Lobby!");
                    MultiplayerManager.Instance.OnGameNotFound();
				}
			}
		}
	}
	
	public void OnLobbyDataUpdate(LobbyDataUpdate_t pCallback)
	{
		if (pCallback.m_bSuccess == 0)
			return;
	
		// A member id equal to the lobby id marks a change to lobby-wide data rather than to one
		// member's data.
		if (steamNetwork.Lobby.m_SteamID == pCallback.m_ulSteamIDMember)
		{
			if (!steamNetwork.IamLobbyOwner) 
			{
				int seed = -1;
				// The seed is forwarded only when it parses and differs from the current one, so
				// repeating the same value causes no update.
				if (int.TryParse(GetLobbyData(LobbyDataKey.Seed), out seed) && seed != MultiplayerManager.Instance.CurrentSeed)
				{
					if (Debugger.Multiplayer)
						Debug.LogWarning("OnLobbyDataUpdate: New seed = " + seed);
                    MultiplayerManager.Instance.UpdateSeed(seed);
				}

				bool isPlayNow = false;
				if (bool.TryParse(GetLobbyData(LobbyDataKey.PlayNow), out isPlayNow))
				{
                    MultiplayerManager.Instance.OnLobbyPlayNow(isPlayNow);
				}
				else
				{
                    MultiplayerManager.Instance.OnLobbyPlayNow(false);
				}
				
				// A full lobby triggers OnLobbyFull only while waiting for an opponent; a lobby
				// that isn't full reports OnLobbyNotLongerFull on every update.
				if (steamNetwork.IsLobbyFull())
                {
                    if (MultiplayerClientState.ClientState == ClientState.WaitingForOpponent)
                        MultiplayerManager.Instance.OnLobbyFull();
                }
                else
                    MultiplayerManager.Instance.OnLobbyNotLongerFull();
			}
		}
		else if (pCallback.m_ulSteamIDMember != steamNetwork.GetSteamID()) //it's not our lobby stat change
        {
			LobbyMember member = LobbyMembersManager.GetLobbyMember(pCallback.m_ulSteamIDMember);
            int preMaskID = -1;
            // An unknown member triggers a full refresh, and its charId from after the refresh
            // becomes the baseline; one still absent after it (one who just left) is skipped.
            if (member == null)
            {
				LobbyMembersManager.RefreshLobbyMembers();
				member = LobbyMembersManager.GetLobbyMember(pCallback.m_ulSteamIDMember);
				if (member == null)
					return;
              	preMaskID = member.charId;
            }
            else
            {
				// The old charId is kept before the refresh so a change can be detected. For
				// example, 2 before and 5 after calls UpdatePlayerMaskID with 5.
				preMaskID = member.charId;
				member = LobbyMembersManager.RefreshAndSetLobbyMember(member.steamID);
            }
            
            if (member.ready) //player is ready
            {
				MultiplayerManager.Instance.LobbyMemberIsReady(member.playerId);
            }

            // A charId below 0 means no character yet, so -1 never triggers an update.
            if (member.charId >= 0 && member.charId != preMaskID)
            {
				MultiplayerManager.Instance.UpdatePlayerMaskID(member.playerId, member.charId);
            }

            MultiplayerManager.Instance.CheckAllPlayersReady();
		}
	}

	public void OnLobbyChatUpdate(LobbyChatUpdate_t pCallback)
	{
		// Disconnects, leaves and kicks are all treated as a member leaving; other state changes
		// are ignored.
		switch ((EChatMemberStateChange)pCallback.m_rgfChatMemberStateChange)
		{
		case EChatMemberStateChange.k_EChatMemberStateChangeDisconnected:
		case EChatMemberStateChange.k_EChatMemberStateChangeLeft:
		case EChatMemberStateChange.k_EChatMemberStateChangeKicked:
		
            MultiplayerManager.Instance.MemberLeft(pCallback.m_ulSteamIDUserChanged);

			break;
			
		case EChatMemberStateChange.k_EChatMemberStateChangeEntered:
			
            MultiplayerManager.Instance.MemberEntered(pCallback.m_ulSteamIDUserChanged);
            break;
        }
	}

	public void OnLobbyChatMsg(LobbyChatMsg_t pCallback)
	{
	}
	
	public void OnLobbyGameCreated(LobbyGameCreated_t pCallback)
	{
	}
	
	public void OnLobbyMatchList(LobbyMatchList_t pCallback, bool bIOFailure)
	{
		// Results are used only while still searching. An I/O failure or zero matches also ends a
		// search as not found.
		if (bIOFailure == false && pCallback.m_nLobbiesMatching > 0)
		{
            uint matches = pCallback.m_nLobbiesMatching;

			if (matches > 0 && MultiplayerClientState.ClientState == ClientState.SearchingLobby)
			{
				lobbyListQueue = FindBestLobby(matches);
				if (lobbyListQueue.Count > 0)
					TryJoinLobby();
				else
                    MultiplayerManager.Instance.OnGameNotFound();
			}
		}
		else if (MultiplayerClientState.ClientState == ClientState.SearchingLobby)
		{
            MultiplayerManager.Instance.OnGameNotFound();
		}
	}
	
	public void OnLobbyKicked(LobbyKicked_t pCallback)
	{
	}
	
	public void OnLobbyCreated(LobbyCreated_t pCallback, bool bIOFailure)
	{
		//return if it's an abnormal state, normal state checks in LobbyEnter;
		//IO_FAILURE reasons unknown! but set lobby anyway)
		if (bIOFailure && pCallback.m_eResult == EResult.k_EResultOK)
			return;
		
		switch (pCallback.m_eResult)
		{
		case EResult.k_EResultNoConnection:
			MultiplayerManager.Instance.ShowErrorMessage("Steam client doesn't have a connection!");
			break;
			
		case EResult.k_EResultTimeout:
			MultiplayerManager.Instance.ShowErrorMessage("Steam servers didn't respond!");
			break;
			
		case EResult.k_EResultFail:
			MultiplayerManager.Instance.ShowErrorMessage("Unknown internal error!");
			break;
			
		case EResult.k_EResultAccessDenied:
			MultiplayerManager.Instance.ShowErrorMessage("You don't have rights to create lobby!");
			break;
			
		case EResult.k_EResultLimitExceeded:
			MultiplayerManager.Instance.ShowErrorMessage("Your game client has created too many lobbies!");
			break;
		}
	}
	
	public void OnFavoritesListAccountsUpdated(FavoritesListAccountsUpdated_t pCallback)
	{
	}
	
	public void OnGameLobbyJoinRequested(GameLobbyJoinRequested_t pCallback)
	{
		if (steamNetwork.IsLobbyValid())
			steamNetwork.LeaveLobby();
        MultiplayerManager.Instance.JoinLobby(pCallback.m_steamIDLobby);
    }
	
	public void OnP2PSessionRequest(P2PSessionRequest_t pCallback)
	{
		P2PManager.OnP2PSessionRequest(pCallback);
	}
	
	public void OnP2PSessionConnectFail(P2PSessionConnectFail_t pCallback)
	{
		P2PManager.OnP2PSessionConnectFail(pCallback);
	}
	
	/// <summary>
	/// Walks indices from last to first, skipping invalid ids and the lobby already held, and
	/// insertion-sorts the rest by member count, most first. Among ties the lower index comes
	/// first; indices 0, 1, 2 with 1, 3, 1 members give the order 1, 0, 2.
	/// </summary>
	List<CSteamID> FindBestLobby(uint count)
	{
		List<CSteamID>	bestLobby = new List<CSteamID>();
		
		for (int i = (int)count - 1; i >= 0 ; i--)
		{
            CSteamID lobbyId = steamNetwork.GetLobbyByIndex(i);
			
			if (!lobbyId.IsValid())
				continue;
			
			if (lobbyId.m_SteamID == steamNetwork.Lobby.m_SteamID)
                continue;
			
			if (bestLobby.Count == 0)
				bestLobby.Add(lobbyId);
			else
            {
				bool inserted = false;
				
				for (int j = 0; j < bestLobby.Count; j++)
				{
                    if (steamNetwork.GetNumLobbyMembers(lobbyId) >= steamNetwork.GetNumLobbyMembers(bestLobby[j]))
					{
						inserted = true;
                        bestLobby.Insert(j, lobbyId);
						break;
					}
				}
				
                if (!inserted)
                    bestLobby.Add(lobbyId);
            }
		}
	
		return bestLobby;
	}
	
	//try to join next best lobby
	void TryJoinLobby()
	{
		// Setting SearchingLobby first makes the check after the loop report not found when no
		// valid entry remains.
		MultiplayerClientState.ClientState = ClientState.SearchingLobby;
		// The index stays at 0, so each pass looks at the front entry: an invalid one is dropped,
		// and the first valid one is joined and removed.
		for (int i = 0; i < lobbyListQueue.Count; i--, i++)
		{
            if (lobbyListQueue[i].IsValid())
			{
                // Presentation coroutines stop and any current lobby is left before the state
                // becomes EnteringLobby and the join is sent.
                PresentationManager.Instance.StopAllPresentationCoroutines();

				if (steamNetwork.IsLobbyValid())
					steamNetwork.LeaveLobby();
                MultiplayerClientState.ClientState = ClientState.EnteringLobby;
                steamNetwork.JoinLobby(lobbyListQueue[i]);
				lobbyListQueue.RemoveAt(i);
				return;
			}
			lobbyListQueue.RemoveAt(i);
		}
		
		if (MultiplayerClientState.ClientState == ClientState.SearchingLobby)
            MultiplayerManager.Instance.OnGameNotFound();
	}
}
