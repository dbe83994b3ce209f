using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The masks: one entry per mask prefab, viewed one at a time (left/right), with a copy of the
/// viewed mask's model under maskParent. Buttons: 0 Select, 1 Back.
/// Masks unlock by themselves (the engine does it once the coins collected reach the price);
/// here an unlocked mask can be selected.
/// </summary>
public class ShopScreen : GameScreen {

	public Transform maskParent;
	public SpriteText nameText;
	public SpriteText mocText;
	public SpriteText stateText;

	protected List<Mask> masks = new List<Mask>();
	protected List<MaskState> states = new List<MaskState>();
	protected int current;
	protected Mask shownMask;
	protected GameEngine gameEngine;
	protected Camera guiCamera;

	public void init(List<Mask> masks, GameEngine gameE, Camera guiCamera)
	{
		this.masks = new List<Mask>(masks);
		gameEngine = gameE;
		this.guiCamera = guiCamera;
		RefreshStates();
	}

	/// <summary>
	/// The selected mask counts as selected even if it is not in the unlocked list (the
	/// starting mask).
	/// </summary>
	protected void RefreshStates()
	{
		int selected = SaveManager.GetIntValue(IntKeys.SelectedMask);
		states.Clear();
		for (int i = 0; i < masks.Count; i++)
		{
			int id = masks[i].maskId;
			if (id == selected)
				states.Add(MaskState.SELECTED);
			else if (SaveManager.IsMaskUnlocked(id))
				states.Add(MaskState.UNLOCKED);
			else
				states.Add(MaskState.LOCKED_COINS);
		}
	}

	public override void show()
	{
		Prepare();
		base.show();
	}

	public override void ShowNow()
	{
		Prepare();
		base.ShowNow();
	}

	/// <summary>
	/// States are read again, since masks may have been unlocked since the last visit; the view
	/// opens on the selected mask.
	/// </summary>
	protected void Prepare()
	{
		RefreshStates();
		current = Mathf.Max(0, states.IndexOf(MaskState.SELECTED));
		GUIController.Instance.updateTotalMoney((int)SaveManager.GetULongValue(ULongKeys.TotalCollectedMasks));
		ShowCurrent();
	}

	public override void hide()
	{
		base.hide();
		ClearShownMask();
	}

	public override void hideNow()
	{
		base.hideNow();
		ClearShownMask();
	}

	protected void ClearShownMask()
	{
		if (shownMask != null)
			Destroy(shownMask.gameObject);
		shownMask = null;
	}

	protected void ShowCurrent()
	{
		ClearShownMask();
		if (masks.Count == 0)
			return;

		Mask mask = masks[current];
		shownMask = (Mask)Instantiate(mask, maskParent);
		shownMask.transform.localPosition = Vector3.zero;
		shownMask.gameObject.SetActive(true);
		if (guiCamera != null)
			EnvironmentFactory.SetLayer(shownMask.gameObject, guiCamera.gameObject.layer);

		nameText.Text = mask.maskName;
		mocText.Text = "POWER " + mask.moc;
		stateText.Text = StateName(states[current]);
	}

	protected string StateName(MaskState state)
	{
		switch (state)
		{
			case MaskState.SELECTED: return "SELECTED";
			case MaskState.UNLOCKED: return "UNLOCKED";
			default: return "LOCKED";
		}
	}

	protected void Move(int step)
	{
		if (masks.Count < 2)
			return;
		current = (current + step + masks.Count) % masks.Count;
		ShowCurrent();
	}

	public void OnSelect()
	{
		if (masks.Count == 0)
			return;

		Mask mask = masks[current];
		if (states[current] == MaskState.LOCKED_COINS)
		{
			ulong total = SaveManager.GetULongValue(ULongKeys.TotalCollectedMasks);
			// The engine unlocks a mask at the end of a round, so a total already past the price
			// only waits for that.
			if (total >= (ulong)Mathf.Max(0, mask.price))
				stateText.Text = "LOCKED - UNLOCKS AT THE END OF THE NEXT ROUND";
			else
				stateText.Text = string.Format("LOCKED - NEEDS {0} COINS, YOU HAVE {1}", mask.price, total);
			return;
		}
		if (states[current] == MaskState.SELECTED)
			return;

		int prev = states.IndexOf(MaskState.SELECTED);
		if (prev >= 0)
			states[prev] = MaskState.UNLOCKED;
		states[current] = MaskState.SELECTED;

		SaveManager.SetIntValue(IntKeys.SelectedMask, mask.maskId);
		SaveManager.Save();
		GameManager.Instance.SetPlayerMaskID(0, mask.maskId);
		stateText.Text = StateName(MaskState.SELECTED);
	}

	public void OnBack()
	{
		GUIController.Instance.hideShop();
		GUIController.Instance.showStart();
		// 2 is the Masks button in the start screen's buttons list.
		GUIController.Instance.ChangeFocusInCurrentScreen(2);
	}

	public override bool HandleFocusInDirection(Direction dir)
	{
		if (dir == Direction.LEFT || dir == Direction.RIGHT)
		{
			Move(dir == Direction.RIGHT ? 1 : -1);
			return masks.Count > 1;
		}
		return base.HandleFocusInDirection(dir);
	}

	public override bool HandleBackPress()
	{
		if (visible)
			OnBack();
		return true;
	}
}
