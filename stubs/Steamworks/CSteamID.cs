// Stand-in for Steamworks.NET: CSteamID, the 64-bit id of a user or a lobby.
using System;

namespace Steamworks;

public struct CSteamID : IEquatable<CSteamID>
{
	public static readonly CSteamID Nil = new CSteamID();

	public ulong m_SteamID;

	public CSteamID(ulong ulSteamID) { m_SteamID = ulSteamID; }

	// Checks the universe (top 8 bits) and the account type (next 4 bits), as Steam does.
	public bool IsValid()
	{
		ulong universe = m_SteamID >> 56, type = (m_SteamID >> 52) & 0xF;
		return universe > 0 && universe < 5 && type > 0 && type < 11 && (m_SteamID & 0xFFFFFFFF) != 0;
	}

	public bool Equals(CSteamID other) { return m_SteamID == other.m_SteamID; }
	public override bool Equals(object other) { return other is CSteamID id && Equals(id); }
	public override int GetHashCode() { return m_SteamID.GetHashCode(); }
	public override string ToString() { return m_SteamID.ToString(); }
	public static bool operator ==(CSteamID a, CSteamID b) { return a.m_SteamID == b.m_SteamID; }
	public static bool operator !=(CSteamID a, CSteamID b) { return a.m_SteamID != b.m_SteamID; }
}
