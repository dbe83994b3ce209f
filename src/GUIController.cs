/*
 * Switches between menu and game screens, sends keyboard, gamepad and mouse input to the screen on
 * display, and runs the screen fades. Initialize must run first. It registers with UIManager,
 * binds the fade callbacks, sets the static Instance and initializes the sub-panels. The
 * currentScreen enum value is the index into the screens array, and showState and showStateNow
 * hide the old entry before showing the new one. The LocalSelectScreen array is handled on its
 * own. Menu transitions chain through fadePanel: FadeOutFast covers the view, its completion
 * callback swaps the screens, and FadeInFast uncovers it again.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using TeamUtility.IO;

public class GUIController : MonoBehaviour, IGUIController {
	/// <summary>
	/// Assigned in Initialize; HelpScreen reaches the controller through it.
	/// </summary>
	public static GUIController Instance ;

	/// <summary>
	/// Cast to int and used as an index into screens, so each ScreenType value that becomes current
	/// needs a slot in that array; a null slot is allowed wherever the lookup checks for null.
	/// </summary>
	protected ScreenType currentScreen = ScreenType.NONE; 

	/// <summary>
	/// Most lookups skip a null slot, but ShowMenuNow calls the START_SCREEN slot without a check,
	/// so that slot must be filled.
	/// </summary>
	public GameScreen[] screens;
    public OnlineSelectScreen onlineSelectScreen;
    /// <summary>
    /// Indexed by player number 0 and 1 in HandleInput, CheckLocalGameStart and
    /// OnLocalSelectScreenShow, so it needs at least two entries.
    /// </summary>
    public LocalSelectScreen[] LocalSelectScreen;
    public StartScreen startPanel;
    public OptionsScreen optionsScreen;
    public EndScreen endScreen;
    public LocalEndScreen localEndScreen;
    public OnlineEndScreen onlineEndScreen;

    public ShopScreen shopScreen;
    public NewMaskScreen newMaskScreen;
	
	public GameScreen pauseScreen;

	/// <summary>
	/// Indexed by player id in showHint.
	/// </summary>
	public HintScreen[] hintPanel;
    public MenuAvatarPanel menuAvatar;

    public SpriteText timeResult;
    public SpriteText totalMoney;

    /// <summary>
    /// Indexed by player or controller id; entries 0 and 1 are hidden unconditionally in several
    /// places, so at least two are required.
    /// </summary>
    public RotateIndicator[] rotateIndicators;

    public PackedSprite skullSprite;

	/// <summary>
	/// While shaking is on, handleShaking flips this object on and off; at 60 fps the elapsed time
	/// first exceeds the 0.1 s timeout on the 7th frame, so it toggles about every 0.117 s.
	/// </summary>
	public GameObject shakeBack;
	protected bool shaking = false;
	protected float shakeTimeout = 0.1f;
	protected float lastShakeTime;

	protected int currentArrow;

    public EZScreenPlacement[] aligned;

	protected bool backToMainFromInApps = false;

    public UIPanel backgroundRenderer;
    /// <summary>
    /// BringIn covers the view with fadeSprite (the Fade* methods call this fading out), and
    /// Dismiss removes the cover (fading in).
    /// </summary>
    public UIPanel fadePanel;
    public PackedSprite fadeSprite;

    #region IGUIController implementation

	/// <summary>
	/// These fields are assigned rather than added to in Initialize, so each holds exactly one
	/// method and can be passed as a one-shot transition delegate.
	/// </summary>
	protected event UIPanelBase.TransitionCompleteDelegate onFadeInFinished;
	protected event UIPanelBase.TransitionCompleteDelegate onFadeOutFinished;

    protected event UIPanelBase.TransitionCompleteDelegate onOnlineScreenShow;
    protected event UIPanelBase.TransitionCompleteDelegate onLocalScreenShow;

	protected event UIPanelBase.TransitionCompleteDelegate onMenuShow;
	protected event UIPanelBase.TransitionCompleteDelegate onStartGame;

    public ScreenType CurrentScreenType
    {
        get
        {
            return currentScreen;
        }
    }

	/// <summary>
	/// Must run before the first Update, because AnimateBackground uses backRenderer, which is only
	/// captured at the end of this method.
	/// </summary>
	public void Initialize()
	{
		UIManager.instance.guiInterface = this;
		onFadeInFinished = OnFadeInFinished;
		onFadeOutFinished = OnFadeOutFinished;
        onOnlineScreenShow = OnOnlineSelectScreenShow;
        onLocalScreenShow = OnLocalSelectScreenShow;
		onMenuShow = OnMenuShow;
		onStartGame = OnStartSingleGame;
        Instance = this;

        menuAvatar.Initialize();
        startPanel.Initialize();
        onlineSelectScreen.Initialize();
        foreach (var item in LocalSelectScreen)
        {
            item.Initialize();
        }

        backgroundRenderer.BringIn();
        backRenderer = backgroundRenderer.GetComponent<Renderer>();
	}
	/// <summary>
	/// With setNow the sprite becomes fully transparent at once, with no transition and no
	/// callback; otherwise the given delegate, or the logging default, is attached and the panel's
	/// Dismiss transition plays.
	/// </summary>
	public void FadeIn(UIPanelBase.TransitionCompleteDelegate tempDelegate = null, bool setNow = false)
	{
        if (setNow)
        {
            fadeSprite.SetColor(new Color(0, 0, 0, 0));
        }
        else
        {
            if (tempDelegate == null)
                fadePanel.AddTempTransitionDelegate(onFadeInFinished);
            else
                fadePanel.AddTempTransitionDelegate(tempDelegate);
            fadePanel.Dismiss();
        }
	}

	/// <summary>
	/// Forces the sprite fully opaque first so the instant DismissBack always starts from black.
	/// Nothing is attached when no delegate is given.
	/// </summary>
	public void FadeInFast(UIPanelBase.TransitionCompleteDelegate tempDelegate = null)
	{
		if (tempDelegate != null)
			fadePanel.AddTempTransitionDelegate(tempDelegate);
		fadeSprite.SetColor(new Color(0, 0, 0, 1));
		fadePanel.DismissBack();
	}

    /// <summary>
    /// Resets the sprite to transparent before BringIn so the transition always starts from a clear
    /// view; setNow instead jumps straight to opaque.
    /// </summary>
    public void FadeOut(UIPanelBase.TransitionCompleteDelegate tempDelegate = null, bool setNow = false)
	{
        if (setNow)
        {
            fadeSprite.SetColor(new Color(0, 0, 0, 1));
        }
        else
        {
            if (tempDelegate == null)
                fadePanel.AddTempTransitionDelegate(onFadeOutFinished);
            else
                fadePanel.AddTempTransitionDelegate(tempDelegate);
            fadeSprite.SetColor(new Color(0, 0, 0, 0));
            fadePanel.BringIn();
        }
	}

	/// <summary>
	/// The delegate passed here is how the main-menu transitions continue once the screen is black.
	/// </summary>
	public void FadeOutFast(UIPanelBase.TransitionCompleteDelegate tempDelegate = null)
	{
		if (tempDelegate != null)
			fadePanel.AddTempTransitionDelegate(tempDelegate);
		fadeSprite.SetColor(new Color(0, 0, 0, 0));
		fadePanel.BringInBack();
	}

	public void OnFadeInFinished(UIPanelBase panel, EZTransition transition)
	{
		if (Debugger.GUI) Debug.Log("FadeIn Finished!");
	}
	public void OnFadeOutFinished(UIPanelBase panel, EZTransition transition)
	{
		if (Debugger.GUI) Debug.Log("FadeOut Finished!");
	}

	/// <summary>
	/// Called every frame from Update. lastShakeTime restarts the timeout at each toggle.
	/// </summary>
	protected void handleShaking()
	{
		if (shaking && Time.time - lastShakeTime > shakeTimeout)
		{
			lastShakeTime = Time.time;
			if (shakeBack.activeInHierarchy)
			{
				shakeBack.SetActive(false);
			}
			else
			{
				shakeBack.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Turning shaking off also hides shakeBack, so it cannot stay stuck in its visible phase.
	/// </summary>
	public void setShaking(bool flag)
	{
		shaking = flag;
		if (!flag && shakeBack.activeInHierarchy)
			shakeBack.SetActive(false);
	}

	public void showPauseScreen()
	{
		pauseScreen.show();
	}

	public void hidePauseScreen()
	{
		pauseScreen.hide();
	}

	public void positionElements()
	{
        for (var i = 0; i < aligned.Length; ++i)
            aligned[i].PositionOnScreen();
	}

    public void setSkull(Color cl)
    {
        if (skullSprite != null) skullSprite.SetColor(cl);
    }

	/// <summary>
	/// playerId must be a valid index into rotateIndicators.
	/// </summary>
	public void showController(bool flag, int playerId)
	{
		if (!flag)
			rotateIndicators[playerId].hideBar();
		else
			rotateIndicators[playerId].showBar();
	}

	public void showOptions()
    {
        startPanel.hide();

        optionsScreen.show();
    }

	public void hideOptions()
	{
        optionsScreen.hide();

        startPanel.show();
	}

	public bool controllerHidden(int playerId)
	{
		return rotateIndicators[playerId].isBarHidden();
	}

    public void hideStart()
    {
        startPanel.hide();
    }

    public void showShop() {
		endScreen.hideNewMaskSign();

        shopScreen.show();
    }

    #endregion

    #region MonoBehaviour implementation

    /// <summary>
    /// Order per frame: the shake blink, then keys and pads (skipped while the multiplayer status
    /// bar is visible), then mouse movement, then background tracking.
    /// </summary>
    void Update()
    {
		handleShaking();

        if (!MultiplayerManager.Instance.IsStatusBarVisible())
        {
            HandleInput();
        }

		HandleMouseUpdate();

        // The background panel is brought in or dismissed only when the engine state changes, not
        // on every frame.
        if (CurrentGameState != GameEngine.Instance.CurrentState)
        {
            CurrentGameState = GameEngine.Instance.CurrentState;

            if (GameEngine.Instance.CurrentState == GameState.MAIN_SCREEN)
            {
                backgroundRenderer.BringIn();
            }
            else
            {
                backgroundRenderer.Dismiss();
            }
        }

        // The background texture scrolls only on the main screen and on the single-player end
        // screen.
        if (GameEngine.Instance.CurrentState == GameState.MAIN_SCREEN || GameEngine.Instance.CurrentState == GameState.END_SINGLE)
        {
            AnimateBackground(backRenderer, shiftSpeed);
        }
    }
    #endregion

    #region Other methods
    /// <summary>
    /// Caches the last engine state seen by Update. It starts at the enum default, so the first
    /// frame reacts if the engine is in any other state.
    /// </summary>
    private GameState CurrentGameState;


    private Renderer backRenderer;
    private float animateTime;
    private float shiftSpeed = 0.1f;

    /// <summary>
    /// The offset wraps into the range 0..1; at speed 0.1 and 60 fps each frame adds about 0.00167,
    /// so the texture completes one loop every 10 seconds.
    /// </summary>
    public void AnimateBackground(Renderer bakground, float speed)
    {
        animateTime += Time.deltaTime * speed;
        if (animateTime > 1.0f)
        {
            animateTime -= 1.0f;
        }
        bakground.material.SetTextureOffset("_MainTex", new Vector2(0, animateTime));
    }

	/// <summary>
	/// The first handler that consumes input returns at once, so in one frame a consumed submit
	/// stops back and direction handling, and a consumed back stops direction handling.
	/// </summary>
	public void HandleInput()
	{
		if (UIManager.instance.blockInput || !GameEngine.Instance.IsInputEnabled)
			return;

        // On the local character screen each player's device is polled separately, and player i's
        // input goes to LocalSelectScreen[i].
        if (CurrentScreenType == ScreenType.LOCAL_CHARACTER_SCREEN)
        {
            for (int i = 0; i < 2; i++)
            {
                bool submitPressed = InputHandlerManager.Instance.StartPressed((PlayerID)i);

                if (submitPressed)
                {
                    if (LocalSelectScreen[i].HandleSubmitPress())
                    {
                        HideCursor();
                        return;
                    }
                }
            }
        }
        else
        {
            bool submitPressed = InputHandlerManager.Instance.StartPressed();

            if (submitPressed)
            {
                if (screens[(int)currentScreen] != null)
                    if (screens[(int)currentScreen].HandleSubmitPress())
                    {
                        HideCursor();
                        return;
                    }
            }
        }

        if (InputHandlerManager.Instance.BackPressed())
        {
            // During a single-player game, back goes to player 0's indicator instead of the
            // current screen.
            if (GameEngine.Instance.CurrentState == GameState.PLAYING && GameManager.Instance.GameMode == GameMode.Single)
            {
                rotateIndicators[0].HandleBackPress();
            }
            else
            {
                if (screens[(int)currentScreen] != null)
                    if (screens[(int)currentScreen].HandleBackPress())
                    {
                        HideCursor();
                        return;
                    }
            }
        }

        if (CurrentScreenType == ScreenType.LOCAL_CHARACTER_SCREEN)
        {
            for (int i = 0; i < 2; i++)
            {
                // The array is indexed by (int)Direction, so LEFT..UP must map to 0..3.
                var directionArray = new[]{ false, false, false, false};
                var foundDirection = false;
                var playerID = (PlayerID)i;
                for (var j = Direction.LEFT; j <= Direction.UP; ++j)
                {
                    directionArray[(int)j] = InputHandlerManager.Instance.MenuDirectionPressed(j, playerID);
                    if (directionArray[(int)j])
                        foundDirection = true;
                }

                // Several directions pressed in the same frame are offered in turn from LEFT to
                // UP, and each successful focus move hides the cursor.
                if(foundDirection && screens[(int)currentScreen] != null)
                    for(var j = Direction.LEFT; j <= Direction.UP; ++j)
                        if(directionArray[(int)j] && LocalSelectScreen[i].HandleFocusInDirection(j))
                        {
                            HideCursor();
                        }
            }
        }
        else
        {
            var directionArray = new[]{ false, false, false, false};
            var foundDirection = false;
            for(var j = Direction.LEFT; j <= Direction.UP; ++j)
            {
                directionArray[(int)j] = InputHandlerManager.Instance.MenuDirectionPressed(j);
                if (directionArray[(int)j])
                    foundDirection = true;
            }

            if(foundDirection && screens[(int)currentScreen] != null)
                for(var j = Direction.LEFT; j <= Direction.UP; ++j)
                    if(directionArray[(int)j] && (screens[(int)currentScreen]).HandleFocusInDirection(j))
                    {
                        HideCursor();
                    }
        }
	}

	/// <summary>
	/// Stores the mouse position at the moment of hiding, so HandleMouseUpdate measures later
	/// movement from there.
	/// </summary>
	public void HideCursor()
	{
		if (Cursor.visible)
		{
			Cursor.visible = false;
			lastMousePos = Input.mousePosition;
		}
	}

	/// <summary>
	/// With a joystick connected, the 3-second auto-hide restarts. The last hovered button gets its
	/// highlight back.
	/// </summary>
	public void ShowCursor()
	{
		if (!Cursor.visible)
		{
			Cursor.visible = true;
            if (InputAdapter.Instance.JoystickCount > 0)
            {
                StopCoroutine("CursorHideDelay");
                StartCoroutine("CursorHideDelay");
            }

			if (mouseOverBtn != null)
				mouseOverBtn.SetCursorOver();
		}
	}


    /// <summary>
    /// Started and stopped by name so that StopCoroutine with a string can cancel a pending run
    /// before it restarts.
    /// </summary>
    private IEnumerator CursorHideDelay()
    {
        yield return new WaitForSeconds(3.0f);
        HideCursor();
    }
	private Vector3 lastMousePos;
	FocusedButton mouseOverBtn;
	/// <summary>
	/// The cursor only counts as moved beyond 10 pixels: a 5-pixel jitter is ignored. While the
	/// cursor is visible, lastMousePos is updated only on such moves, so slow drift builds up until
	/// it passes the threshold.
	/// </summary>
	private void HandleMouseUpdate()
	{
		var newMousePos = Input.mousePosition;
		if (Vector2.Distance(lastMousePos, newMousePos) > 10.0f)
		{
			if (!Cursor.visible)
			{
				ShowCursor();
			}
			else
			{
				lastMousePos = Input.mousePosition;
                if (InputAdapter.Instance.JoystickCount > 0)
                {
                    StopCoroutine("CursorHideDelay");
                    StartCoroutine("CursorHideDelay");
                }
			}
		}
	}


	public void initShop(List<Mask> masky, GameEngine gameE)
	{
        shopScreen.init(masky, gameE, GameEngine.Instance.guiCamera);
	}

	public void backHome()
	{
		endScreen.hide();
        startPanel.show();
	}

    public void updateTotalMoney(int tot)
    {
        totalMoney.Text = tot.ToString();
    }

	#region Hints
	
	public void showNewWorldHint(bool left, string name, int controllerId)
	{
		rotateIndicators[controllerId].showSideHint(left, name);
	}

	public void hideSideHints(int controllerId)
	{
		rotateIndicators[controllerId].hideSideHints();
	}

    public void showSpecialMask(string name, GameObject obj, int playerId)
	{
		rotateIndicators[playerId].showSpecial(name, obj);
	}

	/// <summary>
	/// In single-player, and for player 0 online, a saved counter limits hints to three showings.
	/// The counter goes up whenever flag is set and the panel is hidden, even when no branch shows
	/// the hint, for example with two joysticks. Local games have no limit.
	/// </summary>
	public void showHint(bool flag, int playerId)
	{
        if (GameManager.Instance.GameMode == GameMode.Single || (GameManager.Instance.GameMode == GameMode.Online && playerId == 0))
        {
            // Once the counter reaches 3, hints can only be hidden.
            if (SaveManager.GetIntValue(IntKeys.ShowHint, 0) < 3)
            {
                if (flag && !hintPanel[playerId].isVisible())
                {
                    if (InputAdapter.Instance.JoystickCount <= 0)
                    {
                        hintPanel[playerId].showHint(false);
                    }
                    else if (InputAdapter.Instance.JoystickCount == 1 && playerId == 0)
                    {
                        hintPanel[playerId].showHint(true);
                    }

                    SaveManager.SetIntValue(IntKeys.ShowHint, SaveManager.GetIntValue(IntKeys.ShowHint, 0) + 1);
                }
                else if (!flag && hintPanel[playerId].isVisible())
                    hintPanel[playerId].hide();
            }
            else if (!flag && hintPanel[playerId].isVisible())
            {
                hintPanel[playerId].hide();
            }
        }

        if (GameManager.Instance.GameMode == GameMode.Local)
        {
            if (flag && !hintPanel[playerId].isVisible())
            {
                if (InputAdapter.Instance.JoystickCount <= 0)
                {
                    hintPanel[playerId].showHint(false);
                }
                else if (InputAdapter.Instance.JoystickCount == 1 && playerId == 0)
                {
                    hintPanel[playerId].showHint(true);
                }
                else if (InputAdapter.Instance.JoystickCount == 1 && playerId == 1)
                {
                    hintPanel[playerId].showHint(false);
                }
                else if (InputAdapter.Instance.JoystickCount == 2)
                {
                    hintPanel[playerId].showHint(true);
                }
            }
            else if (!flag && hintPanel[playerId].isVisible())
                hintPanel[playerId].hide();
        }
	}

	#endregion

    public void hideShop()
    {
        shopScreen.hide();
    }
	
	public void showStart()
	{
		startPanel.show();
	}

	
	/// <summary>
	/// The end screen is filled in now but shown 2 seconds later by the coroutine, which also
	/// brings the background back.
	/// </summary>
	public void showEnd(int result, int best, bool wyk, List<Mask> masks, float exp)
	{
        endScreen.init(result, best, wyk, masks, exp);
		
		StartCoroutine(scheduledShowEnd(2.0f));
	}

	public void showLocalEnd()
    {
        localEndScreen.initData();
		StartCoroutine(scheduledShowLocalEnd(2.0f));
	}

	public void showOnlineEnd(int winnerId)
    {
        onlineEndScreen.initData(winnerId);
		StartCoroutine(scheduledShowOnlineEnd(2.0f));
	}

    IEnumerator scheduledShowEnd(float t)
    {
        yield return new WaitForSeconds(t);
        showState(ScreenType.END_SCREEN);
        backgroundRenderer.BringIn();
    }

    IEnumerator scheduledShowLocalEnd(float t)
    {
        yield return new WaitForSeconds(t);
        showState(ScreenType.LOCAL_END_SCREEN);
    }

    IEnumerator scheduledShowOnlineEnd(float t)
    {
        yield return new WaitForSeconds(t);
        showState(ScreenType.ONLINE_END_SCREEN);
    }

	#region InGame

	public void UpdateScore(int score, int playerId)
	{
		rotateIndicators[playerId].ScoreLabel.Text = score.ToString();
	}
	
	public void hideEnd()
	{
		endScreen.hide();
	}

	/// <summary>
	/// Hides whatever screen is current through showState(NONE), then sets up one indicator for
	/// each player up to PlayerCount.
	/// </summary>
	public void init()
	{

		showState(ScreenType.NONE );
        for (int i = 0; i < GameManager.Instance.PlayerCount; i++)
        {
            rotateIndicators[i].init();
            rotateIndicators[i].show();
			rotateIndicators[i].IndicatorPositionSet(i);
		    GameManager.Instance.GetPlayerManager(i).ColorSprites(Color.white);
        }
	}
	
	#endregion

	/// <summary>
	/// Animated switch that does nothing if the type is unchanged. Leaving IN_GAME hides nothing,
	/// and leaving the local character screen hides both local panels at once instead of a screens
	/// slot.
	/// </summary>
	public void showState(ScreenType type)
	{
        if (currentScreen != type)
        {
            if (currentScreen != ScreenType.IN_GAME && currentScreen != ScreenType.LOCAL_CHARACTER_SCREEN)
            {
                if (screens[(int)currentScreen] != null)
                    screens[(int)currentScreen].hide();
                
            }
            else if (currentScreen == ScreenType.LOCAL_CHARACTER_SCREEN)
            {
                for (int i = 0; i < LocalSelectScreen.Length; i++)
                {
                    LocalSelectScreen[i].hideNow();
                }
            }

            currentScreen = type;

            if (screens[(int)currentScreen] != null)
                screens[(int)currentScreen].show();
        }
	}

    /// <summary>
    /// Instant version of showState. Entering or leaving the local character screen shows or hides
    /// the LocalSelectScreen panels instead of its screens slot.
    /// </summary>
    public void showStateNow(ScreenType type)
    {
        if (currentScreen != type)
        {
            if (currentScreen != ScreenType.IN_GAME)
            {
                if (screens[(int)currentScreen] != null && currentScreen != ScreenType.LOCAL_CHARACTER_SCREEN)
                    screens[(int)currentScreen].hideNow();
                else if (currentScreen == ScreenType.LOCAL_CHARACTER_SCREEN)
                {
                    for (int i = 0; i < LocalSelectScreen.Length; i++)
                    {
                        LocalSelectScreen[i].hideNow();
                    }
                }
            }


            currentScreen = type;

            if (screens[(int)currentScreen] != null && currentScreen != ScreenType.LOCAL_CHARACTER_SCREEN)
                screens[(int)currentScreen].ShowNow();
            else if (currentScreen == ScreenType.LOCAL_CHARACTER_SCREEN)
            {
                for (int i = 0; i < LocalSelectScreen.Length; i++)
                {
                    LocalSelectScreen[i].ShowNow();
                }
            }
        }
    }

    #region Main Menu transitions
    /// <summary>
    /// Starts the chain: the screen goes black, OnStartSingleGame switches to IN_GAME, starts a
    /// one-player game and uncovers the view.
    /// </summary>
    public void StartSingleGameAfterFade()
    {
        FadeOutFast(onStartGame);
    }

    public void OnStartSingleGame(UIPanelBase panel, EZTransition transition)
    {
        showState(ScreenType.IN_GAME);

        GameEngine.Instance.StartNewGame(GameMode.Single, 1);

        FadeInFast();
    }

    /// <summary>
    /// When the online select screen is already current it is shown again without a fade.
    /// ShowPlayersInLobby runs immediately, before any fade finishes.
    /// </summary>
    public void ShowOnlineSelectScreen(GameMode gameMode)
    {
        if (gameMode == GameMode.Online)
        {
            if (currentScreen == ScreenType.MULTI_CHARACTER_SCREEN)
            {
                onlineSelectScreen.ShowNow();
            }
            else
            {
                FadeOutFast(onOnlineScreenShow);
            }
            
        }
        else
        {
            FadeOutFast(onLocalScreenShow);
        }

        GameManager.Instance.ShowPlayersInLobby(gameMode);
    }

    public void ShowLocalSelectScreen(GameMode gameMode)
    {
        showStateNow(ScreenType.LOCAL_CHARACTER_SCREEN);

        GameManager.Instance.ShowPlayersInLobby(gameMode);
        GameEngine.Instance.EnableInput();
    }

    public void ShowMenuAfterFade()
    {
        FadeOutFast(onMenuShow);
    }

    public void OnMenuShow(UIPanelBase panel, EZTransition transition)
    {
        ShowMenuNow();
        GameEngine.Instance.EnableInput();
        FadeInFast();
    }

    /// <summary>
    /// Runs while the view is fully covered, so the hiding and showing here happen out of sight
    /// before FadeInFast uncovers the view.
    /// </summary>
    void OnOnlineSelectScreenShow(UIPanelBase panel, EZTransition transition)
    {
        backgroundRenderer.DismissBack();
        menuAvatar.DismissBack();
        for (int i = 0; i < LocalSelectScreen.Length; i++)
        {
            LocalSelectScreen[i].hideNow();
        }
        rotateIndicators[0].hideNow();
        rotateIndicators[1].hideNow();


        showStateNow(ScreenType.MULTI_CHARACTER_SCREEN);

        FadeInFast();
    }

    /// <summary>
    /// Prepares both local panels and creates the local game but leaves currentScreen unchanged;
    /// ShowLocalSelectScreen is what makes LOCAL_CHARACTER_SCREEN current.
    /// </summary>
    void OnLocalSelectScreenShow(UIPanelBase panel, EZTransition transition)
    {
        backgroundRenderer.DismissBack();
        menuAvatar.DismissBack();
        rotateIndicators[0].hideNow();
        rotateIndicators[1].hideNow();
        onlineSelectScreen.hideNow();

        LocalSelectScreen[0].PrepareShow();
        LocalSelectScreen[1].PrepareShow();
        MultiplayerManager.Instance.CreateLocalGame();

        FadeInFast();
    }

    #endregion

    public void ShowMenuAfterEnd()
    {
        ShowMenuAfterFade();
    }

    /// <summary>
    /// The previous screen is saved before currentScreen is overwritten, so focus can return to the
    /// start-screen button that led there: index 8 after online select, 7 after local select.
    /// timeScale is reset because WaitForSeconds runs on scaled time.
    /// </summary>
    public void ShowMenuNow()
    {
        ScreenType endType = currentScreen;
        Time.timeScale = 1.0f;

        GameManager.Instance.OnMenuShow();
        GameEngine.Instance.CurrentState = GameState.MAIN_SCREEN;

        GameEngine.Instance.soundEngine.playMusic(MusicType.DEFAULT);

        if (screens[(int)currentScreen] != null)
            screens[(int)currentScreen].hideNow();

        rotateIndicators[0].hideNow();
        rotateIndicators[1].hideNow();

        currentScreen = ScreenType.START_SCREEN;
        menuAvatar.BringInBack();
        backgroundRenderer.BringInBack();

        screens[(int)currentScreen].ShowNow();

        if(endType == ScreenType.MULTI_CHARACTER_SCREEN || endType == ScreenType.LOCAL_CHARACTER_SCREEN)
        {
            startPanel.ShowMultiButtonsNow();
            if (endType == ScreenType.MULTI_CHARACTER_SCREEN)
            {
                ChangeFocusInCurrentScreen(8);
            }
            if (endType == ScreenType.LOCAL_CHARACTER_SCREEN)
            {
                ChangeFocusInCurrentScreen(7);
            }
            
        }
        menuAvatar.DownloadLeaderboards();
    }

    /// <summary>
    /// Needs both players ready. Disabling input and restarting the 0.3 s coroutine means repeated
    /// calls start the game only once.
    /// </summary>
    public void CheckLocalGameStart()
    {
        if(LocalSelectScreen[0].IsPlayerReady() && LocalSelectScreen[1].IsPlayerReady())
        {
            GameEngine.Instance.DisableInput();
            StopCoroutine("DelayLocalStart");
            StartCoroutine("DelayLocalStart");
        }
    }

    private IEnumerator DelayLocalStart()
    {
        yield return new WaitForSeconds(0.3f);
        GameEngine.Instance.StartNewGame(GameMode.Local, 2);
    }

    public void HideCurrentScreen(bool hideNow = false)
    {
        if (screens[(int)currentScreen] != null)
            screens[(int)currentScreen].hide();
    }

    public void ChangeFocusInCurrentScreen(int buttonId)
    {
        if (screens[(int)currentScreen] != null)
            screens[(int)currentScreen].setFocusOver(buttonId);
    }

    /// <summary>
    /// Mouse events are ignored while the cursor is hidden or input is blocked. Buttons marked
    /// dontNavigate highlight themselves; any other button becomes the current screen's focus,
    /// which keeps a single focused button, and is remembered for ShowCursor.
    /// </summary>
    public void OnButtonOver(GameObject button)
    {
        if (!Cursor.visible || UIManager.instance.blockInput) return;

        var fb = button.GetComponent<FocusedButton>();
        if (fb != null)
        {
            if (!fb.IsControlEnabled()) return;

            if (!fb.IsFocused())
            {
                if (fb.dontNavigate)
                {
                    fb.showFocus(true);
                }
                else
                {
                    mouseOverBtn = fb;
                    if (screens[(int)currentScreen] != null)
                        screens[(int)currentScreen].setFocusOver(fb);
                }
            }
        }
    }

    /// <summary>
    /// For navigable buttons the screen's current focus is cleared, which is the button hovered
    /// last.
    /// </summary>
    public void OnButtonOff(GameObject button)
    {
        if (!Cursor.visible || UIManager.instance.blockInput) return;

        var fb = button.GetComponent<FocusedButton>();
        if (fb != null)
        {
            if (!fb.IsControlEnabled()) return;

            if (fb.IsFocused())
            {
                if (fb.dontNavigate)
                {
                    fb.showFocus(false);
                }
                else if (screens[(int)currentScreen] != null)
                    screens[(int)currentScreen].setCurrentFocusOff();
            }
        }
    }

    /// <summary>
    /// Navigable buttons act through the screen's current focus, which OnButtonOver has already set
    /// to the hovered button.
    /// </summary>
    public void OnButtonDown(GameObject button)
    {
        if (!Cursor.visible || UIManager.instance.blockInput) return;

        var fb = button.GetComponent<FocusedButton>();
        if (fb != null)
        {
            if (!fb.IsControlEnabled()) return;

            if (fb.dontNavigate)
            {
                fb.OnPressDown();
            }
            else if (screens[(int)currentScreen] != null)
                screens[(int)currentScreen].CurrentButtonDown();
        }
    }

    public void OnButtonUp(GameObject button)
    {
        if (!Cursor.visible || UIManager.instance.blockInput) return;

        var fb = button.GetComponent<FocusedButton>();
        if (fb != null)
        {
            if (!fb.IsControlEnabled()) return;

            if (fb.dontNavigate)
            {
                fb.OnPressUp();
            }
            else if (screens[(int)currentScreen] != null)
                screens[(int)currentScreen].CurrentButtonUp();
        }
    }

    #endregion
}
