/*
 * Runs one player slot: its cameras, message panel, colors and seeded randomizer. While the slot
 * is active it updates the slot's environment every frame. Show and ShowInLobby lay out the
 * viewport and then call Reset, which captures the viewport's screen edges and reseeds the
 * randomizer. Update then sets the environment's visible side limits and, for non-bot
 * environments, reads input and steers. OnPlayerUpdate, OnPlayerStick and OnDoorSwitch apply
 * remote state to the same environment, and updates are applied in timestamp order.
 */
using System.Collections;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
	public PlayerID playerID;

	public FollowCamera followCamera;

	public PlayerCamera playerCamera;

	private int currentSeed;

	private SharpNeat.Utility.FastRandom randomizer;

	private bool isPlayerActive;

	public SpriteText messageLabel;

	public UIPanel messagePanel;

	public PackedSprite[] spritesToColor;

	public PackedSprite[] graySpritesToColor;

	public SpriteText[] textsToColor;

	public PlayerWinsCounter winsCounter;

	public SoundPlayer soundPlayer;

	public LobbyMask lobbyMask;

	public TextMesh NameText;

	public GameObject pauseButton;

	private bool messageVisible;

	protected Vector3 leftV;

	protected Vector3 rightV;

	protected RaycastHit hit;

	/// <summary>
	/// Layer mask for the raycasts in CalculateSides: 256 is 1 &lt;&lt; 8, so only objects on layer
	/// 8 are hit.
	/// </summary>
	protected int hitMask = 256;

	/// <summary>
	/// dirCount counts separate presses, and isHolded marks a press that is still held. After more
	/// than two presses the hint is hidden.
	/// </summary>
	private int dirCount;

	private bool isHolded;

	/// <summary>
	/// Tick timestamp of the newest remote update applied. Reset puts it back to 0, so the first
	/// update after a reset is always accepted.
	/// </summary>
	private long lastUpdateMessages;

	public int CurrentSeed
	{
		get
		{
			return currentSeed;
		}
	}

	public SharpNeat.Utility.FastRandom Randomizer
	{
		get
		{
			return randomizer;
		}
	}

	public bool IsPlayerActivte
	{
		get
		{
			return isPlayerActive;
		}
	}

	private void Awake()
	{
		// Registers with GameManager, then keeps both cameras off until Show or ShowInLobby turns
		// them on.
		GameManager.Instance.InitPlayerManager(this);
		playerCamera.DisableCamera();
		followCamera.Disable();
	}

	private void Start()
	{
		soundPlayer.Initialize((int)playerID);
	}

	public void Clear()
	{
	}

	/// <summary>
	/// Must run after the viewport rect is set, because it turns the rect into screen-pixel edges
	/// at y 0. For example, on a 1920-wide screen with rect x 0.5 and width 0.5, leftV.x is 960 and
	/// rightV.x is 1920.
	/// </summary>
	public void Reset(int seed)
	{
		playerCamera.gameOverPanel.Hide();
		float screenWidth = Screen.width;
		leftV = new Vector3(screenWidth * playerCamera.thisCamera.rect.x, 0f, 0f);
		rightV = new Vector3(screenWidth * playerCamera.thisCamera.rect.width + screenWidth * playerCamera.thisCamera.rect.x, 0f, 0f);
		SetSeed(seed);
		isPlayerActive = true;
		if (GameManager.Instance.GameMode != GameMode.Local)
		{
			messageLabel.transform.localPosition = new Vector3(0f, -3f, -0.5f);
		}
		else
		{
			messageLabel.transform.localPosition = new Vector3(0f, -1.5f, -0.5f);
		}
		dirCount = 0;
		isHolded = false;
		lastUpdateMessages = 0L;
	}

	public void SetSeed(int seed)
	{
		currentSeed = seed;
		// A fresh generator from the same seed repeats the same sequence.
		randomizer = new SharpNeat.Utility.FastRandom(seed);
	}

	public void OnWin()
	{
		ShowMessage("YOU WIN!");
		GUIController.Instance.rotateIndicators[(int)playerID].hide();
		GUIController.Instance.showHint(false, (int)playerID);
	}

	public void OnDied()
	{
		PlayClip(ClipType.DEAD);
		GUIController.Instance.rotateIndicators[(int)playerID].hide();
		if (GameManager.Instance.GameMode != GameMode.Local)
		{
			playerCamera.OnDied();
		}
	}

	public void PlayClip(ClipType type, int ind = -1)
	{
		soundPlayer.playClip(type, ind);
	}

	public void ShowMessage(string msg)
	{
		messageLabel.Text = msg;
		messagePanel.BringIn();
		messageVisible = true;
		// Restarts the two-second hide timer, so each new message stays up for the full time.
		// Stopping by name only works because the coroutine is also started by name.
		StopCoroutine("ScheduledMessageHide");
		StartCoroutine("ScheduledMessageHide");
	}

	protected IEnumerator ScheduledMessageHide()
	{
		yield return new WaitForSeconds(2f);
		messageVisible = false;
		messagePanel.Dismiss();
	}

	public void ColorSprites(Color color)
	{
		messageLabel.Color = color;
		int i;
		for (i = 0; i < spritesToColor.Length; i++)
		{
			spritesToColor[i].SetColor(color);
		}
		for (i = 0; i < graySpritesToColor.Length; i++)
		{
			// Multiplying by 0.4 also scales alpha, so alpha is set back to 1; white becomes (0.4,
			// 0.4, 0.4, 1).
			Color grayColor = color * 0.4f;
			grayColor.a = 1f;
			graySpritesToColor[i].SetColor(grayColor);
		}
		for (i = 0; i < textsToColor.Length; i++)
		{
			// color.a is overwritten for each text, so when textsToColor isn't empty, NameText
			// gets the alpha of the last text.
			color.a = textsToColor[i].color.a;
			textsToColor[i].SetColor(color);
		}
		NameText.color = color;
	}

	/// <summary>
	/// The viewport is laid out before Reset because Reset reads the camera rect. In local mode,
	/// only player 0 shows the pause button.
	/// </summary>
	public void Show(int seed)
	{
		isPlayerActive = true;
		playerCamera.CalculateCameraViewport((int)playerID);
		followCamera.SetCameraAspect();
		playerCamera.EnableCamera();
		followCamera.Enable();
		pauseButton.SetActive(false);
		lobbyMask.Hide();
		Reset(seed);
		if (GameManager.Instance.GameMode == GameMode.Local)
		{
			winsCounter.gameObject.SetActive(false);
			if ((int)playerID == 0)
			{
				pauseButton.SetActive(true);
			}
			AvatarsManager.Instance.ShowAvatar(0);
		}
		else
		{
			winsCounter.gameObject.SetActive(true);
		}
	}

	public void ShowInLobby()
	{
		int playerIndex = (int)playerID;
		playerCamera.CalculateCameraViewport(playerIndex);
		followCamera.SetCameraAspect();
		playerCamera.EnableCamera();
		GUIController.Instance.rotateIndicators[playerIndex].IndicatorPositionSet(playerIndex);
		// Reset sets the player active, and the next line clears that, so the lobby view doesn't
		// update an environment, which is destroyed here.
		Reset(0);
		isPlayerActive = false;
		winsCounter.gameObject.SetActive(false);
		EnvironmentFactory.DestroyEnvironment(playerID);
		ColorSprites(Color.white);
	}

	public void Hide()
	{
		isPlayerActive = false;
		followCamera.Disable();
		playerCamera.DisableCamera();
	}

	public void DeactivatePlayer()
	{
		isPlayerActive = false;
	}

	private void Update()
	{
		if (isPlayerActive)
		{
			UpdateEnvironment();
		}
	}

	private void UpdateEnvironment()
	{
		CalculateSides();
		if (!EnvironmentFactory.GetEnvironment(playerID).IsBot)
		{
			HandleInput();
		}
		GUIController.Instance.rotateIndicators[(int)playerID].updateVal(EnvironmentFactory.GetEnvironment(playerID).GetCurrentBendFactor());
	}

	public void CalculateSides()
	{
		Camera thisCamera = playerCamera.thisCamera;
		if (GameManager.Instance.GameMode != GameMode.Local)
		{
			// Outside local mode the half width grows with the rig's depth: at |z| = 10 it is 11,
			// and z = -14 gives 15. When the camera is upside, left and right are swapped.
			float halfWidth = 11f + (Mathf.Abs(playerCamera.transform.parent.transform.localPosition.z) - 10f);
			if (!followCamera.isUpside())
			{
				EnvironmentFactory.GetEnvironment(playerID).setRightSide(thisCamera.transform.position.x + halfWidth);
				EnvironmentFactory.GetEnvironment(playerID).setLeftSide(thisCamera.transform.position.x - halfWidth);
			}
			else
			{
				EnvironmentFactory.GetEnvironment(playerID).setLeftSide(thisCamera.transform.position.x + halfWidth);
				EnvironmentFactory.GetEnvironment(playerID).setRightSide(thisCamera.transform.position.x - halfWidth);
			}
			return;
		}
		// In local mode, rays through the viewport's bottom-left and bottom-right pixels set the
		// sides from where they hit within 100 units. A ray that misses leaves that side's
		// previous value.
		Ray ray = thisCamera.ScreenPointToRay(leftV);
		if (Physics.Raycast(ray, out hit, 100f, hitMask))
		{
			if (!followCamera.isUpside())
			{
				EnvironmentFactory.GetEnvironment(playerID).setLeftSide(hit.point.x);
			}
			else
			{
				EnvironmentFactory.GetEnvironment(playerID).setRightSide(hit.point.x);
			}
		}
		ray = thisCamera.ScreenPointToRay(rightV);
		if (Physics.Raycast(ray, out hit, 100f, hitMask))
		{
			if (!followCamera.isUpside())
			{
				EnvironmentFactory.GetEnvironment(playerID).setRightSide(hit.point.x);
			}
			else
			{
				EnvironmentFactory.GetEnvironment(playerID).setLeftSide(hit.point.x);
			}
		}
	}

	private void HandleInput()
	{
		// Only player slots 0 and 1 read input.
		if ((int)playerID > 1)
		{
			return;
		}
		if (!GameEngine.Instance.IsInputEnabled)
		{
			return;
		}
		Environment environment = EnvironmentFactory.GetEnvironment(playerID);
		if (environment != null)
		{
			float left = 0f;
			float right = 0f;
			if (GameManager.Instance.GameMode != GameMode.Local)
			{
				left = InputHandlerManager.Instance.LeftInput();
				right = InputHandlerManager.Instance.RightInput();
			}
			else
			{
				left = InputHandlerManager.Instance.LeftInput(playerID);
				right = InputHandlerManager.Instance.RightInput(playerID);
			}
			// The sign of the sum picks the direction. For example, left -1 and right 0 give a
			// LEFT hold at strength 1, while anything within ±0.01 counts as no steering.
			float steer = right + left;
			if (steer < -0.01f)
			{
				environment.handleHold(Direction.LEFT, Mathf.Abs(steer));
			}
			else if (steer > 0.01f)
			{
				environment.handleHold(Direction.RIGHT, Mathf.Abs(steer));
			}
			else if (GameManager.Instance.GameMode != GameMode.Online || (int)playerID == 0)
			{
				environment.setCamBend(followCamera.getBendAngle());
				environment.handleEnv();
			}
			// Hint counting runs for player 0, or for every player in local mode.
			if ((int)playerID != 0 && GameManager.Instance.GameMode != GameMode.Local)
			{
				return;
			}
			// This tests the raw inputs, so two opposing inputs that cancel still count as a
			// press.
			if (Mathf.Abs(left) > 0.01f || Mathf.Abs(right) > 0.01f)
			{
				if (!isHolded)
				{
					isHolded = true;
					dirCount++;
				}
			}
			else
			{
				isHolded = false;
			}
			if (dirCount > 2)
			{
				GUIController.Instance.showHint(false, (int)playerID);
			}
		}
	}

	/// <summary>
	/// Direction 0 holds left and 1 holds right, both at full strength 1. Any other value lets the
	/// environment follow the camera bend.
	/// </summary>
	public void FakeInput(int direction)
	{
		if (GameEngine.Instance.IsInputEnabled)
		{
			Environment environment = EnvironmentFactory.GetEnvironment(playerID);
			switch (direction)
			{
			case 0:
				environment.handleHold(Direction.LEFT, 1f);
				break;
			case 1:
				environment.handleHold(Direction.RIGHT, 1f);
				break;
			default:
				environment.setCamBend(followCamera.getBendAngle());
				environment.handleEnv();
				break;
			}
		}
	}

	public void OnPlayerUpdate(float posX, float speed, float bend, long timeStamp)
	{
		// Only strictly newer stamps are applied. After a stamp of 120, an update stamped 100 or
		// 120 is dropped.
		if (timeStamp > lastUpdateMessages)
		{
			lastUpdateMessages = timeStamp;
			EnvironmentFactory.GetEnvironment(playerID).OnUpdatePlayer(posX, speed, bend);
		}
	}

	public void OnPlayerStick(bool isLeft)
	{
		EnvironmentFactory.GetEnvironment(playerID).HandleFakeStick(isLeft);
	}

	public void OnDoorSwitch(bool isLeft)
	{
		EnvironmentFactory.GetEnvironment(playerID).HandleFakeDoorSwitch(isLeft);
	}
}
