/*
 * Per-player score record; Reset clears points and the death flag but keeps wins.
 */
using UnityEngine;

[System.Serializable]
public class PlayerInfo
{
    public int points;
    public int wins;
    public bool isDead;

    public void Reset()
    {
        points = 0;
        isDead = false;
    }
}
