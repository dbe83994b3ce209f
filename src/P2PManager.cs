/*
 * Sends serialized messages to other lobby members over Steam peer-to-peer networking and passes
 * incoming packets to MultiplayerManager. A static list records peers that were sent to
 * successfully or whose session was accepted, and the close methods walk that list. Initialize
 * must run before any member that touches the list or the network object. The broadcast methods
 * skip members who left, bots and the local user, and they report false if any one send failed.
 */
using Steamworks;
using System.Collections.Generic;
using UnityEngine;

public static class P2PManager
{
	private static List<CSteamID> steamIDRemote;

	private static SteamNetwork steamNetwork;

	public static void Initialize()
	{
		// The as-cast yields null unless the current platform is a SteamPlatform, and then the
		// Network access throws.
		steamNetwork = (Platform.Current as SteamPlatform).Network;
		steamIDRemote = new List<CSteamID>();
	}

	public static void ClearSteamIDRemote()
	{
		steamIDRemote.Clear();
	}

	public static int SteamIDRemoteCount
	{
		get
		{
			return steamIDRemote.Count;
		}
	}

	/// <summary>
	/// Works like the broadcast below, but it also skips the member whose id equals notSendTo.
	/// </summary>
	public static bool SendP2PPacket(BaseServerMessage message, CSteamID notSendTo)
	{
		bool result = true;
		foreach (LobbyMember member in LobbyMembersManager.LobbyMembers.Values)
		{
			if (LobbyMembersManager.LeftMembers.ContainsKey(member.steamID.m_SteamID) || LobbyMembersManager.BotMembers.ContainsKey(member.steamID.m_SteamID))
			{
				continue;
			}
			// A failed send doesn't stop the loop, so the remaining members still get the message;
			// result only records that at least one send failed.
			if (member.steamID.m_SteamID != steamNetwork.GetSteamID() && notSendTo.m_SteamID != member.steamID.m_SteamID && !SendP2PPacket(member.steamID, message))
			{
				result = false;
			}
		}
		return result;
	}

	public static bool SendP2PPacket(BaseServerMessage message)
	{
		bool result = true;
		foreach (LobbyMember member in LobbyMembersManager.LobbyMembers.Values)
		{
			if (LobbyMembersManager.LeftMembers.ContainsKey(member.steamID.m_SteamID) || LobbyMembersManager.BotMembers.ContainsKey(member.steamID.m_SteamID))
			{
				continue;
			}
			if (member.steamID.m_SteamID != steamNetwork.GetSteamID() && !SendP2PPacket(member.steamID, message))
			{
				result = false;
			}
		}
		return result;
	}

	/// <summary>
	/// A reliable send to one peer that adds the peer to the remote list once, on success only, so
	/// the close methods later cover it.
	/// </summary>
	public static bool SendP2PPacket(CSteamID _steamIDRemote, BaseServerMessage message)
	{
		bool sent = SendP2PPacket(_steamIDRemote, message.ToBytes());
		if (sent && !steamIDRemote.Contains(_steamIDRemote))
		{
			steamIDRemote.Add(_steamIDRemote);
		}
		return sent;
	}

	public static bool SendP2PPacket(CSteamID steamIDRemote, byte[] data)
	{
		// The reliable mode asks Steam to retry and to deliver in order.
		return SteamNetworking.SendP2PPacket(steamIDRemote, data, (uint)data.Length, EP2PSend.k_EP2PSendReliable);
	}

	/// <summary>
	/// Uses the same member filtering as the reliable broadcast. Unlike SendP2PPacket(CSteamID,
	/// BaseServerMessage), it doesn't add peers to the remote list.
	/// </summary>
	public static bool SendP2PPacketUnreliable(BaseServerMessage message)
	{
		bool result = true;
		foreach (LobbyMember member in LobbyMembersManager.LobbyMembers.Values)
		{
			if (LobbyMembersManager.LeftMembers.ContainsKey(member.steamID.m_SteamID) || LobbyMembersManager.BotMembers.ContainsKey(member.steamID.m_SteamID))
			{
				continue;
			}
			if (member.steamID.m_SteamID != steamNetwork.GetSteamID() && !SendP2PPacketUnreliable(member.steamID, message))
			{
				result = false;
			}
		}
		return result;
	}

	public static bool SendP2PPacketUnreliable(CSteamID steamIDRemote, BaseServerMessage message)
	{
		return SendP2PPacket(steamIDRemote, message.ToBytes());
	}

	public static bool SendP2PPacketUnreliable(CSteamID steamIDRemote, byte[] data)
	{
		// The unreliable mode lets Steam drop packets without retrying.
		return SteamNetworking.SendP2PPacket(steamIDRemote, data, (uint)data.Length, EP2PSend.k_EP2PSendUnreliable);
	}

	/// <summary>
	/// Closes and removes the first recorded entry with this id, then closes by the raw id anyway
	/// and removes the connected member. This way the session is closed even if the id was never
	/// recorded.
	/// </summary>
	public static void CloseP2PSessionWithUser(ulong steamID)
	{
		int index = -1;
		for (int i = 0; i < steamIDRemote.Count; i++)
		{
			if (steamIDRemote[i].m_SteamID == steamID)
			{
				index = i;
				steamNetwork.CloseP2PSessionWithUser(steamIDRemote[i]);
				break;
			}
		}
		if (index >= 0)
		{
			steamIDRemote.RemoveAt(index);
		}
		steamNetwork.CloseP2PSessionWithUser(new CSteamID(steamID));
		LobbyMembersManager.RemoveConnectedMember(steamID);
	}

	/// <summary>
	/// Closes only the recorded sessions, then empties both the list and the connected-member set.
	/// </summary>
	public static void CloseP2PSessionWithAllUsers()
	{
		for (int i = 0; i < steamIDRemote.Count; i++)
		{
			steamNetwork.CloseP2PSessionWithUser(steamIDRemote[i]);
		}
		steamIDRemote.Clear();
		LobbyMembersManager.ClearConnectedMembers();
	}

	public static void OnP2PSessionRequest(P2PSessionRequest_t pCallback)
	{
		// Accept runs on every request, because it comes first in the &&. Only an id not yet
		// listed is added and reported with the new count, so a repeated request from a known peer
		// is accepted without a notification.
		if (steamNetwork.AcceptP2PSessionWithUser(pCallback.m_steamIDRemote) && !steamIDRemote.Contains(pCallback.m_steamIDRemote))
		{
			steamIDRemote.Add(pCallback.m_steamIDRemote);
			MultiplayerManager.Instance.OnP2PConnectionRequest(steamIDRemote.Count);
		}
	}

	/// <summary>
	/// Failures from peers that aren't in the list are ignored. A listed peer that already left the
	/// lobby is closed quietly; any other listed peer is reported as a connection error.
	/// </summary>
	public static void OnP2PSessionConnectFail(P2PSessionConnectFail_t pCallback)
	{
		if (steamIDRemote.Contains(pCallback.m_steamIDRemote))
		{
			if (LobbyMembersManager.LeftMembers.ContainsKey(pCallback.m_steamIDRemote.m_SteamID))
			{
				UnityEngine.Debug.Log("OnP2PSessionConnectFail with LEFT MEMBER");
				CloseP2PSessionWithUser(pCallback.m_steamIDRemote.m_SteamID);
			}
			else
			{
				MultiplayerManager.Instance.OnConnectionError(pCallback.m_steamIDRemote);
			}
		}
	}

	public static void CheckP2PPackets()
	{
		// Loops until the queue is empty, so every packet waiting at this call is handled within
		// it.
		while (SteamNetworking.IsP2PPacketAvailable(out uint msgSize))
		{
			byte[] data = new byte[msgSize];
			// The packet is read before the sender check, so packets from non-members are still
			// taken off the queue and then dropped.
			bool read = SteamNetworking.ReadP2PPacket(data, msgSize, out uint _, out CSteamID psteamIDRemote);
			LobbyMember lobbyMember = LobbyMembersManager.GetLobbyMember(psteamIDRemote.m_SteamID);
			if (lobbyMember == null)
			{
				continue;
			}
			// Empty or failed reads are skipped. Byte 0 is the type written by
			// BaseServerMessage.Write, and the full buffer, type byte included, is handed on for
			// parsing.
			if (msgSize >= 1 && read)
			{
				GameNetworkMessage gameNetworkMessage = (GameNetworkMessage)data[0];
				// Ping and PlayerStick messages are left out of the debug log.
				if (gameNetworkMessage != GameNetworkMessage.Ping && gameNetworkMessage != GameNetworkMessage.PlayerStick && Debugger.MultiplayerMessages)
				{
					UnityEngine.Debug.Log(string.Format("Network message {0}", gameNetworkMessage));
				}
				MultiplayerManager.Instance.OnP2PMessageReceived(gameNetworkMessage, data, lobbyMember, psteamIDRemote);
			}
		}
	}
}
