/*
 * Carries position, speed, bend and a tick timestamp with no sender id, 1 + 12 + 8 = 21 bytes. The
 * receiver learns the sender from the packet's source.
 */
using System;
using System.IO;

public class PlayerUpdateMesssage : BaseServerMessage
{
	public float posX;
	public float speed;
	public float bend;
	public long timeStamp;

	public PlayerUpdateMesssage(float posX, float speed, float bend)
		: base(GameNetworkMessage.PlayerUpdate)
	{
		this.posX = posX;
		this.speed = speed;
		this.bend = bend;
		timeStamp = DateTime.UtcNow.Ticks;
	}

	/// <summary>
	/// Keeps a caller-supplied timestamp instead of the current time. A re-sent update therefore
	/// keeps its place in OnPlayerUpdate's ordering, which drops stamps that aren't newer.
	/// </summary>
	public PlayerUpdateMesssage(float posX, float speed, float bend, long timeStamp)
		: base(GameNetworkMessage.PlayerUpdate)
	{
		this.posX = posX;
		this.speed = speed;
		this.bend = bend;
		this.timeStamp = timeStamp;
	}

	public PlayerUpdateMesssage(BinaryReader reader)
		: base(reader)
	{
		// These reads must stay in the same order as Write.
		posX = reader.ReadSingle();
		speed = reader.ReadSingle();
		bend = reader.ReadSingle();
		timeStamp = reader.ReadInt64();
	}

	public override void Write(BinaryWriter writer)
	{
		base.Write(writer);
		writer.Write(posX);
		writer.Write(speed);
		writer.Write(bend);
		writer.Write(timeStamp);
	}
}
