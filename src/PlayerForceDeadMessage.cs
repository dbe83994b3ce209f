using System.IO;

public class PlayerForceDeadMessage : BaseServerMessage
{
	public ulong deadPlayerID;

	public PlayerForceDeadMessage(ulong speed)
		: base(GameNetworkMessage.PlayerForceDead)
	{
		deadPlayerID = speed;
	}

	/// <summary>
	/// Field order must mirror Write: type byte, then 8-byte id of the dead player.
	/// </summary>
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
