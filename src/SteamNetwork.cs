/*
 * Forwards Steam lobby and P2P events to one INetworkReceiver and keeps track of the single lobby
 * this client is in. Created and entered lobbies go through EnterLobby, which leaves any previous
 * lobby before recording the new one, and this happens before the receiver is told. Most other
 * members pass straight through to SteamMatchmaking, SteamNetworking or SteamFriends, using the
 * stored lobby where none is given. Every forward checks for a null receiver, so events that
 * arrive before SetReceiver are dropped, though lobby tracking still happens.
 */
using Steamworks;
using UnityEngine;

/// <summary>
/// The game's lobby and P2P access to Steam. It registers the matchmaking and networking callbacks
/// and hands each to the receiver (LobbyManager). Lobby is the lobby this client is in (Nil when
/// none); it is set before the receiver hears of a created or entered lobby, leaving any other one.
/// </summary>
public class SteamNetwork
{
    INetworkReceiver receiver;
    CSteamID lobby = CSteamID.Nil;

    // Kept so the registrations live as long as this object.
    object[] callbacks;
    /// <summary>
    /// One CallResult is reused for every CreateLobby; each Set points it at the latest call.
    /// </summary>
    CallResult<LobbyCreated_t> lobbyCreated;
    CallResult<LobbyMatchList_t> lobbyMatchList;

    public SteamNetwork()
    {
        callbacks = new object[]
        {
            Callback<FavoritesListChanged_t>.Create(p => { if (receiver != null) receiver.OnFavoritesListChanged(p); }),
            Callback<LobbyInvite_t>.Create(p => { if (receiver != null) receiver.OnLobbyInvite(p); }),
            Callback<LobbyEnter_t>.Create(OnLobbyEnter),
            Callback<LobbyDataUpdate_t>.Create(p => { if (receiver != null) receiver.OnLobbyDataUpdate(p); }),
            Callback<LobbyChatUpdate_t>.Create(p => { if (receiver != null) receiver.OnLobbyChatUpdate(p); }),
            Callback<LobbyChatMsg_t>.Create(p => { if (receiver != null) receiver.OnLobbyChatMsg(p); }),
            Callback<LobbyGameCreated_t>.Create(p => { if (receiver != null) receiver.OnLobbyGameCreated(p); }),
            Callback<LobbyKicked_t>.Create(p => { if (receiver != null) receiver.OnLobbyKicked(p); }),
            Callback<FavoritesListAccountsUpdated_t>.Create(p => { if (receiver != null) receiver.OnFavoritesListAccountsUpdated(p); }),
            Callback<GameLobbyJoinRequested_t>.Create(p => { if (receiver != null) receiver.OnGameLobbyJoinRequested(p); }),
            Callback<P2PSessionRequest_t>.Create(p => { if (receiver != null) receiver.OnP2PSessionRequest(p); }),
            Callback<P2PSessionConnectFail_t>.Create(p => { if (receiver != null) receiver.OnP2PSessionConnectFail(p); }),
        };
        lobbyCreated = CallResult<LobbyCreated_t>.Create(OnLobbyCreated);
        lobbyMatchList = CallResult<LobbyMatchList_t>.Create((p, ioFailure) => { if (receiver != null) receiver.OnLobbyMatchList(p, ioFailure); });
    }

    public void SetReceiver(INetworkReceiver networkReceiver)
    {
        receiver = networkReceiver;
    }

    void OnLobbyCreated(LobbyCreated_t pCallback, bool bIOFailure)
    {
        // Entered here so Lobby already holds the new id when the receiver hears of the creation.
        if (!bIOFailure && pCallback.m_eResult == EResult.k_EResultOK)
            EnterLobby(new CSteamID(pCallback.m_ulSteamIDLobby));
        if (receiver != null)
            receiver.OnLobbyCreated(pCallback, bIOFailure);
    }

    void OnLobbyEnter(LobbyEnter_t pCallback)
    {
        // Steam gives the response as a raw number; it is cast to compare with the enum.
        EChatRoomEnterResponse response = (EChatRoomEnterResponse)pCallback.m_EChatRoomEnterResponse;
        if (response == EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess)
            EnterLobby(new CSteamID(pCallback.m_ulSteamIDLobby));
        if (receiver != null)
            receiver.OnLobbyEnter(pCallback, response);
    }

    void EnterLobby(CSteamID enteredLobby)
    {
        // Creating a lobby also brings a LobbyEnter for it, so the second report of the same lobby
        // must not leave and re-enter it.
        if (lobby == enteredLobby)
            return;
        LeaveLobby();
        UpdateLobbySteamID(enteredLobby);
    }

    // ----------------------------------------------------------------------
    //                    Lobby
    // ----------------------------------------------------------------------
    public CSteamID Lobby { get { return lobby; } }

    public ulong GetSteamID() { return SteamUser.GetSteamID().m_SteamID; }

    public bool IsLobbyValid() { return lobby.IsValid(); }

    /// <summary>
    /// Compares raw 64-bit ids, so the answer is false whenever no lobby is held.
    /// </summary>
    public bool IamLobbyOwner { get { return IsLobbyValid() && GetLobbyOwner(lobby).m_SteamID == GetSteamID(); } }

    /// <summary>
    /// For example, 4 members with a limit of 4 counts as full.
    /// </summary>
    public bool IsLobbyFull() { return IsLobbyValid() && GetNumLobbyMembers() >= GetLobbyMemberLimit(); }

    /// <summary>
    /// Unlike EnterLobby this does not leave the lobby held before.
    /// </summary>
    public void UpdateLobbySteamID(CSteamID steamID) { lobby = steamID; }

    public void CreateLobby(ELobbyType type, int maxMembers)
    {
        lobbyCreated.Set(SteamMatchmaking.CreateLobby(type, maxMembers));
    }

    public void JoinLobby(CSteamID steamID)
    {
        // The outcome arrives through the LobbyEnter callback, which then records the lobby.
        SteamMatchmaking.JoinLobby(steamID);
    }

    public void LeaveLobby()
    {
        if (IsLobbyValid())
            SteamMatchmaking.LeaveLobby(lobby);
        // Reset even when nothing was held, so Lobby reads Nil after any call.
        lobby = CSteamID.Nil;
    }

    public void RequestLobbyList()
    {
        // The answer reaches the receiver's OnLobbyMatchList; GetLobbyByIndex then reads the
        // listed lobbies.
        lobbyMatchList.Set(SteamMatchmaking.RequestLobbyList());
    }

    public CSteamID GetLobbyByIndex(int index) { return SteamMatchmaking.GetLobbyByIndex(index); }

    public CSteamID GetLobbyOwner(CSteamID steamIDLobby) { return SteamMatchmaking.GetLobbyOwner(steamIDLobby); }

    public string GetLobbyData(string key) { return GetLobbyData(lobby, key); }

    public string GetLobbyData(CSteamID steamIDLobby, string key) { return SteamMatchmaking.GetLobbyData(steamIDLobby, key); }

    public bool SetLobbyData(string key, string value) { return SteamMatchmaking.SetLobbyData(lobby, key, value); }

    public string GetLobbyMemberData(CSteamID steamIDUser, string key) { return SteamMatchmaking.GetLobbyMemberData(lobby, steamIDUser, key); }

    public void SetLobbyMemberData(string key, string value) { SteamMatchmaking.SetLobbyMemberData(lobby, key, value); }

    public int GetNumLobbyMembers() { return GetNumLobbyMembers(lobby); }

    public int GetNumLobbyMembers(CSteamID steamIDLobby) { return SteamMatchmaking.GetNumLobbyMembers(steamIDLobby); }

    public bool SetLobbyMemberLimit(int maxMembers) { return SteamMatchmaking.SetLobbyMemberLimit(lobby, maxMembers); }

    public int GetLobbyMemberLimit() { return SteamMatchmaking.GetLobbyMemberLimit(lobby); }

    public string GetFriendPersonaName(CSteamID steamID) { return SteamFriends.GetFriendPersonaName(steamID); }

    // ----------------------------------------------------------------------
    //                    P2P
    // ----------------------------------------------------------------------
    public bool AcceptP2PSessionWithUser(CSteamID steamIDRemote) { return SteamNetworking.AcceptP2PSessionWithUser(steamIDRemote); }

    public bool CloseP2PSessionWithUser(CSteamID steamIDRemote) { return SteamNetworking.CloseP2PSessionWithUser(steamIDRemote); }

    // ----------------------------------------------------------------------
    //                    Avatars
    // ----------------------------------------------------------------------
    /// <summary>
    /// Null for a missing member or a bot, which have no Steam avatar.
    /// </summary>
    public Texture2D GetLobbyMemberAvatar(LobbyMember member)
    {
        if (member == null || member.isBot)
            return null;
        return GetUserAvatar(member.steamID);
    }

    /// <summary>
    /// The medium (64x64) Steam avatar as an RGBA texture, or null when Steam has none to give.
    /// </summary>
    public Texture2D GetUserAvatar(CSteamID steamID)
    {
        const int width = 64;
        // Steam returns 0 when the user has no avatar and -1 while it is still loading, so both
        // give null here and the call may be tried again later.
        int image = SteamFriends.GetMediumFriendAvatar(steamID);
        if (image <= 0)
            return null;

        // 4 bytes per pixel for RGBA, 4 × 64 × 64 = 16384 bytes.
        byte[] imageData = new byte[4 * width * width];
        if (!SteamUtils.GetImageRGBA(image, imageData, imageData.Length))
            return null;

        Texture2D texture = new Texture2D(width, width, TextureFormat.RGBA32, false);
        texture.LoadRawTextureData(imageData);
        texture.Apply();
        return texture;
    }
}
