using UnityEngine;

/// <summary>
/// Who plays: the mode, the players and their masks, their PlayerManagers, and what happens when a
/// player's chain falls.
/// </summary>
public class GameManager : MonoBehaviour
{
    static GameManager instance;

    public Sprite[] avatarSprites;

    protected PlayerManager[] playerManagers = new PlayerManager[4];
    protected int[] playerMaskIds = new int[4];
    protected bool inLobby;

    public static GameManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<GameManager>();
            return instance;
        }
    }

    public GameMode GameMode { get; set; }

    public int PlayerCount { get; set; } = 1;

    /// <summary>
    /// The world every player of a local or online round starts in.
    /// </summary>
    public int StartWorldID { get; set; }

    /// <summary>
    /// The seat that won the last local round, -1 while none has.
    /// </summary>
    public int WinnerPlayerId { get; protected set; } = -1;

    void Awake()
    {
        instance = this;
    }

    public void InitPlayerManager(PlayerManager pm)
    {
        playerManagers[(int)pm.playerID] = pm;
    }

    public PlayerManager GetPlayerManager(int playerId)
    {
        return playerManagers[playerId];
    }

    public int GetPlayerMaskID(int playerId)
    {
        return playerMaskIds[playerId];
    }

    public void SetPlayerMaskID(int playerId, int maskId)
    {
        playerMaskIds[playerId] = maskId;
        if (inLobby && playerId < PlayerCount)
            playerManagers[playerId].lobbyMask.Show(maskId);
    }

    public Sprite GetAvatarSprite(int maskId)
    {
        return avatarSprites[maskId % avatarSprites.Length];
    }

    /// <summary>
    /// Splits the screen for the players of a local (two) or online (four) game and shows each
    /// one's mask while they choose.
    /// </summary>
    public void ShowPlayersInLobby(GameMode mode)
    {
        GameMode = mode;
        PlayerCount = mode == GameMode.Local ? 2 : 4;
        inLobby = true;
        for (int i = 0; i < playerManagers.Length; i++)
        {
            if (i < PlayerCount)
            {
                playerManagers[i].ShowInLobby();
                playerManagers[i].lobbyMask.Show(playerMaskIds[i]);
            }
            else
            {
                playerManagers[i].Hide();
            }
        }
        if (mode == GameMode.Online)
        {
            AvatarsManager.Instance.UpdateLocalPlayer();
            AvatarsManager.Instance.ShowAvatar(0);
            AvatarsManager.Instance.ShowOtherAvatars();
        }
    }

    /// <summary>
    /// A new round: nobody has won yet and the lobby masks are gone.
    /// </summary>
    public void OnGameStart()
    {
        WinnerPlayerId = -1;
        inLobby = false;
        foreach (PlayerManager pm in playerManagers)
            pm.lobbyMask.Hide();
    }

    /// <summary>
    /// Back in the menu the players' views and environments go; the mode of the last game stays,
    /// so the start screen can offer it again.
    /// </summary>
    public void OnMenuShow()
    {
        OnGameStart();
        foreach (PlayerManager pm in playerManagers)
            pm.Hide();
        EnvironmentFactory.DestroyEnvironments();
        AvatarsManager.Instance.HideOtherAvatars();
        playerMaskIds[0] = SaveManager.GetIntValue(IntKeys.SelectedMask);
    }

    public void OnWorldSwitch(int playerId)
    {
        GUIController.Instance.hideSideHints(playerId);
        if (playerId == 0)
            GameEngine.Instance.PlayWorldMusic(EnvironmentFactory.GetEnvironment(PlayerID.One));
    }

    /// <summary>
    /// A single round ends with its player; in a local round the other player wins; online the
    /// multiplayer manager counts who is left.
    /// </summary>
    public void PlayerDied(int playerId, bool isProgressDead)
    {
        playerManagers[playerId].OnDied();
        switch (GameMode)
        {
            case GameMode.Single:
                GameEngine.Instance.EndSingleGame(EnvironmentFactory.GetEnvironment((PlayerID)playerId));
                break;
            case GameMode.Local:
                if (WinnerPlayerId < 0)
                {
                    WinnerPlayerId = 1 - playerId;
                    playerManagers[WinnerPlayerId].OnWin();
                    EnvironmentFactory.GetEnvironment((PlayerID)WinnerPlayerId).StopPlaying();
                    GameEngine.Instance.CurrentState = GameState.END_MULTI;
                    GUIController.Instance.showLocalEnd();
                }
                break;
            case GameMode.Online:
                MultiplayerManager.Instance.OnPlayerDied(playerId);
                break;
        }
    }

    public void SendPlayerStick(int playerId, bool isLeft)
    {
        if (GameMode == GameMode.Online)
            ((INetworkClient)MultiplayerManager.Instance).PlayerStick(playerId, isLeft);
    }

    public void SendDoorSwitch(int playerId, bool isLeft)
    {
        if (GameMode == GameMode.Online)
            ((INetworkClient)MultiplayerManager.Instance).DoorSwitch(playerId, isLeft);
    }
}
