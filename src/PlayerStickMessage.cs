/*
 * Sends a Steam id and a direction byte under the PlayerStick type: the id, then the byte, 10
 * bytes with the type byte.
 */
using System.IO;

public class PlayerStickMessage : BaseServerMessage
{
	public ulong steamId;

	public byte direction;

	public PlayerStickMessage(ulong steamId, byte direction)
		: base(GameNetworkMessage.PlayerStick)
	{
		this.steamId = steamId;
		this.direction = direction;
	}

	public PlayerStickMessage(BinaryReader reader)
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
