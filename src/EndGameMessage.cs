/*
 * Carries a single Steam id, the winner's, after the type byte, for 9 bytes in total.
 */
using System.IO;

public class EndGameMessage : BaseServerMessage
{
	public ulong winnerSteamID;

	public EndGameMessage(ulong steamId)
		: base(GameNetworkMessage.EndGame)
	{
		winnerSteamID = steamId;
	}

	public EndGameMessage(BinaryReader reader)
		: base(reader)
	{
		winnerSteamID = reader.ReadUInt64();
	}

	public override void Write(BinaryWriter writer)
	{
		base.Write(writer);
		writer.Write(winnerSteamID);
	}
}
