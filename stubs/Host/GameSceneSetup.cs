// Stand-in for the engine's scene file "game" and the prefabs it refers to: the objects that the
// game's scripts dereference, built in code as the engine would load them (art is blank, sounds
// are silent clips). Prefabs are assets: instantiated, never run themselves.
using System;
using System.Collections.Generic;
using UnityEngine;
using static SceneParts;

/// <summary>
/// Builds the game's whole scene in code: twelve mask prefabs first, then the GameEngine object
/// holding them with the player, environment, string and arrow prefabs, then the scene managers,
/// the GUI and four players. Prefab objects pass through Asset, while the managers, GUI and players
/// are left as live scene objects. The order of steps in Build matters: BuildGui reads the GUI
/// camera through GameEngine.Instance, so the engine and its guiCamera are set up before it, and
/// BuildPlayer wires each pause button to gui.rotateIndicators, so the players come after the GUI.
/// </summary>
public static class GameSceneSetup
{
    static readonly string[] WorldNames = { "CASTLE", "GARDEN", "HOSPITAL", "SPACE STATION" };
    static readonly string[] MaskNames = { "PARTY MASK", "CAT MASK", "SKULL MASK", "DEVIL MASK", "ROBOT MASK", "KING MASK", "BOUNCER MASK", "DISCO MASK", "UPSIDE MASK", "PIXEL MASK", "GOLD MASK", "SPEED MASK" };
    static readonly int[] MaskPrices = { 0, 10, 25, 50, 80, 120, 160, 200, 250, 300, 400, 500 };
    static readonly Ability[] SpecialAbilities = { Ability.REMOVE_PEOPLE, Ability.DISCO_SHAKING, Ability.ROUND_CAMERA, Ability.PIXELATE, Ability.WEALTHY };

    public static void Build()
    {
        Mask[] masks = new Mask[MaskNames.Length];
        for (int i = 0; i < masks.Length; i++)
            masks[i] = BuildMask(i);

        GameObject engineObject = Go("GameEngine", null);
        GameEngine engine = engineObject.AddComponent<GameEngine>();
        engine.soundEngine = BuildSoundPlayer(engineObject);
        engine.masks = masks;
        engine.playerPrefabs = new[] { BuildPerson("Dancer", masks[0]) };
        engine.environmentPrefab = BuildEnvironment(masks);
        engine.sznurekPrefab = Asset(Add<Sznurek>("Sznurek", null)).gameObject;
        engine.arrowPrefab = BuildArrow();

        GameManager manager = Add<GameManager>("GameManager", null);
        manager.avatarSprites = new Sprite[masks.Length];
        for (int i = 0; i < masks.Length; i++)
            manager.avatarSprites[i] = new Sprite { name = MaskNames[i] };

        GameObject steam = Go("Steam", null);
        steam.AddComponent<SteamManager>();
        steam.AddComponent<SteamPlatform>();
        steam.AddComponent<Platform>();
        Add<InputHandlerManager>("InputHandlerManager", null);
        Add<SteamControllerManager>("SteamControllerManager", null);
        Add<UIManager>("UIManager", null);
        BuildMultiplayer();

        engine.guiCamera = Add<Camera>("GUI Camera", null);
        engine.guiCamera.orthographic = true;
        GUIController gui = BuildGui();

        for (int i = 0; i < 4; i++)
            BuildPlayer((PlayerID)i, gui);
    }

    // ---------------------------------------------------------------- prefabs

    static Mask BuildMask(int id)
    {
        Mask mask = Add<Mask>(MaskNames[id], null);
        mask.maskId = id;
        mask.maskName = MaskNames[id];
        mask.moc = 1 + id % 7;
        mask.startingLevelIndex = id % WorldNames.Length;
        mask.price = MaskPrices[id];
        mask.refPoint = Go("Face Point", mask.transform, new Vector3(0f, -0.2f, 0f)).transform;
        GameObject model = Go("Model", mask.transform);
        Sprite("Face", model.transform);
        EigMeshRendererChanger changer = model.AddComponent<EigMeshRendererChanger>();
        changer.normalMeshRenderersArray = new[] { Add<MeshRenderer>("Normal", model.transform) };
        changer.pixelMeshRenderersArray = new[] { Add<MeshRenderer>("Pixel", model.transform) };
        return Asset(mask);
    }

    static Person BuildPerson(string name, Mask mask)
    {
        Person person = Add<Person>(name, null);
        person.maskId = mask.maskId;
        person.maskName = mask.maskName;
        person.rotatingModel = Go("Model", person.transform).transform;
        GameObject body = Go("Body", person.rotatingModel, new Vector3(0f, 1f, 0f));
        person.boxCollider = body.AddComponent<BoxCollider>();
        person.boxCollider.size = new Vector3(1f, 2f, 1f);
        body.AddComponent<Rigidbody>().isKinematic = true;
        person.sprites = new[] { Sprite("Dancer Sprite", body.transform) };
        Transform hands = Go("Hands", person.rotatingModel, new Vector3(0f, 1f, 0.1f)).transform;
        person.leftHand = Go("Left Hand", hands, new Vector3(-0.5f, 0f, 0f)).transform;
        person.rightHand = Go("Right Hand", hands, new Vector3(0.5f, 0f, 0f)).transform;
        person.animations = new[] { person.rotatingModel.gameObject.AddComponent<Animation>(), Go("Legs", person.rotatingModel).AddComponent<Animation>() };
        foreach (Animation animation in person.animations)
            foreach (string clip in new[] { "Tlow", "Legs", "LegsIdle" })
                animation.AddClip(new AnimationClip { name = clip, length = 1f }, clip);
        person.rotateMask = Go("Mask Holder", person.transform, new Vector3(0f, 2.2f, 0f)).transform;
        GameObject model = (GameObject)UnityEngine.Object.Instantiate(mask.transform.GetChild(1).gameObject);
        model.transform.SetParent(person.rotateMask, false);
        return Asset(person);
    }

    static Environment BuildEnvironment(Mask[] masks)
    {
        Environment env = Add<Environment>("Environment", null);
        env.levelColors = new[] { Color.white, new Color(1f, 0.8f, 0.4f), new Color(0.5f, 1f, 0.6f), new Color(0.6f, 0.8f, 1f), new Color(1f, 0.5f, 0.8f) };
        env.worldsMapping = env.gameObject.AddComponent<WorldsMapping>();
        env.worldsMapping.ids = new[] { 1, 2, 2, 3, 3, 0, 0, 1 };
        env.botScript = env.gameObject.AddComponent<PlayerBot>();

        PeopleGenerator generator = env.gameObject.AddComponent<PeopleGenerator>();
        List<Person> guests = new List<Person>();
        for (int w = 0; w < WorldNames.Length; w++)
        {
            for (int k = 0; k < 2; k++)
            {
                Person guest = BuildPerson("Guest", masks[(w + k) % 6]);
                guest.levelIndex = w;
                guests.Add(guest);
            }
        }
        generator.peoplePrefabs = guests.ToArray();
        generator.specialPrefabs = new Person[SpecialAbilities.Length];
        for (int i = 0; i < SpecialAbilities.Length; i++)
        {
            Person special = BuildPerson("Special Guest", masks[6 + i]);
            special.specialAbility = SpecialAbilities[i];
            special.onlyForLevelIndex = false;
            special.coinsValue = SpecialAbilities[i] == Ability.WEALTHY ? 5 : 1;
            generator.specialPrefabs[i] = special;
        }
        env.peopleGenerator = generator;

        env.partyPeople = Add<PartyPeople>("PartyPeople", env.transform);
        env.partyPeople.leftSpawnPoint = Go("Left Spawn", env.transform, new Vector3(-13f, 0f, 0f)).transform;
        env.partyPeople.rightSpawnPoint = Go("Right Spawn", env.transform, new Vector3(13f, 0f, 0f)).transform;
        env.currentWorld = Add<World>("World", env.transform);
        env.doorsPrefab = BuildDoors().gameObject;
        env.worldPrefabs = new World[WorldNames.Length];
        for (int i = 0; i < WorldNames.Length; i++)
            env.worldPrefabs[i] = BuildWorld(i);
        return Asset(env);
    }

    static World BuildWorld(int id)
    {
        World world = Add<World>(WorldNames[id], null);
        world.worldId = id;
        world.worldName = WorldNames[id];
        world.topPart = Panel(WorldNames[id] + " Top", world.transform);
        world.bottomPart = Panel(WorldNames[id] + " Bottom", world.transform);
        Sprite("Back", world.topPart.transform, new Vector3(0f, 5f, 20f));
        Sprite("Far Back", world.topPart.transform, new Vector3(0f, 8f, 40f));
        Add<WorldMovingObject>("Cloud", world.topPart.transform, new Vector3(0f, 6f, 15f));
        Add<ParticleSystem>("Lights", world.topPart.transform, new Vector3(0f, 4f, 30f)).loop = true;
        world.firstGroundPos = Go("First Ground", world.bottomPart.transform, new Vector3(-25f, -0.5f, 1f)).transform;
        world.initialTopPos = Go("Top Place", world.transform).transform;
        world.initialBottomPos = Go("Bottom Place", world.transform).transform;

        GroundObject ground = Add<GroundObject>("Ground", null);
        ground.end = Go("End", ground.transform, new Vector3(1f, 0f, 0f)).transform;
        ground.currentRenderers = new Renderer[] { ground.gameObject.AddComponent<MeshRenderer>() };
        world.groundPrefab = Asset(ground).gameObject;
        return Asset(world);
    }

    static Doors BuildDoors()
    {
        Doors doors = Add<Doors>("Doors", null);
        doors.innerDoors = Sprite("Inner Doors", doors.transform, new Vector3(0f, 1.5f, 0f)).transform;
        Sprite("Door Frame", doors.transform, new Vector3(0f, 1.5f, 0.1f));
        doors.worlds = new GameObject[WorldNames.Length];
        for (int i = 0; i < WorldNames.Length; i++)
            doors.worlds[i] = Sprite(WorldNames[i] + " Sign", doors.transform, new Vector3(0f, 3.2f, 0f)).gameObject;
        SwitchCollid trigger = Add<SwitchCollid>("Switch", doors.transform, new Vector3(0f, 1.5f, -0.8f));
        trigger.doors = doors;
        BoxCollider box = trigger.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(2f, 3f, 3f);
        return Asset(doors);
    }

    static Arrow BuildArrow()
    {
        Arrow arrow = Add<Arrow>("Arrow", null);
        arrow.sprite = Sprite("Arrow Sprite", arrow.transform);
        arrow.specialColor = Color.yellow;
        arrow.panel = arrow.gameObject.AddComponent<UIPanel>();
        return Asset(arrow);
    }

    static SoundPlayer BuildSoundPlayer(GameObject owner)
    {
        SoundPlayer sound = owner.AddComponent<SoundPlayer>();
        sound.effectsSource = Add<AudioSource>(owner.name + " Effects", owner.transform);
        sound.musicSource = Add<AudioSource>(owner.name + " Music", owner.transform);
        sound.clips = Clips(Enum.GetNames(typeof(ClipType)));
        sound.musics = Clips(Enum.GetNames(typeof(MusicType)));
        return sound;
    }

    // ---------------------------------------------------------------- the GUI

    static GUIController BuildGui()
    {
        GUIController gui = Add<GUIController>("GUI", null);
        Transform g = gui.transform;
        gui.backgroundRenderer = Panel("Menu Background", g);
        gui.backgroundRenderer.gameObject.AddComponent<MeshRenderer>();
        gui.fadePanel = Panel("Fade", g);
        gui.fadePanel.IsShown = true;
        gui.fadeSprite = Sprite("Fade Sprite", gui.fadePanel.transform);
        gui.shakeBack = Go("Disco Lights", g);
        gui.shakeBack.SetActive(false);
        gui.skullSprite = Sprite("Skull", g);
        gui.timeResult = Text("Time", g);
        gui.totalMoney = Text("Coins", g);
        gui.menuAvatar = Avatar(Add<MenuAvatarPanel>("Menu Avatar", g));
        EZScreenPlacement corner = gui.menuAvatar.gameObject.AddComponent<EZScreenPlacement>();
        corner.renderCamera = GameEngine.Instance.guiCamera;
        corner.viewportAnchor = new Vector2(0f, 1f);
        corner.screenPos = new Vector3(200f, -100f, 1f);
        gui.aligned = new[] { corner };
        gui.menuAvatar.notYetText = Go("Rank After 5 Online Games", gui.menuAvatar.transform);

        gui.screens = new GameScreen[Enum.GetNames(typeof(ScreenType)).Length];
        gui.startPanel = BuildStartScreen(gui);
        gui.optionsScreen = BuildOptionsScreen(g);
        gui.shopScreen = Screen<ShopScreen>("Masks Screen", g);
        gui.shopScreen.maskParent = Go("Shown Mask", gui.shopScreen.transform).transform;
        gui.shopScreen.nameText = Text("Mask Name", gui.shopScreen.transform);
        gui.shopScreen.mocText = Text("Mask Power", gui.shopScreen.transform);
        gui.shopScreen.stateText = Text("Mask State", gui.shopScreen.transform);
        Column(Button("SELECT", gui.shopScreen.transform, gui.shopScreen, "OnSelect", gui.shopScreen.buttons), Button("BACK", gui.shopScreen.transform, gui.shopScreen, "OnBack", gui.shopScreen.buttons));
        gui.newMaskScreen = Screen<NewMaskScreen>("New Mask Screen", g);
        gui.newMaskScreen.maskParent = Go("New Mask", gui.newMaskScreen.transform).transform;
        gui.newMaskScreen.nameText = Text("New Mask Name", gui.newMaskScreen.transform);
        gui.endScreen = BuildEndScreen(gui);
        gui.localEndScreen = Screen<LocalEndScreen>("Local End Screen", g);
        gui.localEndScreen.winnerText = Text("Winner", gui.localEndScreen.transform);
        Button("MENU", gui.localEndScreen.transform, gui.localEndScreen, "OnBack", gui.localEndScreen.buttons);
        gui.LocalSelectScreen = new LocalSelectScreen[2];
        for (int i = 0; i < 2; i++)
        {
            LocalSelectScreen select = Screen<LocalSelectScreen>("Player " + (i + 1) + " Select", g);
            select.playerId = (PlayerID)i;
            select.maskText = Text("Player " + (i + 1) + " Mask", select.transform);
            select.readyText = Text("Player " + (i + 1) + " Ready", select.transform);
            gui.LocalSelectScreen[i] = select;
        }
        gui.pauseScreen = Screen<GameScreen>("Pause Screen", g);
        HelpScreen help = Screen<HelpScreen>("Help Screen", g);
        help.buttonsTransform = Go("Help Buttons", help.transform).transform;
        Button("BACK", help.buttonsTransform, help, "OnBack", help.buttons);
        BuildOnlineScreens(gui);

        gui.hintPanel = new HintScreen[4];
        gui.rotateIndicators = new RotateIndicator[4];
        for (int i = 0; i < 4; i++)
        {
            string p = " P" + (i + 1);
            HintScreen hint = Screen<HintScreen>("Controls Hint" + p, g);
            hint.keyboardHint = Go("Keyboard Hint" + p, hint.transform);
            hint.padHint = Go("Pad Hint" + p, hint.transform);
            gui.hintPanel[i] = hint;

            RotateIndicator indicator = Screen<RotateIndicator>("Indicator" + p, g);
            indicator.needle = Go("Needle" + p, indicator.transform).transform;
            indicator.ScoreLabel = Text("Score" + p, indicator.transform);
            indicator.barPanel = Panel("Controls" + p, indicator.transform);
            indicator.leftHintPanel = Panel("Left Doors" + p, indicator.transform);
            indicator.leftHintText = Text("Left Doors World" + p, indicator.leftHintPanel.transform);
            indicator.rightHintPanel = Panel("Right Doors" + p, indicator.transform);
            indicator.rightHintText = Text("Right Doors World" + p, indicator.rightHintPanel.transform);
            indicator.specialPanel = Panel("Special Guest" + p, indicator.transform);
            indicator.specialText = Text("Special Guest Mask" + p, indicator.specialPanel.transform);
            indicator.specialParent = Go("Special Guest Model" + p, indicator.specialPanel.transform).transform;
            gui.rotateIndicators[i] = indicator;
        }

        gui.screens[(int)ScreenType.START_SCREEN] = gui.startPanel;
        gui.screens[(int)ScreenType.END_SCREEN] = gui.endScreen;
        gui.screens[(int)ScreenType.HELP_SCREEN] = help;
        gui.screens[(int)ScreenType.LOCAL_END_SCREEN] = gui.localEndScreen;
        gui.screens[(int)ScreenType.ONLINE_END_SCREEN] = gui.onlineEndScreen;
        gui.screens[(int)ScreenType.MULTI_CHARACTER_SCREEN] = gui.onlineSelectScreen;
        gui.screens[(int)ScreenType.LOCAL_CHARACTER_SCREEN] = gui.LocalSelectScreen[0];
        return gui;
    }

    static T Avatar<T>(T avatar) where T : AvatarPanel
    {
        string name = avatar.name;
        avatar.avatarPanel = avatar.gameObject.AddComponent<UIPanel>();
        avatar.avatarName = Add<TextMesh>(name + " Name", avatar.transform);
        avatar.avatarRank = Text(name + " Rank", avatar.transform);
        avatar.avatarSkill = Text(name + " Skill", avatar.transform);
        avatar.avatarLevel = Text(name + " Level", avatar.transform);
        avatar.avatarImage = Add<MeshRenderer>(name + " Picture", avatar.transform);
        return avatar;
    }

    /// <summary>
    /// The order of the start screen's buttons is the one StartScreen documents.
    /// </summary>
    static StartScreen BuildStartScreen(GUIController gui)
    {
        StartScreen start = Screen<StartScreen>("Start Screen", gui.transform);
        start.buttonsParent = Go("Buttons", start.transform).transform;
        start.mainButtons = Panel("Main Buttons", start.buttonsParent);
        start.multiButtons = Panel("Multiplayer Buttons", start.buttonsParent);
        AnimatedLogo logo = Add<AnimatedLogo>("Logo", start.transform);
        logo.sprites = new PackedSprite[5];
        for (int i = 0; i < 5; i++)
            logo.sprites[i] = Sprite("Logo Letter " + (i + 1), logo.transform, new Vector3(i - 2f, 0f, 0f));
        logo.colors = new[] { Color.red, Color.yellow, Color.green, Color.cyan, Color.magenta };
        Add<RotateTimeObject>("Swinging Lamp", start.transform);
        start.exitScreen = Add<ExitScreen>("Exit Dialog", start.transform);
        start.exitScreen.mainScreen = start;
        start.exitScreen.parentObj = Go("Exit Dialog Window", start.exitScreen.transform);

        List<FocusedButton> b = start.buttons;
        Transform main = start.mainButtons.transform, multi = start.multiButtons.transform, exit = start.exitScreen.parentObj.transform;
        Button("PLAY", main, gui, "StartSingleGameAfterFade", b);
        Button("MULTIPLAYER", main, start, "ShowMultiButtons", b);
        Button("MASKS", main, start, "OnShop", b);
        Button("EXIT", main, start, "OnExit", b);
        Button("HELP", main, start, "OnHelp", b);
        Button("OPTIONS", main, start, "OnOptions", b);
        Button("BACK", multi, start, "HideMultiButtons", b);
        Button("LOCAL", multi, start, "OnLocal", b);
        Button("ONLINE", multi, start, "OnOnline", b);
        Button("QUIT? NO", exit, start.exitScreen, "OnNo", b);
        Button("QUIT? YES", exit, start.exitScreen, "OnYes", b);
        Column(b[0], b[1], b[2], b[5], b[4], b[3]);
        Column(b[7], b[8], b[6]);
        Row(b[9], b[10]);
        start.exitScreen.buttons = new[] { b[9], b[10] };
        return start;
    }

    static OptionsScreen BuildOptionsScreen(Transform g)
    {
        OptionsScreen options = Screen<OptionsScreen>("Options Screen", g);
        Transform t = options.transform;
        options.musicText = Text("Music", t);
        options.soundsText = Text("Sounds", t);
        options.resolutionText = Text("Resolution", t);
        options.fullscreenText = Text("Fullscreen", t);
        ApplyScreen apply = Add<ApplyScreen>("Apply Dialog", t);
        apply.optionsScreen = options;
        apply.parentObj = Go("Apply Dialog Window", apply.transform);
        apply.resetInText = Text("Reverting In", apply.parentObj.transform);
        options.applyScreen = apply;

        List<FocusedButton> b = options.buttons;
        foreach (string label in new[] { "Music", "Sounds", "Resolution", "Fullscreen", "Apply", "Back" })
            Button(label.ToUpper(), t, options, "On" + label, b);
        Button("KEEP? NO", apply.parentObj.transform, options, "OnApplyNo", b);
        Button("KEEP? YES", apply.parentObj.transform, options, "OnApplyYes", b);
        Column(b[0], b[1], b[2], b[3], b[4], b[5]);
        Row(b[6], b[7]);
        apply.buttons = new[] { b[6], b[7] };
        return options;
    }

    static EndScreen BuildEndScreen(GUIController gui)
    {
        EndScreen end = Screen<EndScreen>("End Screen", gui.transform);
        Transform t = end.transform;
        end.result = Text("Result", t);
        end.best = Text("Best", t);
        end.masksParent = Go("Masks Of The Round", t).transform;
        end.masksTitle = Panel("Masks Title", t);
        end.newMaskUnlocked = Panel("New Mask Unlocked", t);
        end.destMasksPos = Go("Masks Place", t).transform;
        end.unlockedTr = Go("Unlocked Place", t).transform;
        end.wykrzyknikPanels = new[] { Panel("NEW MASK!", t), Panel("NEW MASK! (menu)", gui.transform) };
        end.buttonsTransform = Go("End Buttons", t).transform;
        end.levelProgressBar = Add<LevelProgressBar>("Experience", t);
        end.levelProgressBar.bar = Go("Experience Bar", end.levelProgressBar.transform).transform;
        end.levelProgressBar.levelText = Text("Level", end.levelProgressBar.transform);
        Row(Button("RESTART", end.buttonsTransform, end, "OnRestart", end.buttons), Button("MENU", end.buttonsTransform, end, "OnBack", end.buttons));
        return end;
    }

    // ---------------------------------------------------------------- the players

    static void BuildPlayer(PlayerID id, GUIController gui)
    {
        string p = "Player " + ((int)id + 1);
        PlayerManager player = Add<PlayerManager>(p, null, new Vector3(0f, 1000f * (int)id, 0f));
        player.playerID = id;
        player.soundPlayer = BuildSoundPlayer(player.gameObject);

        player.followCamera = Add<FollowCamera>(p + " Camera Rig", player.transform, new Vector3(0f, 2f, -10f));
        PlayerCamera view = Add<PlayerCamera>(p + " Camera", player.followCamera.transform);
        view.thisCamera = player.followCamera.thisCamera = view.gameObject.AddComponent<Camera>();
        view.guiCamera = Add<Camera>(p + " GUI Camera", view.transform);
        view.guiCamera.orthographic = true;
        view.cameraEffect = view.gameObject.AddComponent<CameraFilterPack_Color_Invert>();
        view.borderObjs = new GameObject[4];
        foreach (Direction d in new[] { Direction.LEFT, Direction.DOWN, Direction.RIGHT, Direction.UP })
            view.borderObjs[(int)d] = Go(p + " Border " + d, view.transform);
        view.gameOverPanel = Add<GameOverPanel>(p + " GAME OVER", view.transform);
        view.gameOverPanel.panel = view.gameOverPanel.gameObject.AddComponent<UIPanel>();
        player.playerCamera = view;

        // What the view's side rays hit (layer 8), in the dancers' plane and moving with the rig.
        GameObject sides = Go(p + " Sides", player.followCamera.transform, new Vector3(0f, 0f, 10f));
        sides.layer = 8;
        sides.AddComponent<BoxCollider>().size = new Vector3(1000f, 1000f, 0.1f);

        player.messagePanel = Panel(p + " Message", player.transform);
        player.messageLabel = Text(p, player.messagePanel.transform);
        player.spritesToColor = new[] { Sprite(p + " Frame", player.transform) };
        player.graySpritesToColor = new[] { Sprite(p + " Shade", player.transform) };
        player.textsToColor = new[] { player.messageLabel };
        player.winsCounter = Add<PlayerWinsCounter>(p + " Wins", player.transform);
        player.winsCounter.winsText = Text(p + " Wins Count", player.winsCounter.transform);
        player.lobbyMask = Add<LobbyMask>(p + " Lobby Mask", player.transform);
        player.lobbyMask.maskParent = player.lobbyMask.transform;
        player.NameText = Add<TextMesh>(p + " Name", player.transform);
        player.pauseButton = Button("PAUSE", player.transform, gui.rotateIndicators[(int)id], "HandleBackPress", null).gameObject;
    }

    // ---------------------------------------------------------------- online play

    static void BuildMultiplayer()
    {
        Add<MultiplayerManager>("MultiplayerManager", null);
    }

    static void BuildOnlineScreens(GUIController gui)
    {
        Transform g = gui.transform;
        OnlineSelectScreen select = Screen<OnlineSelectScreen>("Online Screen", g);
        select.statusText = Text("Online Status", select.transform);
        select.maskText = Text("Online Mask", select.transform);
        select.seatTexts = new SpriteText[4];
        for (int i = 0; i < 4; i++)
            select.seatTexts[i] = Text("Seat " + (i + 1) + " State", select.transform);
        Column(Button("PLAY", select.transform, select, "OnPlay", select.buttons), Button("BACK", select.transform, select, "OnBack", select.buttons));
        gui.onlineSelectScreen = select;

        gui.onlineEndScreen = Screen<OnlineEndScreen>("Online End Screen", g);
        gui.onlineEndScreen.winnerText = Text("Online Winner", gui.onlineEndScreen.transform);
        Button("MENU", gui.onlineEndScreen.transform, gui.onlineEndScreen, "OnBack", gui.onlineEndScreen.buttons);

        AvatarsManager avatars = Add<AvatarsManager>("Avatars", g);
        avatars.borderColor = new[] { Color.yellow, Color.red, Color.green };
        avatars.randomSprite = new Sprite { name = "Random" };
        avatars.avatarPanel = new AvatarPanel[4];
        for (int i = 0; i < 4; i++)
        {
            OnlineAvatarPanel seat = Avatar(Add<OnlineAvatarPanel>("Seat " + (i + 1), avatars.transform));
            seat.playerId = (PlayerID)i;
            seat.isRightSide = i % 2 == 1;
            seat.notYetText = Go("Seat " + (i + 1) + " Rank Not Yet", seat.transform);
            seat.avatarObj = Go("Seat " + (i + 1) + " Steam Picture", seat.transform);
            seat.localSpriteObj = Add<SpriteRenderer>("Seat " + (i + 1) + " Mask Picture", seat.transform);
            avatars.avatarPanel[i] = seat;
        }

        PresentationManager presentation = Add<PresentationManager>("Presentation", g);
        presentation.presentationPanel = new PresentationPanel[3];
        for (int i = 0; i < 3; i++)
        {
            PresentationPanel panel = Add<PresentationPanel>("Seat " + (i + 2) + " Presentation", presentation.transform);
            panel.waitingText = Text("Seat " + (i + 2) + " Waiting", panel.transform);
            presentation.presentationPanel[i] = panel;
        }
    }
}
