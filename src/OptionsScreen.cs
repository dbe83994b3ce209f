using UnityEngine;
using System.Collections;

/// <summary>
/// Sound and display settings. Buttons: 0 Music, 1 Sounds, 2 Resolution, 3 Fullscreen,
/// 4 Apply, 5 Back, 6 apply dialog No (revert), 7 apply dialog Yes (keep).
/// Music and sounds take effect at once; resolution and fullscreen only on Apply, which asks
/// through applyScreen whether to keep them.
/// </summary>
public class OptionsScreen : GameScreen {

	public SpriteText musicText;
	public SpriteText soundsText;
	public SpriteText resolutionText;
	public SpriteText fullscreenText;
	public ApplyScreen applyScreen;

	protected int resWidth, resHeight;
	protected bool fullscreen;
	protected int prevWidth, prevHeight;
	protected bool prevFullscreen;

	public override void show()
	{
		ReadDisplay();
		RefreshTexts();
		base.show();
	}

	public override void ShowNow()
	{
		ReadDisplay();
		RefreshTexts();
		base.ShowNow();
	}

	protected void ReadDisplay()
	{
		resWidth = Screen.width;
		resHeight = Screen.height;
		fullscreen = Screen.fullScreen;
	}

	protected void RefreshTexts()
	{
		musicText.Text = "MUSIC " + (IsOn(IntKeys.MusicOn) ? "ON" : "OFF");
		soundsText.Text = "SOUNDS " + (IsOn(IntKeys.SoundsOn) ? "ON" : "OFF");
		resolutionText.Text = "RESOLUTION " + resWidth + " x " + resHeight;
		fullscreenText.Text = "FULLSCREEN " + (fullscreen ? "ON" : "OFF");
	}

	protected bool IsOn(IntKeys key)
	{
		return SaveManager.GetIntValue(key, 1) == 1;
	}

	protected void Toggle(IntKeys key)
	{
		SaveManager.SetIntValue(key, IsOn(key) ? 0 : 1);
		SaveManager.Save();
	}

	public void OnMusic()
	{
		Toggle(IntKeys.MusicOn);
		// The sound player starts the menu music, or stops it when music is off.
		GameEngine.Instance.soundEngine.playMusic(MusicType.DEFAULT);
		RefreshTexts();
	}

	public void OnSounds()
	{
		Toggle(IntKeys.SoundsOn);
		RefreshTexts();
	}

	/// <summary>
	/// Steps through Screen.resolutions, wrapping at both ends; a size not in the list starts
	/// from its first entry.
	/// </summary>
	protected void ChangeResolution(int step)
	{
		Resolution[] list = Screen.resolutions;
		if (list.Length == 0)
			return;
		int ind = -1;
		for (int i = 0; i < list.Length; i++)
			if (list[i].width == resWidth && list[i].height == resHeight)
				ind = i;
		ind = ind < 0 ? 0 : (ind + step + list.Length) % list.Length;
		resWidth = list[ind].width;
		resHeight = list[ind].height;
		RefreshTexts();
	}

	public void OnResolution()
	{
		ChangeResolution(1);
	}

	public void OnFullscreen()
	{
		fullscreen = !fullscreen;
		RefreshTexts();
	}

	public void OnApply()
	{
		if (resWidth == Screen.width && resHeight == Screen.height && fullscreen == Screen.fullScreen)
			return;

		prevWidth = Screen.width;
		prevHeight = Screen.height;
		prevFullscreen = Screen.fullScreen;
		Screen.SetResolution(resWidth, resHeight, fullscreen);
		GUIController.Instance.positionElements();
		applyScreen.Show();
	}

	public void OnApplyYes()
	{
		applyScreen.Hide();
		setFocusOver(4);
	}

	/// <summary>
	/// Also called by applyScreen when its countdown runs out.
	/// </summary>
	public void OnApplyNo()
	{
		Screen.SetResolution(prevWidth, prevHeight, prevFullscreen);
		GUIController.Instance.positionElements();
		ReadDisplay();
		RefreshTexts();
		applyScreen.Hide();
		setFocusOver(4);
	}

	public void OnBack()
	{
		GUIController.Instance.hideOptions();
		// 5 is the Options button in the start screen's buttons list.
		GUIController.Instance.ChangeFocusInCurrentScreen(5);
	}

	/// <summary>
	/// With the apply dialog open, left/right switch its buttons (the screen's focus follows);
	/// otherwise left/right on the Resolution button step through the resolutions.
	/// </summary>
	public override bool HandleFocusInDirection(Direction dir)
	{
		bool horizontal = dir == Direction.LEFT || dir == Direction.RIGHT;
		if (applyScreen.IsVisible)
		{
			if (!horizontal)
				return false;
			applyScreen.SwitchButtons();
			setFocus(applyScreen.buttons[0].IsFocused() ? applyScreen.buttons[0] : applyScreen.buttons[1]);
			return true;
		}
		if (horizontal && currentFocusBtn == buttons[2])
		{
			ChangeResolution(dir == Direction.RIGHT ? 1 : -1);
			return true;
		}
		return base.HandleFocusInDirection(dir);
	}

	public override bool HandleSubmitPress()
	{
		if (visible && applyScreen.IsVisible)
		{
			GameEngine.Instance.PlayClickSound();
			applyScreen.OnButtonPress();
			return true;
		}
		return base.HandleSubmitPress();
	}

	public override bool HandleBackPress()
	{
		if (!visible)
			return true;

		if (applyScreen.IsVisible)
			OnApplyNo();
		else
			OnBack();
		return true;
	}
}
