/*
 * Checks that each network message survives being written to bytes and read back. The RoundTrip
 * helper sends a message through ToBytes and the generic ReadMessage<T>, and asserts the type tag
 * matches, so the single test only compares payload fields and one encoded size.
 */
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MessageTests
{
    static T RoundTrip<T>(T message) where T : BaseServerMessage
    {
        // ReadMessage<T> gets back the same concrete type that was written, which is why field
        // comparisons need no cast.
        T read = BaseServerMessage.ReadMessage<T>(message.ToBytes());
        Assert.Equal(message.GetMessageType(), read.GetMessageType());
        return read;
    }

    [Fact]
    public void EveryMessageReadsBackWhatWasWritten()
    {
        PlayerUpdateMesssage update = RoundTrip(new PlayerUpdateMesssage(1.5f, 6.25f, -0.75f, 123456789L));
        Assert.Equal((1.5f, 6.25f, -0.75f, 123456789L), (update.posX, update.speed, update.bend, update.timeStamp));
        // A player update built without a timestamp still encodes to exactly 21 bytes.
        Assert.Equal(21, new PlayerUpdateMesssage(0, 0, 0).ToBytes().Length);

        BotUpdateMessage bot = new BotUpdateMessage(3UL, -2f, 5f, 0.5f);
        BotUpdateMessage botRead = RoundTrip(bot);
        // The expected timestamp is read from the written message, because its constructor
        // supplies it rather than the test.
        Assert.Equal((3UL, -2f, 5f, 0.5f, bot.timeStamp), (botRead.steamId, botRead.posX, botRead.speed, botRead.bend, botRead.timeStamp));

        Assert.Equal(76561197960266728UL, RoundTrip(new PlayerForceDeadMessage(76561197960266728UL)).deadPlayerID);
        Assert.Equal(42UL, RoundTrip(new EndGameMessage(42UL)).winnerSteamID);

        PlayerStickMessage stick = RoundTrip(new PlayerStickMessage(7UL, 1));
        Assert.Equal((7UL, (byte)1), (stick.steamId, stick.direction));
        DoorSwitchMessage door = RoundTrip(new DoorSwitchMessage(8UL, 0));
        Assert.Equal((8UL, (byte)0), (door.steamId, door.direction));
        // The first encoded byte is the message type tag.
        Assert.Equal(GameNetworkMessage.DoorSwitch, (GameNetworkMessage)door.ToBytes()[0]);

        // A bare base message that carries only a type also round-trips.
        BaseServerMessage ping = RoundTrip(new BaseServerMessage(GameNetworkMessage.Ping));
        Assert.Equal(GameNetworkMessage.Ping, ping.GetMessageType());
    }
}
