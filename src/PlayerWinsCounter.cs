using UnityEngine;

/// <summary>
/// Online rounds won by a seat while the same players stay in the lobby.
/// </summary>
public class PlayerWinsCounter : MonoBehaviour
{
    public SpriteText winsText;

    protected int wins;

    public int Wins
    {
        get { return wins; }
    }

    public void AddWin()
    {
        wins++;
        winsText.Text = wins.ToString();
    }

    public void ResetWins()
    {
        wins = 0;
        winsText.Text = "0";
    }
}
