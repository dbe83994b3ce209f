// Stand-in for Steamworks.NET: one lobby of the in-process backend.
using System.Collections.Generic;

namespace Steamworks;

internal sealed class SteamStandInLobby
{
	public ulong Id, Owner;
	public ELobbyType Type;
	public int MemberLimit;
	public readonly List<ulong> Members = new();
	public readonly Dictionary<string, string> Data = new();
	public readonly Dictionary<ulong, Dictionary<string, string>> MemberData = new();

	public bool IsFull => Members.Count >= MemberLimit;

	public void Broadcast(object callback)
	{
		foreach (ulong member in Members)
			SteamStandIn.Post(SteamStandIn.Users[member], callback);
	}

	public void BroadcastDataUpdate(ulong member) => Broadcast(new LobbyDataUpdate_t { m_ulSteamIDLobby = Id, m_ulSteamIDMember = member, m_bSuccess = 1 });

	// Takes user out; the first remaining member becomes owner, and an empty lobby is gone.
	public void Remove(SteamStandInUser user, EChatMemberStateChange change)
	{
		if (!Members.Remove(user.Id))
			return;
		MemberData.Remove(user.Id);
		if (Members.Count == 0)
		{
			SteamStandIn.Lobbies.Remove(Id);
			return;
		}
		if (Owner == user.Id)
			Owner = Members[0];
		Broadcast(new LobbyChatUpdate_t { m_ulSteamIDLobby = Id, m_ulSteamIDUserChanged = user.Id, m_ulSteamIDMakingChange = user.Id, m_rgfChatMemberStateChange = (uint)change });
	}
}
