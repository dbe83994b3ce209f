using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Main menu. The order of buttons is relied on elsewhere:
/// 0 Play, 1 Multiplayer, 2 Masks (shop), 3 Exit, 4 Help, 5 Options,
/// 6 Back (multiplayer), 7 Local, 8 Online, 9 exit dialog No, 10 exit dialog Yes.
/// The main buttons (0-5) and the multiplayer buttons (6-8) sit in two panels that replace
/// each other; the exit dialog's buttons belong to exitScreen.
/// </summary>
public class StartScreen : GameScreen {

	public Transform buttonsParent;
	public UIPanel mainButtons;
	public UIPanel multiButtons;
	public ExitScreen exitScreen;

	protected bool multiVisible = false;

	public void Initialize()
	{
		// A dismissed group goes inactive, so focus navigation and the mouse skip its buttons.
		mainButtons.deactivateAllOnDismiss = true;
		multiButtons.deactivateAllOnDismiss = true;
		multiButtons.gameObject.SetActive(false);
		exitScreen.parentObj.SetActive(false);
	}

	/// <summary>
	/// The screen always comes back with the main buttons; ShowMenuNow switches to the
	/// multiplayer ones afterwards when it returns from a multiplayer screen.
	/// </summary>
	public override void show()
	{
		SetButtonGroup(false, true);
		base.show();
	}

	/// <summary>
	/// Back from a local or online game (GameManager keeps its mode) the multiplayer buttons come
	/// back with that mode's button focused.
	/// </summary>
	public override void ShowNow()
	{
		SetButtonGroup(false, true);
		base.ShowNow();
		if (GameManager.Instance.GameMode != GameMode.Single)
		{
			ShowMultiButtonsNow();
			setFocusOver(GameManager.Instance.GameMode == GameMode.Local ? 7 : 8);
		}
	}

	protected void SetButtonGroup(bool multi, bool now)
	{
		multiVisible = multi;
		UIPanel showPanel = multi ? multiButtons : mainButtons;
		UIPanel hidePanel = multi ? mainButtons : multiButtons;
		if (now)
		{
			hidePanel.DismissBack();
			showPanel.BringInBack();
		}
		else
		{
			hidePanel.Dismiss();
			showPanel.BringIn();
		}
	}

	public void ShowMultiButtons()
	{
		SetButtonGroup(true, false);
		setFocusOver(7);
	}

	public void ShowMultiButtonsNow()
	{
		SetButtonGroup(true, true);
		setFocusOver(7);
	}

	public void HideMultiButtons()
	{
		SetButtonGroup(false, false);
		setFocusOver(1);
	}

	public void OnLocal()
	{
		GUIController.Instance.ShowOnlineSelectScreen(GameMode.Local);
	}

	public void OnOnline()
	{
		GUIController.Instance.ShowOnlineSelectScreen(GameMode.Online);
	}

	public void OnShop()
	{
		GUIController.Instance.hideStart();
		GUIController.Instance.showShop();
	}

	public void OnOptions()
	{
		GUIController.Instance.showOptions();
	}

	/// <summary>
	/// Options and the shop come up in the start screen's place (GUIController.showOptions,
	/// showShop) while it stays the current screen, so the keys go on to whichever shows.
	/// </summary>
	protected GameScreen Overlay()
	{
		GUIController gui = GUIController.Instance;
		if (gui.optionsScreen.isVisible())
			return gui.optionsScreen;
		if (gui.shopScreen.isVisible())
			return gui.shopScreen;
		return null;
	}

	public override bool HandleSubmitPress()
	{
		GameScreen overlay = Overlay();
		return overlay != null ? overlay.HandleSubmitPress() : base.HandleSubmitPress();
	}

	public override void setFocusOver(FocusedButton focusBtn)
	{
		GameScreen overlay = Overlay();
		if (overlay != null)
			overlay.setFocusOver(focusBtn);
		else
			base.setFocusOver(focusBtn);
	}

	public void OnHelp()
	{
		GUIController.Instance.showState(ScreenType.HELP_SCREEN);
	}

	public void OnExit()
	{
		exitScreen.Show();
	}

	/// <summary>
	/// With the exit dialog open only left/right count: they switch its buttons, and the
	/// screen's focus follows so Enter presses the highlighted one.
	/// </summary>
	public override bool HandleFocusInDirection(Direction dir)
	{
		if (Overlay() != null)
			return Overlay().HandleFocusInDirection(dir);
		if (exitScreen.IsVisible)
		{
			if (dir != Direction.LEFT && dir != Direction.RIGHT)
				return false;
			exitScreen.SwitchButtons();
			setFocus(exitScreen.buttons[0].IsFocused() ? exitScreen.buttons[0] : exitScreen.buttons[1]);
			return true;
		}
		return base.HandleFocusInDirection(dir);
	}

	public override bool HandleBackPress()
	{
		if (Overlay() != null)
			return Overlay().HandleBackPress();
		if (!visible)
			return true;

		if (exitScreen.IsVisible)
			exitScreen.OnNo();
		else if (multiVisible)
			HideMultiButtons();
		else
			OnExit();

		return true;
	}
}
