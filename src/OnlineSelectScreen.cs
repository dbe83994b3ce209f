using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The online character screen: the local player picks a mask with left/right (the lobby hears
/// the choice), Play starts the search, and the status line and the seat lines tell how the
/// search and the lobby go. Back leaves the lobby for the menu.
/// </summary>
public class OnlineSelectScreen : GameScreen {

	public SpriteText statusText;
	public SpriteText maskText;
	/// <summary>
	/// One line per seat (0 = the local player) for its ready state; may be left empty.
	/// </summary>
	public SpriteText[] seatTexts;

	protected List<Mask> choices = new List<Mask>();
	protected int current;

	public void Initialize()
	{
		if (buttons == null)
			buttons = new List<FocusedButton>();
		if (seatTexts == null)
			seatTexts = new SpriteText[0];
	}

	public override void show()
	{
		base.show();
		PrepareShow();
	}

	public override void ShowNow()
	{
		base.ShowNow();
		PrepareShow();
	}

	/// <summary>
	/// The unlocked masks (and the current one) to choose from, as on the local screen.
	/// </summary>
	protected void PrepareShow()
	{
		int maskId = GameManager.Instance.GetPlayerMaskID(0);
		choices = GameEngine.Instance.GetChoosableMasks(maskId);
		current = 0;
		for (int i = 0; i < choices.Count; i++)
			if (choices[i].maskId == maskId)
				current = i;
		if (choices.Count > 0)
			maskText.Text = choices[current].maskName;
	}

	protected void ChangeMask(int step)
	{
		if (choices.Count < 2 || MultiplayerManager.Instance.IsStartingGame)
			return;
		current = (current + step + choices.Count) % choices.Count;
		Mask mask = choices[current];
		GameManager.Instance.SetPlayerMaskID(0, mask.maskId);
		maskText.Text = mask.maskName;
		if (MultiplayerManager.Instance.IsInLobby)
			LobbyMembersManager.SetLobbyMemberData(MemberDataKey.CharId, mask.maskId.ToString());
		GameEngine.Instance.PlayClickSound();
	}

	/// <summary>
	/// A member's data arrived: its avatar and name take the seat.
	/// </summary>
	public void OnMemberEntered(int seat)
	{
		if (seat <= 0 || seat > 3)
			return;
		AvatarsManager.Instance.ShowAvatar(seat);
		AvatarsManager.Instance.UpdateAvatarName(seat, LobbyMembersManager.GetPlayerName(seat));
	}

	public void SetStatus(string text)
	{
		bool show = !string.IsNullOrEmpty(text);
		if (statusText.gameObject != gameObject)
			statusText.gameObject.SetActive(show);
		if (show)
			statusText.Text = text;
	}

	// A seat's line, as "<name> READY"; empty hides it. The same state again is not reprinted.
	public void SetSeatState(int seat, string state)
	{
		if (seat < 0 || seat >= seatTexts.Length || seatTexts[seat] == null)
			return;
		SpriteText text = seatTexts[seat];
		string line = state.Length > 0 ? LobbyMembersManager.GetPlayerName(seat) + " " + state : "";
		if (text.gameObject != gameObject)
			text.gameObject.SetActive(line.Length > 0);
		if (line.Length > 0 && line != text.Text)
			text.Text = line;
	}

	// Button targets.
	public void OnPlay()
	{
		if (visible)
			MultiplayerManager.Instance.StartSearch();
	}

	public void OnBack()
	{
		if (visible)
			MultiplayerManager.Instance.LeaveGame();
	}

	// While the status bar shows GUIController skips menu input: back and the mask choice are
	// read here then.
	void Update()
	{
		if (!visible || !MultiplayerManager.Instance.IsStatusBarVisible() || !GameEngine.Instance.IsInputEnabled)
			return;
		if (InputHandlerManager.Instance.BackPressed())
			OnBack();
		else if (InputHandlerManager.Instance.MenuDirectionPressed(Direction.LEFT))
			ChangeMask(-1);
		else if (InputHandlerManager.Instance.MenuDirectionPressed(Direction.RIGHT))
			ChangeMask(1);
	}

	public override bool HandleFocusInDirection(Direction dir)
	{
		if (dir == Direction.LEFT || dir == Direction.RIGHT)
		{
			ChangeMask(dir == Direction.RIGHT ? 1 : -1);
			return true;
		}
		return base.HandleFocusInDirection(dir);
	}

	public override bool HandleBackPress()
	{
		OnBack();
		return true;
	}
}
