using UnityEngine;

/// <summary>
/// The end of an online round: names the winner. Back leaves the lobby and P2P for the menu.
/// </summary>
public class OnlineEndScreen : GameScreen
{
	public SpriteText winnerText;

	public void initData(int winnerSeat)
	{
		winnerText.Text = winnerSeat == 0 ? "YOU WIN" : LobbyMembersManager.GetPlayerName(winnerSeat) + " WINS";
	}

	public override void show()
	{
		base.show();
		GameEngine.Instance.EnableInput();
	}

	// Button target.
	public void OnBack()
	{
		if (visible)
			MultiplayerManager.Instance.LeaveGame();
	}

	public override bool HandleBackPress()
	{
		OnBack();
		return true;
	}
}
