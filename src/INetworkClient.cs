/*
 * Callbacks for reporting player death, stick and door-switch events by player.
 */
using UnityEngine;

public interface INetworkClient
{
    void PlayerDied(bool isProgressDead);
    void PlayerStick(int playerId, bool isLeft);
    void DoorSwitch(int playerId, bool isLeft);
}
