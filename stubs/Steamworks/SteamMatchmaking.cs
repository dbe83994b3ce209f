// Stand-in for Steamworks.NET: SteamMatchmaking, lobbies kept by the in-process backend.
using System.Collections.Generic;

namespace Steamworks;

/// <summary>
/// Lobby calls as the current user. Every in-process user counts as a friend, so friends-only
/// lobbies can be joined (not listed); private ones cannot be joined.
/// </summary>
public static class SteamMatchmaking
{
	static SteamStandInUser Me => SteamStandIn.CurrentUser;
	static SteamStandInLobby L(CSteamID id) => SteamStandIn.Lobby(id);
	static SteamStandInLobby Owned(CSteamID id) => L(id)?.Owner == Me.Id ? L(id) : null;
	static LobbyEnter_t Entered(ulong lobby, EChatRoomEnterResponse response) => new LobbyEnter_t { m_ulSteamIDLobby = lobby, m_EChatRoomEnterResponse = (uint)response };

	// Queues the LobbyCreated_t call result, then LobbyEnter_t for the creator, the owner.
	public static SteamAPICall_t CreateLobby(ELobbyType eLobbyType, int cMaxMembers)
	{
		if (cMaxMembers < 1)
			return SteamStandIn.Call(Me, new LobbyCreated_t { m_eResult = EResult.k_EResultInvalidParam });
		var lobby = new SteamStandInLobby { Id = SteamStandIn.NewLobbyId(), Owner = Me.Id, Type = eLobbyType, MemberLimit = cMaxMembers };
		lobby.Members.Add(Me.Id);
		SteamStandIn.Lobbies.Add(lobby.Id, lobby);
		var call = SteamStandIn.Call(Me, new LobbyCreated_t { m_eResult = EResult.k_EResultOK, m_ulSteamIDLobby = lobby.Id });
		SteamStandIn.Post(Me, Entered(lobby.Id, EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess));
		return call;
	}

	// Queues LobbyEnter_t to the joiner; on success the others get LobbyChatUpdate_t (Entered).
	public static SteamAPICall_t JoinLobby(CSteamID steamIDLobby)
	{
		var lobby = L(steamIDLobby);
		var response = lobby == null ? EChatRoomEnterResponse.k_EChatRoomEnterResponseDoesntExist
			: lobby.Members.Contains(Me.Id) ? EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess
			: lobby.Type == ELobbyType.k_ELobbyTypePrivate ? EChatRoomEnterResponse.k_EChatRoomEnterResponseNotAllowed
			: lobby.IsFull ? EChatRoomEnterResponse.k_EChatRoomEnterResponseFull : 0;
		if (response == 0)
		{
			lobby.Broadcast(new LobbyChatUpdate_t { m_ulSteamIDLobby = lobby.Id, m_ulSteamIDUserChanged = Me.Id, m_ulSteamIDMakingChange = Me.Id, m_rgfChatMemberStateChange = (uint)EChatMemberStateChange.k_EChatMemberStateChangeEntered });
			lobby.Members.Add(Me.Id);
			response = EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess;
		}
		return SteamStandIn.Call(Me, Entered(steamIDLobby.m_SteamID, response));
	}

	public static void LeaveLobby(CSteamID steamIDLobby) => L(steamIDLobby)?.Remove(Me, EChatMemberStateChange.k_EChatMemberStateChangeLeft);

	public static string GetLobbyData(CSteamID steamIDLobby, string pchKey) => L(steamIDLobby)?.Data.GetValueOrDefault(pchKey) ?? "";

	// Owner only; every member gets LobbyDataUpdate_t with the lobby id as member id.
	public static bool SetLobbyData(CSteamID steamIDLobby, string pchKey, string pchValue)
	{
		var lobby = Owned(steamIDLobby);
		if (lobby == null)
			return false;
		lobby.Data[pchKey] = pchValue ?? "";
		lobby.BroadcastDataUpdate(lobby.Id);
		return true;
	}

	public static string GetLobbyMemberData(CSteamID steamIDLobby, CSteamID steamIDUser, string pchKey)
	{
		return L(steamIDLobby)?.MemberData.GetValueOrDefault(steamIDUser.m_SteamID)?.GetValueOrDefault(pchKey) ?? "";
	}

	// Members only; every member gets LobbyDataUpdate_t with the setter's id.
	public static void SetLobbyMemberData(CSteamID steamIDLobby, string pchKey, string pchValue)
	{
		var lobby = L(steamIDLobby);
		if (lobby == null || !lobby.Members.Contains(Me.Id))
			return;
		if (!lobby.MemberData.TryGetValue(Me.Id, out var data))
			lobby.MemberData[Me.Id] = data = new Dictionary<string, string>();
		data[pchKey] = pchValue ?? "";
		lobby.BroadcastDataUpdate(Me.Id);
	}

	public static int GetNumLobbyMembers(CSteamID steamIDLobby) => L(steamIDLobby)?.Members.Count ?? 0;

	public static CSteamID GetLobbyMemberByIndex(CSteamID steamIDLobby, int iMember)
	{
		var members = L(steamIDLobby)?.Members;
		return members != null && iMember >= 0 && iMember < members.Count ? new CSteamID(members[iMember]) : CSteamID.Nil;
	}

	public static CSteamID GetLobbyOwner(CSteamID steamIDLobby) => new CSteamID(L(steamIDLobby)?.Owner ?? 0);

	public static int GetLobbyMemberLimit(CSteamID steamIDLobby) => L(steamIDLobby)?.MemberLimit ?? 0;

	// SetLobbyType and SetLobbyMemberLimit: owner only; the members get LobbyDataUpdate_t for the lobby.
	public static bool SetLobbyType(CSteamID steamIDLobby, ELobbyType eLobbyType)
	{
		var lobby = Owned(steamIDLobby);
		if (lobby != null)
		{
			lobby.Type = eLobbyType;
			lobby.BroadcastDataUpdate(lobby.Id);
		}
		return lobby != null;
	}

	public static bool SetLobbyMemberLimit(CSteamID steamIDLobby, int cMaxMembers)
	{
		var lobby = cMaxMembers > 0 ? Owned(steamIDLobby) : null;
		if (lobby != null)
		{
			lobby.MemberLimit = cMaxMembers;
			lobby.BroadcastDataUpdate(lobby.Id);
		}
		return lobby != null;
	}

	// Lists the public, non-full lobbies the current user is not in, oldest first.
	public static SteamAPICall_t RequestLobbyList()
	{
		Me.LobbyList.Clear();
		foreach (var lobby in SteamStandIn.Lobbies.Values)
			if (lobby.Type == ELobbyType.k_ELobbyTypePublic && !lobby.IsFull && !lobby.Members.Contains(Me.Id))
				Me.LobbyList.Add(lobby.Id);
		Me.LobbyList.Sort();
		return SteamStandIn.Call(Me, new LobbyMatchList_t { m_nLobbiesMatching = (uint)Me.LobbyList.Count });
	}

	public static CSteamID GetLobbyByIndex(int iLobby) => iLobby >= 0 && iLobby < Me.LobbyList.Count ? new CSteamID(Me.LobbyList[iLobby]) : CSteamID.Nil;
}
