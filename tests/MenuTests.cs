using System.Collections.Generic;
using TeamUtility.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void KeysSkipDisabledButtonsAndHideTheCursorWhichTheMouseBringsBackToHoverPressAndClick()
    {
        Boot();
        StartScreen start = GUIController.Instance.startPanel;
        // With MASKS (buttons[2]) disabled, the second Down goes from MULTIPLAYER straight to
        // OPTIONS, and MASKS is never focused.
        start.buttons[2].Disable();
        Press(KeyCode.DownArrow);
        int mark = Screen.Length;
        Press(KeyCode.DownArrow);
        Assert.Contains("[OPTIONS (focused)] shown", Since(mark));
        Assert.DoesNotContain("[MASKS (focused)]", Screen);
        Assert.False(Cursor.visible);

        // Key navigation hides the cursor; moving the mouse shows it again within 0.1 s.
        Input.MoveMouse(new Vector3(400f, 300f, 0f));
        Run(0.1f);
        Assert.True(Cursor.visible);
        UIButton help = start.buttons[4].button;
        start.buttons[5].button.OnMouseExit();
        Assert.False(start.buttons[5].IsFocused());
        help.OnMouseEnter();
        Assert.True(start.buttons[4].IsFocused());
        // Mouse down makes HELP active; mouse up clicks it, and half a second later it is back to
        // normal with the help screen open.
        help.OnMouseDown();
        Assert.Equal(ControlBase.CONTROL_STATE.ACTIVE, help.controlState);
        help.OnMouseUp();
        Run(0.5f);
        Assert.Equal(ControlBase.CONTROL_STATE.NORMAL, help.controlState);
        Assert.Equal(ScreenType.HELP_SCREEN, GUIController.Instance.CurrentScreenType);
        mark = Screen.Length;
        Press(KeyCode.Escape);
        Assert.Equal(ScreenType.START_SCREEN, GUIController.Instance.CurrentScreenType);
        Assert.Contains("[HELP (focused)] shown", Since(mark));

        // A FocusedButton with only a 3D button still disables, turning gray, and re-enables.
        FocusedButton only3d = new GameObject("Only 3D").AddComponent<FocusedButton>();
        only3d.button3d = only3d.gameObject.AddComponent<UIButton3D>();
        only3d.Disable();
        Assert.False(only3d.IsControlEnabled());
        Assert.Equal(Color.gray, only3d.button3d.color);
        only3d.Enable();
        Assert.True(only3d.IsControlEnabled());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OptionsSwitchMusicAndSoundsAndRevertDisplaySettingsUnlessKept()
    {
        Boot();
        SoundPlayer sound = GameEngine.Instance.soundEngine;
        Assert.True(sound.musicSource.isPlaying);
        // Three Downs from PLAY reach OPTIONS; each Return there toggles the focused setting, and
        // reading it back with a default of 1 shows that 0 was saved.
        for (int i = 0; i < 3; i++)
            Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Assert.Contains("[Options Screen] shown", Screen);
        Press(KeyCode.Return);
        Assert.Contains("[Music] MUSIC OFF", Screen);
        Assert.Equal(0, SaveManager.GetIntValue(IntKeys.MusicOn, 1));
        Assert.False(sound.musicSource.isPlaying);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Assert.Equal(0, SaveManager.GetIntValue(IntKeys.SoundsOn, 1));
        // After 1.2 s a click sound is requested, yet it does not play because sounds are off.
        Run(1.2f);
        GameEngine.Instance.PlayClickSound();
        Assert.False(sound.IsPlaying(ClipType.CLICK));

        // Down and RightArrow change the display setting, two more Downs and Return apply it, the
        // width drops to 1280 and the avatar moves, and the 10-second countdown then restores
        // 1920.
        Press(KeyCode.DownArrow);
        Press(KeyCode.RightArrow);
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Vector3 avatarPlace = GUIController.Instance.menuAvatar.transform.position;
        Press(KeyCode.Return);
        Assert.Equal(1280, UnityEngine.Screen.width);
        Assert.NotEqual(avatarPlace, GUIController.Instance.menuAvatar.transform.position);
        Assert.Contains("[Reverting In] Reverting to previous display\nsettings in 10 seconds", Screen);
        Run(10.5f);
        Assert.Equal(1920, UnityEngine.Screen.width);

        // The same change is applied again, but this time Right and Return in the prompt keep it,
        // so after 11 s the width stays at 1280.
        Press(KeyCode.UpArrow);
        Press(KeyCode.UpArrow);
        Press(KeyCode.RightArrow);
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        Run(11f);
        Assert.Equal(1280, UnityEngine.Screen.width);
        Press(KeyCode.Escape);
        Assert.True(GUIController.Instance.startPanel.isVisible());
        Assert.True(GUIController.Instance.startPanel.buttons[5].IsFocused());
    }

    [Fact]
    public void TheControlsHintShowsInThreeRoundsUntilTheThirdSteerAndBackPausesARound()
    {
        // Only keyboard axis entries are loaded, so the hint shows its keyboard part rather than
        // its pad part.
        List<AxisConfiguration> keyboardOnly = new List<AxisConfiguration>();
        foreach (AxisConfiguration entry in InputConfiguration.Entries)
            if (!entry.joystick)
                keyboardOnly.Add(entry);
        InputConfiguration.Load(keyboardOnly);
        Boot();
        HintScreen hint = GUIController.Instance.hintPanel[0];
        // Rounds 1 to 3 show the hint and raise ShowHint to 1, 2 and 3; round 4 starts with the
        // hint hidden and is left running for the pause check.
        for (int round = 1; round <= 4; round++)
        {
            Press(KeyCode.Return, 1f);
            Assert.Equal(round <= 3, hint.isVisible());
            Assert.Equal(System.Math.Min(round, 3), SaveManager.GetIntValue(IntKeys.ShowHint));
            if (round == 4)
                break;
            Assert.True(hint.keyboardHint.activeSelf);
            Assert.False(hint.padHint.activeSelf);
            // Right and then Left keep the hint up; the third steer, Right again, hides it.
            Press(KeyCode.RightArrow, 0.1f);
            Press(KeyCode.LeftArrow, 0.1f);
            Assert.True(hint.isVisible());
            Press(KeyCode.RightArrow, 0.1f);
            Assert.False(hint.isVisible());
            RunUntil(() => GUIController.Instance.CurrentScreenType == ScreenType.END_SCREEN, 120f);
            Run(1.5f);
        }

        // Escape pauses round 4: a time scale of 0 freezes the bend for a full second, and Escape
        // again resumes at scale 1.
        Press(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GUIController.Instance.pauseScreen.isVisible());
        float bend = EnvironmentFactory.GetEnvironment(PlayerID.One).GetCurrentBendFactor();
        Run(1f);
        Assert.Equal(bend, EnvironmentFactory.GetEnvironment(PlayerID.One).GetCurrentBendFactor());
        Press(KeyCode.Escape);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GUIController.Instance.pauseScreen.isVisible());
    }

    [Fact]
    public void TheContinueScreenTurnsItsHandOnceThenClosesItself()
    {
        // A continue screen is put together by hand with one panel, no buttons and a
        // RotationgObject as its wskazowka.
        ContinueScreen screen = new GameObject("Continue").AddComponent<ContinueScreen>();
        screen.panels = new[] { screen.gameObject.AddComponent<UIPanel>() };
        screen.buttons = new List<FocusedButton>();
        screen.wskazowka = SceneParts.Add<RotationgObject>("Hand", screen.transform);
        screen.show();
        // At 2.3 s the hand has turned about half way and the screen is still up; by 4.5 s the
        // screen has hidden itself and the hand has stopped.
        Run(2.3f);
        Assert.InRange(screen.wskazowka.transform.localEulerAngles.z, 170f, 190f);
        Assert.True(screen.isVisible());
        Run(2.2f);
        Assert.False(screen.isVisible());
        Assert.False(screen.wskazowka.rotating);
        Assert.Contains("[Continue] hidden", Screen);
    }

    [Fact]
    public void TheShopListsEveryMaskAndARoundThatUnlocksOneAnnouncesIt()
    {
        Boot();
        // The player starts with 9 collected, one short of the 10 the CAT MASK needs, so choosing
        // it shows it as locked.
        SaveManager.SetULongValue(ULongKeys.TotalCollectedMasks, 9);
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Assert.Contains("[Masks Screen] shown", Screen);
        Assert.Contains("[Mask Name] PARTY MASK", Screen);
        Assert.Contains("[Mask State] SELECTED", Screen);
        Press(KeyCode.RightArrow);
        Assert.Contains("[Mask Name] CAT MASK", Screen);
        Press(KeyCode.Return);
        Assert.Contains("[Mask State] LOCKED - NEEDS 10 COINS, YOU HAVE 9", Screen);
        Press(KeyCode.Escape);
        Assert.True(GUIController.Instance.startPanel.buttons[2].IsFocused());

        // Two Ups return to PLAY; the round that follows ends with mask 1 unlocked and announced
        // as CAT MASK.
        Press(KeyCode.UpArrow);
        Press(KeyCode.UpArrow);
        Press(KeyCode.Return, 1f);
        RunUntil(() => GUIController.Instance.CurrentScreenType == ScreenType.END_SCREEN, 120f);
        Assert.True(SaveManager.IsMaskUnlocked(1));
        Assert.Contains("[NEW MASK!] shown", Screen);
        Assert.Contains("[New Mask Name] NEW MASK: CAT MASK", Screen);

        // Escape leads back to the menu and on into the shop, where CAT MASK can now be selected;
        // the next round puts it on player one.
        Press(KeyCode.Escape, 1f);
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        Assert.Equal(1, SaveManager.GetIntValue(IntKeys.SelectedMask));
        Press(KeyCode.Escape);
        Press(KeyCode.UpArrow);
        Press(KeyCode.UpArrow);
        Press(KeyCode.Return, 1f);
        Assert.Equal("CAT MASK", EnvironmentFactory.GetEnvironment(PlayerID.One).getPlayer().rotateMask.GetComponentInChildren<Mask>().maskName);
        Assert.Empty(Engine.Exceptions);
    }
}
