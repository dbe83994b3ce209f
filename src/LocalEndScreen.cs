using UnityEngine;

/// <summary>
/// End of a local (two player) round: names the winner. Its one button, and back, return to
/// the menu.
/// </summary>
public class LocalEndScreen : GameScreen {

	public SpriteText winnerText;

	public void initData()
	{
		int winner = GameManager.Instance.WinnerPlayerId;
		winnerText.Text = winner >= 0 ? string.Format("PLAYER {0} WINS", winner + 1) : "DRAW";
	}

	public override void show()
	{
		base.show();
		GameEngine.Instance.EnableInput();
	}

	public void OnBack()
	{
		// Input comes back when the menu is shown, so a second press cannot queue a second
		// return during the fade.
		GameEngine.Instance.DisableInput();
		GUIController.Instance.ShowMenuAfterEnd();
	}

	public override bool HandleBackPress()
	{
		if (visible)
			OnBack();
		return true;
	}
}
