using UnityEngine;

/// <summary>
/// The "game over" sign over a player's view once their chain has fallen.
/// </summary>
public class GameOverPanel : MonoBehaviour
{
    public UIPanel panel;

    public void Show()
    {
        panel.BringIn();
    }

    public void Hide()
    {
        panel.Dismiss();
    }
}
