using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One player's half of the local character screen; each instance is driven only by its own
/// player (playerId). Left/right choose among the unlocked masks (plus the player's current
/// one), Submit toggles ready. Back is not per player, so whichever instance receives it
/// un-readies every ready player, or returns to the menu when nobody is ready.
/// </summary>
public class LocalSelectScreen : GameScreen {

	public PlayerID playerId;
	public SpriteText maskText;
	public SpriteText readyText;

	protected bool ready = false;
	protected List<Mask> choices = new List<Mask>();
	protected int current;

	public void Initialize()
	{
		if (buttons == null)
			buttons = new List<FocusedButton>();
		ready = false;
	}

	public bool IsPlayerReady()
	{
		return ready;
	}

	public void PrepareShow()
	{
		SetReady(false);
		int maskId = GameManager.Instance.GetPlayerMaskID((int)playerId);

		choices = GameEngine.Instance.GetChoosableMasks(maskId);
		current = 0;
		for (int i = 0; i < choices.Count; i++)
			if (choices[i].maskId == maskId)
				current = i;
		SetMask();
	}

	protected void SetMask()
	{
		if (choices.Count == 0)
			return;
		Mask mask = choices[current];
		GameManager.Instance.SetPlayerMaskID((int)playerId, mask.maskId);
		GameManager.Instance.GetPlayerManager((int)playerId).lobbyMask.Show(mask.maskId);
		maskText.Text = mask.maskName;
	}

	protected void SetReady(bool flag)
	{
		ready = flag;
		readyText.Text = flag ? "READY" : "NOT READY";
	}

	public override bool HandleFocusInDirection(Direction dir)
	{
		if (ready || choices.Count < 2 || (dir != Direction.LEFT && dir != Direction.RIGHT))
			return false;

		current = (current + (dir == Direction.RIGHT ? 1 : -1) + choices.Count) % choices.Count;
		SetMask();
		GameEngine.Instance.PlayClickSound();
		return true;
	}

	public override bool HandleSubmitPress()
	{
		if (!visible)
			return false;

		GameEngine.Instance.PlayClickSound();
		SetReady(!ready);
		if (ready)
			GUIController.Instance.CheckLocalGameStart();
		return true;
	}

	public override bool HandleBackPress()
	{
		bool anyReady = false;
		foreach (LocalSelectScreen screen in GUIController.Instance.LocalSelectScreen)
		{
			if (screen.IsPlayerReady())
			{
				screen.SetReady(false);
				anyReady = true;
			}
		}

		if (!anyReady)
		{
			GameEngine.Instance.DisableInput();
			GUIController.Instance.ShowMenuAfterFade();
		}
		return true;
	}
}
