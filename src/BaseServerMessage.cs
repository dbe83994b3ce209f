/*
 * Frames each network message as one leading type byte followed by the fields a subclass appends
 * in its Write override. ToBytes runs Write into a memory buffer, and ReadMessage rebuilds a
 * subclass through its BinaryReader constructor, whose base call reads the type byte first.
 */
using System.IO;

public class BaseServerMessage
{
	protected GameNetworkMessage message;

	public BaseServerMessage(GameNetworkMessage msg)
	{
		message = msg;
	}

	public BaseServerMessage(BinaryReader reader)
	{
		message = (GameNetworkMessage)reader.ReadByte();
	}

	public GameNetworkMessage GetMessageType()
	{
		return message;
	}

	public virtual void Write(BinaryWriter writer)
	{
		writer.Write((byte)message);
	}

	public byte[] ToBytes()
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter writer = new BinaryWriter(memoryStream))
			{
				Write(writer);
			}
			// Disposing the writer flushes it into the stream, and MemoryStream.ToArray still
			// works after the stream is closed.
			return memoryStream.ToArray();
		}
	}

	public static T ReadMessage<T>(byte[] buffer) where T : BaseServerMessage
	{
		using (BinaryReader reader = new BinaryReader(new MemoryStream(buffer)))
		{
			// T needs a public constructor that takes a BinaryReader, or Activator throws. The
			// reader is disposed when this returns, so every read must happen inside that
			// constructor.
			return (T)System.Activator.CreateInstance(typeof(T), reader);
		}
	}
}
