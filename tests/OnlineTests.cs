using System.Text;
using Steamworks;
using UnityEngine;
using Xunit;

public class OnlineTests : GameTest
{
    /// <summary>
    /// The current platform is cast with as, so this only works while Steam is the active platform;
    /// otherwise the cast yields null and reading Network throws.
    /// </summary>
    SteamNetwork Network { get { return (Platform.Current as SteamPlatform).Network; } }

    /// <summary>
    /// Start screen, multiplayer, Online, then Play on the online screen.
    /// </summary>
    void PlayOnline()
    {
        Boot();
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return, 1f);
        // The assertion checks that the menu walk reached the character screen before the last
        // Return presses Play.
        Assert.Equal(ScreenType.MULTI_CHARACTER_SCREEN, GUIController.Instance.CurrentScreenType);
        Press(KeyCode.Return, 1f);
    }

    /// <summary>
    /// What the game publishes of a member, as another copy of it would (the caller acts as that user).
    /// </summary>
    static void SetMemberData(CSteamID lobby, string name, int charId)
    {
        // Each value is stored under the MemberDataKey whose number is its index, so this array
        // must follow the enum's order and stay within its count. Only the name and the character
        // id vary between members.
        string[] values = { name, charId.ToString(), "1200", "3", "2", "9", "1", "True" };
        for (int i = 0; i < values.Length; i++)
            SteamMatchmaking.SetLobbyMemberData(lobby, ((MemberDataKey)i).ToString(), values[i]);
    }

    /// <summary>
    /// A lobby another user makes, with its seed, as the game's owner would publish it.
    /// </summary>
    static CSteamID MakeLobby(SteamStandInUser owner, string seed)
    {
        using (SteamStandIn.ActAs(owner))
        {
            SteamMatchmaking.CreateLobby(ELobbyType.k_ELobbyTypePublic, 4);
            // CreateLobby answers through a LobbyCreated_t callback queued for the acting user,
            // and the lobby id is taken from it.
            CSteamID lobby = new CSteamID(((LobbyCreated_t)owner.DrainCallbacks().Find(c => c is LobbyCreated_t)).m_ulSteamIDLobby);
            SteamMatchmaking.SetLobbyData(lobby, LobbyDataKey.Seed.ToString(), seed);
            SteamMatchmaking.SetLobbyData(lobby, LobbyDataKey.Version.ToString(), "1");
            // PlayNow starts as False, so joiners wait; the last test flips it to True to start
            // the round.
            SteamMatchmaking.SetLobbyData(lobby, LobbyDataKey.PlayNow.ToString(), "False");
            SetMemberData(lobby, owner.Name, 1);
            return lobby;
        }
    }

    static void Send(SteamStandInUser from, CSteamID to, BaseServerMessage message)
    {
        using (SteamStandIn.ActAs(from))
        {
            byte[] data = message.ToBytes();
            // The packet is queued for the receiver, which reads it during later Run or Step
            // calls.
            SteamNetworking.SendP2PPacket(to, data, (uint)data.Length, EP2PSend.k_EP2PSendReliable);
        }
    }

    [Fact]
    public void NoLobbyFoundMakesOneThatBotsFillAndItIsPlayedToTheEnd()
    {
        // No lobbies exist yet, so the search ends with the local user creating and owning one.
        PlayOnline();
        Assert.True(Network.IsLobbyValid());
        Assert.True(Network.IamLobbyOwner);
        Assert.Contains("[Online Status] SEARCHING FOR PLAYERS", Screen);
        int seed = MultiplayerManager.Instance.CurrentSeed;
        // The seed published in the lobby must be the one this game will play with.
        Assert.Equal(seed.ToString(), SteamMatchmaking.GetLobbyData(Network.Lobby, LobbyDataKey.Seed.ToString()));
        Assert.Equal("True", SteamMatchmaking.GetLobbyMemberData(Network.Lobby, SteamUser.GetSteamID(), MemberDataKey.Ready.ToString()));

        RunUntil(() => GameEngine.Instance.CurrentState == GameState.PLAYING, 30f);
        Assert.Equal(GameMode.Online, GameManager.Instance.GameMode);
        // With nobody else joining, bots take the three remaining seats.
        Assert.Equal(3, LobbyMembersManager.BotMembers.Count);
        for (int i = 1; i < 4; i++)
            Assert.True(EnvironmentFactory.GetEnvironment((PlayerID)i).IsBot);
        // Seat 3's camera covers the right half horizontally and the bottom half vertically (x
        // 0.5, y 0, width 0.5, height 0.5). The rects are compared as strings.
        Assert.Equal(new Rect(0.5f, 0f, 0.5f, 0.5f).ToString(), GameManager.Instance.GetPlayerManager(3).playerCamera.thisCamera.rect.ToString());

        RunUntil(() => GUIController.Instance.CurrentScreenType == ScreenType.ONLINE_END_SCREEN, 400f);
        // The winner is the last seat still alive. If several were alive, the highest index would
        // win.
        int winner = -1;
        for (int i = 0; i < 4; i++)
            if (!LobbyMembersManager.IsLobbyMemberDead(i))
                winner = i;
        Assert.Equal(1, GameManager.Instance.GetPlayerManager(winner).winsCounter.Wins);
        Assert.Contains("[Online Winner] " + (winner == 0 ? "YOU WIN" : LobbyMembersManager.GetPlayerName(winner) + " WINS"), Screen);
        // The finished online round counts as one multiplayer play.
        Assert.Equal(1UL, SaveManager.GetULongValue(ULongKeys.TotalMultiPlays));

        // Leaving the end screen returns to the start screen, leaves the lobby and drops every P2P
        // peer.
        Press(KeyCode.Return, 1f);
        Assert.Equal(ScreenType.START_SCREEN, GUIController.Instance.CurrentScreenType);
        Assert.False(Network.IsLobbyValid());
        Assert.Equal(0, P2PManager.SteamIDRemoteCount);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ARemotePlayerJoinsReadiesAndItsPacketsMoveItsSeat()
    {
        PlayOnline();
        CSteamID lobby = Network.Lobby, local = SteamUser.GetSteamID();
        SteamStandInUser remote = SteamStandIn.CreateUser("Remote");
        using (SteamStandIn.ActAs(remote))
        {
            // The remote joins and publishes character id 2 before sending Connect, so the host
            // finds its data when it hears from it.
            SteamMatchmaking.JoinLobby(lobby);
            SetMemberData(lobby, "Remote", 2);
        }
        Send(remote, local, new BaseServerMessage(GameNetworkMessage.Connect));
        Run(2f);
        Assert.Contains("[Seat 2 Name] Remote", Screen);
        Assert.Contains("[Seat 2 State] Remote READY", Screen);
        // Seat index 1 wears mask 2, taken from the character id the remote published.
        Assert.Equal(2, GameManager.Instance.GetPlayerMaskID(1));

        // One who joins, publishes and leaves before the host hears of it leaves no trace.
        SteamStandInUser passer = SteamStandIn.CreateUser("Passer");
        using (SteamStandIn.ActAs(passer))
        {
            SteamMatchmaking.JoinLobby(lobby);
            SetMemberData(lobby, "Passer", 3);
            SteamMatchmaking.LeaveLobby(lobby);
        }
        // This step only checks that the vanished member causes no exception.
        Run(0.5f);
        Assert.Empty(Engine.Exceptions);

        RunUntil(() => GameEngine.Instance.CurrentState == GameState.PLAYING, 30f);
        // The remote holds one of the three other seats, so bots fill only two.
        Assert.Equal(2, LobbyMembersManager.BotMembers.Count);
        Environment seat = EnvironmentFactory.GetEnvironment(PlayerID.Two);
        Environment mine = EnvironmentFactory.GetEnvironment(PlayerID.One);
        Assert.False(seat.partyPeople.IsCollisionEnabled);
        Assert.Equal(MultiplayerManager.Instance.CurrentSeed, GameManager.Instance.GetPlayerManager(1).CurrentSeed);

        // This three-argument update carries position x 3.5, speed 6 and bend 0.25. Position is
        // compared to three decimal places.
        Send(remote, local, new PlayerUpdateMesssage(3.5f, 6f, 0.25f));
        Run(0.1f);
        Assert.Equal(3.5f, seat.partyPeople.transform.localPosition.x, 3);
        Assert.Equal(6f, seat.partyPeople.getMoveSpeed());

        // The remote links ten guests (its sticks), the doors come, and it goes through one.
        for (float t = 0; seat.getScore() < 10; t += Frame)
        {
            // This guard stops the loop after 60 simulated seconds.
            Assert.True(t < 60f, "timed out");
            // The local chain is steered against its own lean so it stays up while the remote
            // scores. For example, a bend of 0.2 holds LeftArrow and releases RightArrow.
            bool leansRight = mine.GetCurrentBendFactor() > 0f;
            Input.SetKey(KeyCode.LeftArrow, leansRight);
            Input.SetKey(KeyCode.RightArrow, !leansRight);
            Person guest = seat.partyPeople.getTempPeople().Find(p => !p.isMoving());
            // Each resting guest beside the remote's chain is claimed with a stick message.
            // Direction 1 means the guest is on the left.
            if (guest != null)
                Send(remote, local, new PlayerStickMessage(remote.SteamID.m_SteamID, (byte)(guest.isLeft() ? 1 : 0)));
            Engine.Step(Frame);
        }
        RunUntil(() => seat.GetComponentsInChildren<Doors>().Length > 0, 10f);
        Doors doors = seat.GetComponentsInChildren<Doors>()[0];
        string next = seat.getWorld(doors.worldId).worldName;
        // The door direction byte is 1 when the doors are left of the remote's player, otherwise
        // 0.
        Send(remote, local, new DoorSwitchMessage(remote.SteamID.m_SteamID, (byte)(doors.transform.position.x < seat.getPlayer().transform.position.x ? 1 : 0)));
        Run(0.1f);
        Assert.Equal(next, seat.currentWorld.worldName);
        Assert.Contains("[Player 2] WELCOME TO THE " + next, Screen);

        // PlayerDead carries no payload; the host applies it to the sender's seat.
        Send(remote, local, new BaseServerMessage(GameNetworkMessage.PlayerDead));
        Run(0.1f);
        Assert.True(seat.isEnded());
        Assert.True(LobbyMembersManager.IsLobbyMemberDead(1));
        using (SteamStandIn.ActAs(remote))
            SteamMatchmaking.LeaveLobby(lobby);
        Run(0.5f);
        // A member who leaves after dying is kept in LeftMembers and still maps to seat 1.
        Assert.True(LobbyMembersManager.LeftMembers.ContainsKey(remote.SteamID.m_SteamID));
        Assert.Equal(1, LobbyMembersManager.GetLobbyMember(remote.SteamID.m_SteamID).playerId);

        // Acting as the remote, this drains its P2P queue. At least one PlayerUpdate from the
        // local user proves the host sends its own state to peers.
        bool heardUpdate = false;
        using (SteamStandIn.ActAs(remote))
        {
            uint size;
            while (SteamNetworking.IsP2PPacketAvailable(out size))
            {
                byte[] data = new byte[size];
                CSteamID from;
                SteamNetworking.ReadP2PPacket(data, size, out size, out from);
                heardUpdate |= data[0] == (byte)GameNetworkMessage.PlayerUpdate && from == local;
            }
        }
        Assert.True(heardUpdate);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AClientSkipsALobbyWithABadSeedAndJoinsTheNextWithItsSeed()
    {
        SteamStandInUser bad = SteamStandIn.CreateUser("Bad"), good = SteamStandIn.CreateUser("Host"), other = SteamStandIn.CreateUser("Other");
        // The bad lobby's seed cannot be read as a number. Other joins it first, so it has two
        // members and is a real choice in the search.
        CSteamID badLobby = MakeLobby(bad, "not a seed");
        using (SteamStandIn.ActAs(other))
            SteamMatchmaking.JoinLobby(badLobby);
        CSteamID goodLobby = MakeLobby(good, "4242");

        PlayOnline();
        Assert.Equal(goodLobby, Network.Lobby);
        Assert.False(Network.IamLobbyOwner);
        Assert.Equal(4242, MultiplayerManager.Instance.CurrentSeed);
        // The bad lobby still holds only its owner and Other, which shows the local user skipped
        // it.
        Assert.Equal(1, SteamMatchmaking.GetNumLobbyMembers(badLobby) - 1);

        using (SteamStandIn.ActAs(good))
            SteamMatchmaking.SetLobbyData(goodLobby, LobbyDataKey.PlayNow.ToString(), "True");
        RunUntil(() => GameEngine.Instance.CurrentState == GameState.PLAYING, 10f);
        Assert.Equal(4242, GameManager.Instance.GetPlayerManager(0).CurrentSeed);
        // Seat 1 shows the host's published name.
        Assert.Equal("Host", LobbyMembersManager.GetPlayerName(1));
        Assert.Empty(Engine.Exceptions);
    }
}
