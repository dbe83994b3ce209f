/*
 * Splits the screen between up to four player views. CalculateCameraViewport picks a normalized
 * rect from the player count, applies it to both the world camera and the GUI camera, and enables
 * the border objects on the sides that face another view. Enabling or disabling the cameras also
 * turns off the invert effect and hides the game-over panel, which OnDied shows.
 */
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
		// Orthographic sort mode orders transparent objects by depth along the view direction
		// instead of by distance from the camera position.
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
	/// Rects are normalized with the origin at the bottom left. With 2 players, player 0 gets the
	/// top half (y 0.5) and player 1 the bottom. With 3, player 0 spans the top and players 1 and 2
	/// split the bottom at x 0 and 0.5. With 4, players 0 to 3 take the quadrants top-left,
	/// top-right, bottom-left and bottom-right. Any other count keeps the full screen.
	/// </summary>
	public void CalculateCameraViewport(int playerId)
	{
		int playerCount = GameManager.Instance.PlayerCount;
		EnableCamera();
		float x = 0f;
		float y = 0f;
		float width = 1f;
		float height = 1f;
		switch (playerCount)
		{
		case 2:
			height = 0.5f;
			y = 0.5f - playerId * 0.5f;
			break;
		case 3:
			height = 0.5f;
			if (playerId > 0)
			{
				width = 0.5f;
				x = 0.5f * ((playerId - 1) % 2);
			}
			else
			{
				y = 0.5f;
			}
			break;
		case 4:
			height = 0.5f;
			width = 0.5f;
			x = 0.5f * (playerId % 2);
			y = playerId < 2 ? 0.5f : 0f;
			break;
		}
		// The size scales inversely with the whole screen's aspect ratio, not the viewport's. On a
		// 1920x1080 screen the aspect is 1.7778, so the size is 8.888889 / 1.7778 = 5.
		guiCamera.orthographicSize = 8.888889f / ((float)Screen.width / Screen.height);
		thisCamera.rect = new Rect(x, y, width, height);
		guiCamera.rect = new Rect(x, y, width, height);
		SetUpBorders(playerId, playerCount);
	}

	/// <summary>
	/// Borders are shown on the edges that touch another view. For example, with 4 players, player
	/// 1 (top-right) gets LEFT and DOWN. A count outside 1 to 4 leaves the borders as they were.
	/// </summary>
	private void SetUpBorders(int playerId, int count)
	{
		switch (count)
		{
		case 1:
			ChangeBorderState(Direction.LEFT, false);
			ChangeBorderState(Direction.RIGHT, false);
			ChangeBorderState(Direction.UP, false);
			ChangeBorderState(Direction.DOWN, false);
			break;
		case 2:
			ChangeBorderState(Direction.LEFT, false);
			ChangeBorderState(Direction.RIGHT, false);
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

	private void ChangeBorderState(Direction dir, bool state)
	{
		// borderObjs is indexed by the Direction value, so its order has to match that enum.
		borderObjs[(int)dir].SetActive(state);
	}

	public void OnDied()
	{
		gameOverPanel.Show();
	}
}
