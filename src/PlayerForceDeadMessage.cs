/*
 * Carries one Steam id under the PlayerForceDead type, 9 bytes with the type byte.
 */
using System.IO;

public class PlayerForceDeadMessage : BaseServerMessage
{
	public ulong deadPlayerID;

	public PlayerForceDeadMessage(ulong steamId)
		: base(GameNetworkMessage.PlayerForceDead)
	{
		deadPlayerID = steamId;
	}

	public PlayerForceDeadMessage(BinaryReader reader)
		: base(reader)
	{
		deadPlayerID = reader.ReadUInt64();
	}

	public override void Write(BinaryWriter writer)
	{
		base.Write(writer);
		writer.Write(deadPlayerID);
	}
}
