/*
 * Holds one lobby player's identity, character choice and stats. The parameterless constructor
 * makes a human member, and the ulong one makes a bot with that Steam id.
 */
using Steamworks;

public class LobbyMember
{
	public int playerId;
	public CSteamID steamID;
	/// <summary>
	/// -1 means no character chosen.
	/// </summary>
	public int charId = -1;
	public int level = 1;
	public string name = "unknown";
    public int skill;
    public int rank;
	public int best;
	public int wins;
	public bool isValid = true;
	public bool ready = false;
    public bool isBot = false;

    public LobbyMember()
	{
		this.isValid = true;
		isBot = false;
    }

    public LobbyMember(ulong id)
    {
        isValid = true;
        isBot = true;
        steamID = new CSteamID(id);
    }

    /// <summary>
    /// Copies every field but ready, so a copy always starts not ready.
    /// </summary>
    public LobbyMember(LobbyMember source)
	{
		playerId = source.playerId;
		steamID = source.steamID;
		charId = source.charId;
		name = source.name;
		skill = source.skill;
		rank = source.rank;
		level = source.level;
		wins = source.wins;
        best = source.best;
		isValid = source.isValid;
        isBot = source.isBot;
    }
}
