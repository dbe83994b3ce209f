using Steamworks;

/// <summary>
/// Keeps whether the Steam overlay is open, from GameOverlayActivated_t.
/// </summary>
public class SteamUtilities
{
    Callback<GameOverlayActivated_t> overlayActivated;

    public bool IsOverlayActive { get; private set; }

    public SteamUtilities()
    {
        overlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
    }

    void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
    {
        IsOverlayActive = pCallback.m_bActive != 0;
    }
}
