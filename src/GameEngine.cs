using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SharpNeat.Utility;

/// <summary>
/// Runs the game: starts it once the platform is up, starts and ends rounds, and answers the
/// environments' events (guests spawned and linked, doors opened).
/// </summary>
public class GameEngine : MonoBehaviour
{
    static GameEngine instance;

    /// <summary>
    /// Layer of the chairs a linked dancer must not bump into.
    /// </summary>
    public static int krzesloLayer = LayerMask.NameToLayer("Krzeslo");

    public Environment environmentPrefab;
    public GameObject sznurekPrefab;
    public Arrow arrowPrefab;
    public Camera guiCamera;
    public SoundPlayer soundEngine;
    public Mask[] masks;
    public Person[] playerPrefabs;
    public float overlayDepth = 1f;
    public float pixelateTime = 5f;
    public float shakingTime = 5f;

    protected bool inputEnabled;
    protected float[] pixelatedUntil = new float[4];
    protected int[] roundCoins = new int[4];

    public static GameEngine Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<GameEngine>();
            return instance;
        }
    }

    public GameState CurrentState { get; set; }

    public bool IsInputEnabled
    {
        get { return inputEnabled; }
    }

    void Awake()
    {
        instance = this;
    }

    public void EnableInput()
    {
        inputEnabled = true;
    }

    public void DisableInput()
    {
        inputEnabled = false;
    }

    public void PlayClickSound()
    {
        soundEngine.playClip(ClipType.CLICK);
    }

    /// <summary>
    /// Called by the platform once it is up: sets up the GUI and the game's parts, then shows the
    /// start screen. Masks that cost nothing are unlocked from the start.
    /// </summary>
    public void Initialize()
    {
        FindObjectOfType<GUIController>().Initialize();
        EnvironmentFactory.Initialize();
        LobbyMembersManager.Initialize();
        P2PManager.Initialize();
        PresentationManager.Instance.Initialize();
        MultiplayerManager.Instance.Initialize();
        SteamControllerManager.Instance.InitializeController();

        foreach (Mask mask in masks)
        {
            if (mask.price == 0)
                SaveManager.UnlockMask(mask.maskId);
        }
        GUIController.Instance.initShop(new List<Mask>(masks), this);
        GUIController.Instance.updateTotalMoney((int)SaveManager.GetULongValue(ULongKeys.TotalCollectedMasks));

        GUIController.Instance.ShowMenuNow();
        GUIController.Instance.FadeIn();
        EnableInput();
    }

    /// <summary>
    /// Every player gets an environment, a view and the same seed (online the lobby's), then the
    /// round starts in the start world.
    /// </summary>
    public void StartNewGame(GameMode mode, int playerCount)
    {
        GameManager gm = GameManager.Instance;
        gm.GameMode = mode;
        gm.PlayerCount = playerCount;
        gm.OnGameStart();
        if (mode == GameMode.Single)
            gm.SetPlayerMaskID(0, SaveManager.GetIntValue(IntKeys.SelectedMask));

        int seed = mode == GameMode.Online ? MultiplayerManager.Instance.CurrentSeed : Random.Range(0, int.MaxValue);
        gm.StartWorldID = (int)(new FastRandom(seed).NextDouble() * environmentPrefab.worldPrefabs.Length);

        for (int i = 0; i < 4; i++)
        {
            PlayerManager pm = gm.GetPlayerManager(i);
            if (i >= playerCount)
            {
                pm.Hide();
                continue;
            }
            Environment env = EnvironmentFactory.CreateCurrentEnvironment((PlayerID)i);
            env.SetPlayerManager(pm);
            pm.Show(seed);
            if (mode == GameMode.Online)
                MultiplayerManager.Instance.SetupEnvironment(env, i);
            roundCoins[i] = 0;
            pixelatedUntil[i] = 0f;
        }

        GUIController.Instance.init();
        for (int i = 0; i < playerCount; i++)
        {
            Environment env = EnvironmentFactory.GetEnvironment((PlayerID)i);
            GUIController.Instance.showHint(true, i);
            env.ShowLevelColor();
            env.StartPlaying();
        }

        CurrentState = GameState.PLAYING;
        PlayWorldMusic(EnvironmentFactory.GetEnvironment(PlayerID.One));
        EnableInput();
    }

    public void RestartGame()
    {
        GUIController.Instance.StartSingleGameAfterFade();
    }

    public void PlayWorldMusic(Environment env)
    {
        soundEngine.playMusic((MusicType)(env.currentWorld.worldId % 10 + 1));
    }

    /// <summary>
    /// The end of a single round: best score, totals and dance time are saved, masks whose price
    /// the collected total now reaches unlock, the platform hears the score and stats, and the end
    /// screen shows the round.
    /// </summary>
    public void EndSingleGame(Environment env)
    {
        CurrentState = GameState.END_SINGLE;
        int score = env.getScore();
        int best = Mathf.Max(score, SaveManager.GetIntValue(IntKeys.BestScore));
        SaveManager.SetIntValue(IntKeys.BestScore, best);

        ulong plays = AddTotal(ULongKeys.TotalPlays, 1);
        ulong deaths = AddTotal(ULongKeys.TotalDeaths, 1);
        ulong coins = AddTotal(ULongKeys.TotalCollectedMasks, (ulong)roundCoins[0]);
        float danceTime = SaveManager.GetFloatValue(FloatKeys.TotalDanceTime) + env.getCurrentTime();
        SaveManager.SetFloatValue(FloatKeys.TotalDanceTime, danceTime);

        List<Mask> unlocked = new List<Mask>();
        foreach (Mask mask in masks)
        {
            if (coins >= (ulong)mask.price && SaveManager.UnlockMask(mask.maskId))
                unlocked.Add(mask);
        }

        IPlatform platform = Platform.Current;
        platform.ReportScore(LeaderboardID.BestScore, score, null);
        platform.SetStatsInt(StatisticID.TotalPlays, (int)plays, false);
        platform.SetStatsInt(StatisticID.TotalDeaths, (int)deaths, false);
        platform.SetStatsInt(StatisticID.TotalCollected, (int)coins, false);
        platform.StoreStats();
        ProgressAchievements(danceTime);

        List<Mask> collected = new List<Mask>();
        foreach (int id in env.getMasksIds())
            collected.Add(Instantiate(getCurrentMaskPrefab(id)));

        GUIController.Instance.updateTotalMoney((int)coins);
        GUIController.Instance.showEnd(score, best, unlocked.Count > 0, collected, env.getExperience());
        if (unlocked.Count > 0)
            GUIController.Instance.newMaskScreen.ShowNewMask(unlocked[0]);
        SaveManager.Save();
    }

    protected ulong AddTotal(ULongKeys key, ulong amount)
    {
        ulong total = SaveManager.GetULongValue(key) + amount;
        SaveManager.SetULongValue(key, total);
        return total;
    }

    /// <summary>
    /// Dance time counts in minutes toward 1, 5 and 24 hours; masks toward each MASK_n count.
    /// </summary>
    protected void ProgressAchievements(float danceTime)
    {
        uint minutes = (uint)(danceTime / 60f);
        Platform.Current.ProgressAchievement(AchievementID.DANCE_1, System.Math.Min(minutes, 60u), 60u);
        Platform.Current.ProgressAchievement(AchievementID.DANCE_5, System.Math.Min(minutes, 300u), 300u);
        Platform.Current.ProgressAchievement(AchievementID.DANCE_24, System.Math.Min(minutes, 1440u), 1440u);

        uint unlockedMasks = (uint)SaveManager.GetUnlockedMasks().Count;
        for (AchievementID id = AchievementID.MASK_2; id <= AchievementID.MASK_12; id++)
        {
            uint needed = uint.Parse(id.ToString().Substring(5));
            Platform.Current.ProgressAchievement(id, System.Math.Min(unlockedMasks, needed), needed);
        }
    }

    /// <summary>
    /// The point in front of the scene where overlays over a world point (the guests' arrows) go.
    /// </summary>
    public Vector3 convertFromWorld(Vector3 pos)
    {
        return pos + Vector3.back * overlayDepth;
    }

    public Mask getCurrentMaskPrefab(int maskId)
    {
        foreach (Mask mask in masks)
        {
            if (mask.maskId == maskId)
                return mask;
        }
        return masks[0];
    }

    /// <summary>
    /// The masks a player may pick: the unlocked ones and the one they wear.
    /// </summary>
    public List<Mask> GetChoosableMasks(int wornMaskId)
    {
        return new List<Mask>(System.Array.FindAll(masks, m => m.maskId == wornMaskId || SaveManager.IsMaskUnlocked(m.maskId)));
    }

    public int getMaskMoc(int maskId)
    {
        return Mathf.Clamp(getCurrentMaskPrefab(maskId).moc, 1, 7);
    }

    public Person getPlayerPrefab(int playerId)
    {
        return playerPrefabs[playerId % playerPrefabs.Length];
    }

    public bool IsPixelated(PlayerID playerId)
    {
        return Time.time < pixelatedUntil[(int)playerId];
    }

    /// <summary>
    /// A guest linked: the score shows, its coins count, and a special guest's ability acts where
    /// the game has a part for it (an ability without one is only announced).
    /// </summary>
    public void handleNumberChanged(int number, int maxNumber, Person p, int playerId)
    {
        GUIController.Instance.UpdateScore(number, playerId);
        PlayerManager pm = GameManager.Instance.GetPlayerManager(playerId);
        pm.PlayClip(ClipType.HAND);
        roundCoins[playerId] += p.coinsValue;

        if (p.specialAbility == Ability.NORMAL)
            return;

        pm.PlayClip(ClipType.SPECIAL);
        pm.ShowMessage(p.maskName);
        switch (p.specialAbility)
        {
            case Ability.REMOVE_PEOPLE:
                EnvironmentFactory.GetEnvironment((PlayerID)playerId).removePeople();
                break;
            case Ability.DISCO_SHAKING:
                GUIController.Instance.setShaking(true);
                StopCoroutine("scheduledStopShaking");
                StartCoroutine("scheduledStopShaking");
                break;
            case Ability.ROUND_CAMERA:
                pm.followCamera.TurnOver();
                break;
            case Ability.PIXELATE:
                pixelatedUntil[playerId] = Time.time + pixelateTime;
                break;
        }
    }

    protected IEnumerator scheduledStopShaking()
    {
        yield return new WaitForSeconds(shakingTime);
        GUIController.Instance.setShaking(false);
    }

    /// <summary>
    /// A guest comes in with its strings and an arrow over it; a special one is announced with
    /// its mask.
    /// </summary>
    public void handleSpawned(bool left, Person p)
    {
        p.placeSznurki();
        p.showArrow(Instantiate(arrowPrefab));
        if (p.specialAbility != Ability.NORMAL)
            GUIController.Instance.showSpecialMask(p.maskName, p.getMaskObject().gameObject, (int)p.Environment.PlayerId);
    }

    public void onOpenDoors(Doors doors, int playerId)
    {
        Environment env = EnvironmentFactory.GetEnvironment((PlayerID)playerId);
        GUIController.Instance.showNewWorldHint(doors.isLeft(), env.getWorld(doors.worldId).worldName, playerId);
        GameManager.Instance.GetPlayerManager(playerId).PlayClip(ClipType.DOORS);
    }
}
