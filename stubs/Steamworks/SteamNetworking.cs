// Stand-in for Steamworks.NET: SteamNetworking, P2P packets between the in-process users.
using System;

namespace Steamworks;

/// <summary>
/// A packet is queued to the receiver at once. The first from a sender without a session raises
/// P2PSessionRequest_t there; packets are readable once the receiver accepted the session or has
/// itself sent to that sender.
/// </summary>
public static class SteamNetworking
{
	static SteamStandInUser Me => SteamStandIn.CurrentUser;

	// An unknown receiver gives the sender P2PSessionConnectFail_t.
	public static bool SendP2PPacket(CSteamID steamIDRemote, byte[] pubData, uint cubData, EP2PSend eP2PSendType, int nChannel = 0)
	{
		if (!steamIDRemote.IsValid() || pubData == null || cubData > pubData.Length)
			return false;
		var peer = SteamStandIn.User(steamIDRemote);
		if (peer == null)
		{
			SteamStandIn.Post(Me, new P2PSessionConnectFail_t { m_steamIDRemote = steamIDRemote, m_eP2PSessionError = (byte)EP2PSessionError.k_EP2PSessionErrorDestinationNotLoggedIn });
			return true;
		}
		Me.Sessions.Add(peer.Id);
		if (!peer.Sessions.Contains(Me.Id) && peer.Requested.Add(Me.Id))
			SteamStandIn.Post(peer, new P2PSessionRequest_t { m_steamIDRemote = Me.SteamID });
		peer.Inbox.Add((Me.Id, pubData[..(int)cubData], nChannel));
		return true;
	}

	static int Next(int channel) => Me.Inbox.FindIndex(p => p.channel == channel && Me.Sessions.Contains(p.from));

	public static bool IsP2PPacketAvailable(out uint pcubMsgSize, int nChannel = 0)
	{
		int i = Next(nChannel);
		pcubMsgSize = i < 0 ? 0 : (uint)Me.Inbox[i].data.Length;
		return i >= 0;
	}

	// Takes the next readable packet; a short buffer gets its first cubDest bytes.
	public static bool ReadP2PPacket(byte[] pubDest, uint cubDest, out uint pcubMsgSize, out CSteamID psteamIDRemote, int nChannel = 0)
	{
		int i = Next(nChannel);
		var (from, data, _) = i < 0 ? (0UL, new byte[0], 0) : Me.Inbox[i];
		if (i >= 0)
			Me.Inbox.RemoveAt(i);
		pcubMsgSize = (uint)data.Length;
		psteamIDRemote = new CSteamID(from);
		Array.Copy(data, pubDest, Math.Min(data.Length, Math.Min((int)cubDest, pubDest.Length)));
		return i >= 0;
	}

	public static bool AcceptP2PSessionWithUser(CSteamID steamIDRemote)
	{
		if (!steamIDRemote.IsValid())
			return false;
		Me.Requested.Remove(steamIDRemote.m_SteamID);
		Me.Sessions.Add(steamIDRemote.m_SteamID);
		return true;
	}

	// Drops the session and the packets still queued from that user.
	public static bool CloseP2PSessionWithUser(CSteamID steamIDRemote)
	{
		ulong id = steamIDRemote.m_SteamID;
		Me.Requested.Remove(id);
		Me.Inbox.RemoveAll(p => p.from == id);
		return Me.Sessions.Remove(id);
	}
}
