/*
 * Tracks who occupies the four player slots and what is known about each person in a Steam lobby.
 * A slot table maps slot numbers 0–3 to Steam ids, with 0 meaning the slot is empty. Separate
 * dictionaries hold live lobby members, members who left mid-match and bots, and two lists hold
 * connected ids and dead ids. Initialize must run before anything else, because it creates every
 * collection and fetches the network handle. The Refresh methods rebuild member records from lobby
 * member data strings, store them, give each a slot through UpdateLobbyMemberId and push its
 * details to the avatars.
 */
using Steamworks;
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LobbyMembersManager
{
    static SteamNetwork steamNetwork;


    /// <summary>
    /// Slot table: the key is the player slot and the value is the Steam id in it, with 0 meaning
    /// empty. Slot 0 is only handed to the local Steam id.
    /// </summary>
    static Dictionary<int, ulong> lobbyMemberByIds;
    public static Dictionary<ulong, LobbyMember> LobbyMembers { get { return lobbyMembers; } }
    /// <summary>
    /// Rebuilt from scratch by RefreshLobbyMembers, which puts the left members and bots back into
    /// it before adding the current lobby members.
    /// </summary>
    static Dictionary<ulong, LobbyMember> lobbyMembers;
    public static Dictionary<ulong, LobbyMember> LeftMembers { get { return leftMembers; } }
    /// <summary>
    /// Copies of players who dropped during a match, kept so their slot and avatar stay in place.
    /// </summary>
    static Dictionary<ulong, LobbyMember> leftMembers;
    public static Dictionary<ulong, LobbyMember> BotMembers { get { return botMembers; } }
    static Dictionary<ulong, LobbyMember> botMembers;
    static List<ulong> connectedMembers;
    public static List<ulong> ConnectedMembers { get { return connectedMembers; } }
    /// <summary>
    /// Eliminated players in the current match; IsGameOver compares its size with
    /// currentPlayerMaxCount.
    /// </summary>
    static List<ulong> deadMembers;
    public static List<ulong> DeadMembers { get { return deadMembers; } }
    static int currentPlayerMaxCount = 0;

    public static void Initialize()
    {
        steamNetwork = (Platform.Current as SteamPlatform).Network;
        lobbyMemberByIds = new Dictionary<int, ulong>();
        // The slot lookups index this dictionary directly, so a slot outside 0–3 throws
        // KeyNotFoundException.
        for (int i = 0; i < 4; i++)
        {
            lobbyMemberByIds.Add(i, 0);
        }
        lobbyMembers = new Dictionary<ulong, LobbyMember>();
        leftMembers = new Dictionary<ulong, LobbyMember>();
        botMembers = new Dictionary<ulong, LobbyMember>();
        connectedMembers = new List<ulong>();
        deadMembers = new List<ulong>();
    }

    public static void SetPlayersCount(int count)
    {
        currentPlayerMaxCount = count;
    }

    public static void SetLobbyMemberData(MemberDataKey dataKey, string value)
    {
        // The enum member's name is the lobby data key; for example MemberDataKey.Name is stored
        // under "Name".
        steamNetwork.SetLobbyMemberData(dataKey.ToString(), value);
    }

    public static string GetLobbyMemberData(MemberDataKey dataKey, CSteamID steamID)
    {
        return steamNetwork.GetLobbyMemberData(steamID, dataKey.ToString());
    }

    public static int GetMembersCount()
    {
        return lobbyMembers.Count;
    }

    /// <summary>
    /// Left members are checked after live ones, so a player who dropped out still resolves by
    /// slot; returns null when neither dictionary holds the id.
    /// </summary>
    public static LobbyMember GetLobbyMember(ulong streamId)
    {
        if (lobbyMembers.ContainsKey(streamId))
            return lobbyMembers[streamId];
        if (leftMembers.ContainsKey(streamId))
            return leftMembers[streamId];
        return null;
    }

    public static LobbyMember GetLobbyMemberById(int playerId)
    {
        return GetLobbyMember(lobbyMemberByIds[playerId]);
    }

    public static LobbyMember LocalMember()
    {
        return GetLobbyMember(lobbyMemberByIds[0]);
    }

    public static CSteamID GetLobbyByIndex(int id)
    {
        return steamNetwork.GetLobbyByIndex(id);
    }

    public static void ClearLobbyMember(int playerId)
    {
        lobbyMemberByIds[playerId] = 0;
    }

    public static void SetLobbyMemberById(int playerId, LobbyMember member)
    {
        lobbyMemberByIds[playerId] = member.steamID.m_SteamID;
    }

    /// <summary>
    /// Resets live members and empties all four slots, but keeps the left, bot, dead and connected
    /// records; ClearAll clears those as well.
    /// </summary>
    public static void ClearLobbyMembers()
    {
        lobbyMembers = new Dictionary<ulong, LobbyMember>();
        lobbyMembers.Clear();
        for (int i = 0; i < 4; i++)
        {
            if(lobbyMemberByIds.ContainsKey(i))
                 lobbyMemberByIds[i] = 0;
        }
    }


    public static void ClearAll()
    {
        ClearLobbyMembers();
        deadMembers.Clear();
        leftMembers.Clear();
        connectedMembers.Clear();
        botMembers.Clear();
    }

    public static void ClearConnectedMembers()
    {
        connectedMembers.Clear();
    }
    public static void AddConnectedMember(ulong steamID)
    {
        if(!connectedMembers.Contains(steamID))
            connectedMembers.Add(steamID);
    }

    public static void RemoveConnectedMember(ulong steamID)
    {
        if (connectedMembers.Contains(steamID))
            connectedMembers.Remove(steamID);
    }

    public static bool IsValidMember(ulong steamID)
    {
        // Bots and ids that were never seen also count as valid, since only the dead and left sets
        // are checked.
        return !deadMembers.Contains(steamID) && !leftMembers.ContainsKey(steamID);
    }

    public static void LobbyMemberDied(ulong steamID)
    {
        if (!deadMembers.Contains(steamID))
            deadMembers.Add(steamID);
    }


    /// <summary>
    /// A slot with no resolvable member is reported as dead.
    /// </summary>
    public static bool IsLobbyMemberDead(int id)
    {
        LobbyMember member = GetLobbyMemberById(id);
        if (member != null)
            return deadMembers.Contains(member.steamID.m_SteamID);
        else
            return true;
    }

    public static void ClearDeadMembers()
    {
        deadMembers.Clear();
    }

    public static void ClearDeadMember(ulong steamID)
    {
        if (deadMembers.Contains(steamID))
            deadMembers.Remove(steamID);
    }

    public static bool IsGameOver()
    {
        bool endGame = false;
     
        // The game ends when at most one player is left alive; with 4 players it ends at 3 deaths.
        // Before SetPlayersCount runs, the threshold is -1, so this returns true for any count.
        endGame = deadMembers.Count >= currentPlayerMaxCount - 1;
        
        return endGame;
    }

    public static void ClearLeftMembers()
    {
        leftMembers.Clear();
    }

    public static void AddBots()
    {
        botMembers.Clear();
        // Bots fill the seats up to four; for example, 2 lobby members produce 2 bots keyed by ids
        // 1 and 2.
        int botsCount = 4 - LobbyMembers.Count;
        for (int i = 0; i < botsCount; i++)
        {
            ulong steamId = (ulong)(i + 1);
            LobbyMember member = new LobbyMember(steamId);
            // Must run before SetPlayerMaskID, which reads member.playerId. Slot 0 is skipped
            // unless the bot id equals the local Steam id.
            UpdateLobbyMemberId(member);
            member.charId = i;
            member.name = string.Format("BOT# {0}", i + 1);
            member.ready = true;
            member.skill = SaveManager.GetIntValue(IntKeys.LastSkill, 0);
            GameManager.Instance.SetPlayerMaskID(member.playerId, member.charId);
            botMembers.Add(steamId, member);
        }
    }

    public static bool HasBots()
    {
        return botMembers.Count > 0;
    }
    public static void ClearBots()
    {
        botMembers.Clear();
    }

    /// <summary>
    /// Compacts slots 1–3 and never moves slot 0. The first loop runs for i = 1 and 2 and moves
    /// each entry down at most one step per call: [A,0,B,C] becomes [A,B,C,0], but [A,0,0,B]
    /// becomes [A,0,B,0]. The second loop then rewrites each member's playerId to match its new
    /// slot.
    /// </summary>
    public static void UpdateEmptyLobbyMemberIds()
    {
        for (int i = 1; i < lobbyMemberByIds.Count - 1; i++)
        {
            if (lobbyMemberByIds[i] <= 0)
            {
                lobbyMemberByIds[i] = lobbyMemberByIds[i + 1];
                lobbyMemberByIds[i + 1] = 0;
            }
        }
        for (int i = 1; i < lobbyMemberByIds.Count; i++)
        {
            LobbyMember m = GetLobbyMemberById(i);
            if (m != null && m.playerId != i)
            {
                if(Debugger.Multiplayer)
                Debug.Log("UpdateEmptyLobbyMemberIds-> Member: " + m.playerId + " has new ID: " + i);
                m.playerId = i;
            }
        }
    }

    /// <summary>
    /// An id already in the table keeps its slot. Otherwise it takes the first empty slot found
    /// while enumerating. If no slot is free, valIndex stays -1 and both playerId and the table are
    /// left unchanged.
    /// </summary>
    public static void UpdateLobbyMemberId(LobbyMember member)
    {
        int valIndex = -1;
        if (!lobbyMemberByIds.ContainsValue(member.steamID.m_SteamID))
        {
            foreach (var t in lobbyMemberByIds)
            {
                if (t.Value == 0)
                {
                    // check if we dont poke the 0 ( local player ) when its us (server)
                    if (t.Key == 0 && steamNetwork.GetSteamID() != member.steamID.m_SteamID)
                        continue;

                    valIndex = t.Key;
                    break;
                }
            }
        }
        else
        {
            foreach (var t in lobbyMemberByIds)
            {
                if (t.Value == member.steamID.m_SteamID)
                {
                    valIndex = t.Key;
                    break;
                }
            }
        }
        if (valIndex >= 0)
        {
            member.playerId = valIndex;
            lobbyMemberByIds[valIndex] = member.steamID.m_SteamID;
        }
    }

    /// <summary>
    /// Builds a new record from the member's lobby data. An empty name, or any field that fails to
    /// parse (for example before the member has published its data), sets isValid to false. A
    /// failed TryParse leaves that field at 0 or false.
    /// </summary>
    public static LobbyMember RefreshLobbyMember(CSteamID steamID)
    {
        LobbyMember member = new LobbyMember();
        member.steamID = steamID;
        member.name = GetLobbyMemberData(MemberDataKey.Name, steamID);
        if (string.IsNullOrEmpty(member.name))
        {
            member.isValid = false;
        }

        if (!int.TryParse(GetLobbyMemberData(MemberDataKey.CharId, steamID), out member.charId))
        {
            member.isValid = false;
        }
        if (!int.TryParse(GetLobbyMemberData(MemberDataKey.Skill, steamID), out member.skill))
        {
            member.isValid = false;
        }
        if (!int.TryParse(GetLobbyMemberData(MemberDataKey.Rank, steamID), out member.rank))
        {
            member.isValid = false;
        }
        if (!int.TryParse(GetLobbyMemberData(MemberDataKey.Level, steamID), out member.level))
        {
            member.isValid = false;
        }
        if (!int.TryParse(GetLobbyMemberData(MemberDataKey.Best, steamID), out member.best))
        {
            member.isValid = false;
        }
        if (!int.TryParse(GetLobbyMemberData(MemberDataKey.Wins, steamID), out member.wins))
        {
            member.isValid = false;
        }
        if (!bool.TryParse(GetLobbyMemberData(MemberDataKey.Ready, steamID), out member.ready))
        {
            member.isValid = false;
        }
        return member;
    }

    /// <summary>
    /// Stores the record even when it is invalid, so it still takes a slot; avatars are updated
    /// only for valid records.
    /// </summary>
    public static LobbyMember RefreshAndSetLobbyMember(CSteamID steamID)
    {
        LobbyMember member = RefreshLobbyMember(steamID);
        if (lobbyMembers.ContainsKey(steamID.m_SteamID))
        {
            lobbyMembers[steamID.m_SteamID] = member;
        }
        else
        {
            lobbyMembers.Add(steamID.m_SteamID, member);
        }
        UpdateLobbyMemberId(lobbyMembers[steamID.m_SteamID]);
        if (member.isValid)
            RefreshMemberInfo(member);

        return member;
    }

    /// <summary>
    /// Same steps as RefreshAndSetLobbyMember, but returns whether the record was valid.
    /// </summary>
    public static bool RefreshAndValidateLobbyMember(CSteamID steamID)
    {
        LobbyMember member = RefreshLobbyMember(steamID);
        if (lobbyMembers.ContainsKey(steamID.m_SteamID))
        {
            lobbyMembers[steamID.m_SteamID] = member;
        }
        else
        {
            lobbyMembers.Add(steamID.m_SteamID, member);
        }
        UpdateLobbyMemberId(lobbyMembers[steamID.m_SteamID]);
        if (member.isValid)
        {
            RefreshMemberInfo(member);
            return true;
        }
        return false;
    }
    
    public static bool RefreshLobbyMembers()
    {
        // If the lobby is invalid, the method returns false and leaves the member set empty.
        lobbyMembers = new Dictionary<ulong, LobbyMember>();
        if (!steamNetwork.IsLobbyValid())
            return false;
        // add left players
        foreach (var item in leftMembers)
        {
            // Left members and bots go in first and get their recorded slots back, so a live lobby
            // entry with the same key is skipped below and the stored record wins.
            if (!lobbyMembers.ContainsKey(item.Key))
            {
                lobbyMembers.Add(item.Key, item.Value);
                lobbyMemberByIds[item.Value.playerId] = item.Value.steamID.m_SteamID;
            }
        }
        // add bots
        foreach (var item in botMembers)
        {
            if (!lobbyMembers.ContainsKey(item.Key))
            {
                lobbyMembers.Add(item.Key, item.Value);
                lobbyMemberByIds[item.Value.playerId] = item.Value.steamID.m_SteamID;
            }
        }
        bool isAllMembersValid = true;
        for (int i = 0; i < MultiplayerManager.Instance.GetNumLobbyMembers(); i++)
        {
            CSteamID memberId = SteamMatchmaking.GetLobbyMemberByIndex(steamNetwork.Lobby, i);
            LobbyMember member = RefreshLobbyMember(memberId);
            if (!member.isValid)
            {
                isAllMembersValid = false;
            }
            // Only newly added ids get a slot and an avatar refresh; invalid records are still
            // added.
            if (!lobbyMembers.ContainsKey(memberId.m_SteamID))
            {
                lobbyMembers.Add(memberId.m_SteamID, member);
                UpdateLobbyMemberId(lobbyMembers[memberId.m_SteamID]);
                if (member.isValid)
                    RefreshMemberInfo(member);
            }
        }
        // The ready check runs only when every live member has published complete data.
        if (isAllMembersValid)
            MultiplayerManager.Instance.CheckReadyState();
        return isAllMembersValid;
    }

    public static void RefreshMemberInfo(LobbyMember member)
    {
        int playerId = member.playerId;
        AvatarsManager.Instance.ShowAvatar(playerId);
        // Bots get the bot avatar and only a name; humans also get rank, skill and level.
        if (member.isBot)
        {
            AvatarsManager.Instance.SetBotAvatar(playerId);
            AvatarsManager.Instance.UpdateAvatarName(playerId, member.name);
        }
        else
        {
            AvatarsManager.Instance.UpdateAvatarName(playerId, member.name);
            AvatarsManager.Instance.UpdateAvatarRank(playerId, member.rank);
            AvatarsManager.Instance.UpdateAvatarSkill(playerId, member.skill);
            AvatarsManager.Instance.UpdateAvatarLevel(playerId, member.level);
        }
    }
    /// <summary>
    /// Used outside a match: stops that player's presentation, closes the P2P session and frees the
    /// slot. The rebuild drops the leaver, because it only re-adds left members, bots and current
    /// lobby members.
    /// </summary>
    public static void OnMemberLeft(LobbyMember member, ulong steamId)
    {
        PresentationManager.Instance.StopOpponentPresentation(steamId);
        P2PManager.CloseP2PSessionWithUser(steamId);
        if (member != null)
        {
            ClearLobbyMember(member.playerId);
        }
        RefreshLobbyMembers();
    }


    /// <summary>
    /// Used during a match: a copy is kept marked ready and valid, so the slot stays taken and the
    /// ready check is not blocked. Repeated calls for the same id keep the first copy.
    /// </summary>
    public static void OnMemberLeftInGame(LobbyMember member, ulong steamId)
    {
        PresentationManager.Instance.StopOpponentPresentation(steamId);
        P2PManager.CloseP2PSessionWithUser(steamId);       
        if (!leftMembers.ContainsKey(steamId))
        {
            LobbyMember m = new LobbyMember(member);
            m.ready = true;
            m.isValid = true;
            leftMembers.Add(steamId, m);
            MultiplayerManager.Instance.LobbyMemberIsReady(m.playerId);
        }
        RefreshLobbyMembers();
    }

    public static bool CheckStartGame()
    {
        // Compares humans still present with the connected list. For example, 4 entries with 1
        // left and 1 bot give 2, which requires exactly 1 connected id.
        return LobbyMembers.Count - LeftMembers.Count - BotMembers.Count == ConnectedMembers.Count + 1;
    }

    public static Texture2D GetPlayerAvatar(int playerId)
    {
        return steamNetwork.GetLobbyMemberAvatar(GetLobbyMemberById(playerId));       
    }

    public static Texture2D GetUserAvatar(CSteamID steamID)
    {
        return steamNetwork.GetUserAvatar(steamID);
    }

    public static int GetPlayerSkill(int playerId)
    {
        // Slot 0 reads the local saved values or persona name instead of a lobby record.
        if (playerId == 0)
        {
            return SaveManager.GetIntValue(IntKeys.LastSkill, 0);
        }
        else
        {
            LobbyMember m = GetLobbyMemberById(playerId);
            return m != null ? m.skill : -1;
        }
    }

    public static int GetPlayerRank(int playerId)
    {
        if (playerId == 0)
        {
            return SaveManager.GetIntValue(IntKeys.LastRank, 0);
        }
        else
        {
            LobbyMember m = GetLobbyMemberById(playerId);
            return m != null ? m.rank : -1;
        }
    }

    public static string GetPlayerName(int playerId)
    {
        if (playerId == 0)
        {
            return Steamworks.SteamFriends.GetPersonaName();
        }
        else
        {
            LobbyMember m = GetLobbyMemberById(playerId);
            // Returns "?" when the slot resolves to no member.
            return m != null ? m.name : "?";
        }
    }

    public static ulong GetPlayerSteamID(int playerId)
    {
        // Returns 0 for an empty slot.
        return lobbyMemberByIds[playerId];
    }

    public static bool IsPlayerReady(int playerId)
    {
        LobbyMember m = GetLobbyMemberById(playerId);
        return m != null ? m.ready : false;
    }

    /// <summary>
    /// Linear scan over the left members, matching by slot rather than by Steam id.
    /// </summary>
    public static bool IsMemberLeft(int playerId)
    {
        bool res = false;
        foreach (var member in leftMembers.Values)
        {
            if(member != null && member.playerId == playerId)
            {
                res = true;
                break;
            }
        }
        return res;
    }
}
