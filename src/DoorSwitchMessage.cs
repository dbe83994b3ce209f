/*
 * Sends a Steam id and a direction byte under the DoorSwitch type. Write and the reading
 * constructor keep the same order, id then byte, which gives 10 bytes with the type byte.
 */
using System.IO;

public class DoorSwitchMessage : BaseServerMessage
{
	public ulong steamId;

	public byte direction;

	public DoorSwitchMessage(ulong steamId, byte direction)
		: base(GameNetworkMessage.DoorSwitch)
	{
		this.steamId = steamId;
		this.direction = direction;
	}

	public DoorSwitchMessage(BinaryReader reader)
		: base(reader)
	{
		steamId = reader.ReadUInt64();
		direction = reader.ReadByte();
	}

	public override void Write(BinaryWriter writer)
	{
		base.Write(writer);
		writer.Write(steamId);
		writer.Write(direction);
	}
}
