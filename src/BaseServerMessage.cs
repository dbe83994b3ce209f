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

	/// <summary>
	/// Wire layout starts with one type byte; overrides must call this first and append fields in
	/// the order their reader constructor reads them.
	/// </summary>
	public virtual void Write(BinaryWriter writer)
	{
		writer.Write((byte)message);
	}

	public byte[] ToBytes()
	{
		byte[] array = null;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter writer = new BinaryWriter(memoryStream))
			{
				Write(writer);
			}
			array = memoryStream.ToArray();
		}
		return array;
	}

	/// <summary>
	/// Reflection calls the subclass constructor that takes a BinaryReader, so every message type
	/// read this way needs one; the reader is placed at byte 0, where the base reads the type tag.
	/// </summary>
	public static T ReadMessage<T>(byte[] buffer) where T : BaseServerMessage
	{
		T result = null;
		using (BinaryReader reader = new BinaryReader(new MemoryStream(buffer)))
		{
			result = (T)System.Activator.CreateInstance(typeof(T), reader);
		}
		return result;
	}
}
