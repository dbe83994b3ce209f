/// <summary>
/// Message kinds sent between online peers, from connect to ping.
/// </summary>
public enum GameNetworkMessage
{
    Connect,
    StartGame,
    PlayerUpdate,
    BotUpdate,
    PlayerDead,
    PlayerForceDead,
    PlayerStick,
    DoorSwitch,
    EndGame,
    Ping
}
