using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
	public Camera thisCamera;

	public Camera guiCamera;

	public GameObject[] borderObjs;

	public CameraFilterPack_Color_Invert cameraEffect;

	public GameOverPanel gameOverPanel;

	private void Awake()
	{
		thisCamera.transparencySortMode = TransparencySortMode.Orthographic;
	}

	public void EnableCamera()
	{
		thisCamera.enabled = true;
		guiCamera.enabled = true;
		cameraEffect.enabled = false;
		gameOverPanel.Hide();
	}

	public void DisableCamera()
	{
		thisCamera.enabled = false;
		guiCamera.enabled = false;
		cameraEffect.enabled = false;
		gameOverPanel.Hide();
	}

	public void EnableEffect()
	{
		cameraEffect.enabled = true;
	}

	public void DisableEffect()
	{
		cameraEffect.enabled = false;
	}

	/// <summary>
	/// Viewport in normalized coords: 2 players stack, player 0 on top (y 0.5) and player 1 below;
	/// 3 players put 0 on the top full width and 1 and 2 below halved; 4 players get quarters, ids
	/// 0 and 1 on top.
	/// </summary>
	public void CalculateCameraViewport(int playerId)
	{
		int playerCount = GameManager.Instance.PlayerCount;
		EnableCamera();
		float num = 0f;
		float num2 = 0f;
		float num3 = 1f;
		float num4 = 1f;
		switch (playerCount)
		{
		case 2:
			num4 = 0.5f;
			num2 = 0.5f - (float)playerId * 0.5f;
			break;
		case 3:
			num4 = 0.5f;
			if (playerId > 0)
			{
				num3 = 0.5f;
				num = 0.5f * (float)((playerId - 1) % 2);
			}
			else
			{
				num2 = 0.5f;
			}
			break;
		case 4:
			num4 = 0.5f;
			num3 = 0.5f;
			num = 0.5f * (float)(playerId % 2);
			num2 = ((playerId < 2) ? 0.5f : 0f);
			break;
		}
		// Keeps GUI width fixed: 8.888889 over aspect gives 5 at 16:9 screens.
		guiCamera.orthographicSize = 8.888889f / ((float)Screen.width / (float)Screen.height);
		thisCamera.rect = new Rect(num, num2, num3, num4);
		guiCamera.rect = new Rect(num, num2, num3, num4);
		SetUpBorders(playerId, playerCount);
	}

	/// <summary>
	/// Turns on only the borders that face another player's area, matching the viewport layout.
	/// </summary>
	private void SetUpBorders(int playerId, int count)
	{
		switch (count)
		{
		case 1:
			ChangeBorderState(Direction.LEFT, state: false);
			ChangeBorderState(Direction.RIGHT, state: false);
			ChangeBorderState(Direction.UP, state: false);
			ChangeBorderState(Direction.DOWN, state: false);
			break;
		case 2:
			ChangeBorderState(Direction.LEFT, state: false);
			ChangeBorderState(Direction.RIGHT, state: false);
			ChangeBorderState(Direction.UP, playerId == 1);
			ChangeBorderState(Direction.DOWN, playerId == 0);
			break;
		case 3:
			ChangeBorderState(Direction.LEFT, playerId == 2);
			ChangeBorderState(Direction.RIGHT, playerId == 1);
			ChangeBorderState(Direction.UP, playerId > 0);
			ChangeBorderState(Direction.DOWN, playerId == 0);
			break;
		case 4:
			ChangeBorderState(Direction.LEFT, playerId % 2 != 0);
			ChangeBorderState(Direction.RIGHT, playerId % 2 == 0);
			ChangeBorderState(Direction.UP, playerId > 1);
			ChangeBorderState(Direction.DOWN, playerId < 2);
			break;
		}
	}

	/// <summary>
	/// borderObjs is indexed by the Direction value, so its order must follow that enum.
	/// </summary>
	private void ChangeBorderState(Direction dir, bool state)
	{
		borderObjs[(int)dir].SetActive(state);
	}

	public void OnDied()
	{
		gameOverPanel.Show();
	}
}
