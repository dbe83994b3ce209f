/*
 * Carries a bot's Steam id, position, speed and bend plus a tick timestamp. After the type byte
 * the layout is 8 + 4 + 4 + 4 + 8 bytes, so 29 bytes in all.
 */
using System;
using System.IO;

public class BotUpdateMessage : BaseServerMessage
{
	public ulong steamId;

	public float posX;

	public float speed;

	public float bend;

	public long timeStamp;

	public BotUpdateMessage(ulong steamId, float posX, float speed, float bend)
		: base(GameNetworkMessage.BotUpdate)
	{
		this.steamId = steamId;
		this.posX = posX;
		this.speed = speed;
		this.bend = bend;
		// The sending side stamps UTC ticks at creation, while the reading constructor takes the
		// stamp from the stream.
		timeStamp = DateTime.UtcNow.Ticks;
	}

	public BotUpdateMessage(BinaryReader reader)
		: base(reader)
	{
		// Reads must follow exactly the order Write uses, or every later field is misread.
		steamId = reader.ReadUInt64();
		posX = reader.ReadSingle();
		speed = reader.ReadSingle();
		bend = reader.ReadSingle();
		timeStamp = reader.ReadInt64();
	}

	public override void Write(BinaryWriter writer)
	{
		base.Write(writer);
		writer.Write(steamId);
		writer.Write(posX);
		writer.Write(speed);
		writer.Write(bend);
		writer.Write(timeStamp);
	}
}
