using System.Collections.Generic;
using Steamworks;
using TeamUtility.IO;
using UnityEngine;
using Xunit;

public class InputTests : GameTest
{
    /// <summary>
    /// Each test has a SteamControllerManager in the scene; the Steam test uses its Instance before
    /// booting.
    /// </summary>
    public InputTests()
    {
        new GameObject("SteamControllerManager").AddComponent<SteamControllerManager>();
    }

    [Fact]
    public void AHeldMenuDirectionRepeatsAfterTheCooldownAndAgainAtOnceAfterARelease()
    {
        InputHandlerManager input = InputHandlerManager.Instance;
        Input.SetKey(KeyCode.RightArrow, true);
        Engine.Step(Frame);
        Assert.True(input.MenuDirectionPressed(Direction.RIGHT));
        // A true answer starts a cooldown, so one frame later the held key reads false with or
        // without a player; after 0.25 s it repeats.
        Engine.Step(Frame);
        Assert.False(input.MenuDirectionPressed(Direction.RIGHT));
        Assert.False(input.MenuDirectionPressed(Direction.RIGHT, PlayerID.One));
        Run(0.25f);
        Assert.True(input.MenuDirectionPressed(Direction.RIGHT));

        // Releasing for one frame clears the cooldown, so pressing again counts at once.
        Input.SetKey(KeyCode.RightArrow, false);
        Engine.Step(Frame);
        Input.SetKey(KeyCode.RightArrow, true);
        Engine.Step(Frame);
        Assert.True(input.MenuDirectionPressed(Direction.RIGHT));

        Input.SetKey(KeyCode.RightArrow, false);
        Engine.Step(Frame);
        // The cooldown is kept per player and starts on the query itself: player two's second
        // query in the same frame is false, while player one, holding D, still gets its first.
        Input.SetKey(KeyCode.D, true);
        Input.SetKey(KeyCode.L, true);
        Engine.Step(Frame);
        Assert.True(input.MenuDirectionPressed(Direction.RIGHT, PlayerID.Two));
        Assert.False(input.MenuDirectionPressed(Direction.RIGHT, PlayerID.Two));
        Assert.True(input.MenuDirectionPressed(Direction.RIGHT, PlayerID.One));
    }

    [Fact]
    public void StartAndBackCountJoysticksOnlyWhenThereAreAnyAndSteeringTakesTheStrongestPlayer()
    {
        InputHandlerManager input = InputHandlerManager.Instance;
        Input.Press(KeyCode.F);
        Engine.Step(Frame);
        Assert.True(input.StartPressed());

        // Each axis entry is copied with its last argument false, which leaves InputAdapter
        // counting no joysticks.
        List<AxisConfiguration> noJoysticks = new List<AxisConfiguration>();
        foreach (AxisConfiguration e in InputConfiguration.Entries)
            noJoysticks.Add(new AxisConfiguration(e.player, e.name, e.positive, e.negative, false));
        InputConfiguration.Load(noJoysticks);
        Assert.Equal(0, InputAdapter.Instance.JoystickCount);
        Engine.Step(Frame);
        Input.Press(KeyCode.F);
        Engine.Step(Frame);
        // With no joysticks, the unqualified StartPressed ignores F, which still counts for player
        // one, but answers to Return.
        Assert.False(input.StartPressed());
        Assert.True(input.StartPressed(PlayerID.One));
        Input.Press(KeyCode.Return);
        Engine.Step(Frame);
        Assert.True(input.StartPressed());
        Input.Press(KeyCode.U);
        Engine.Step(Frame);
        Assert.True(input.BackPressed());

        Input.SetKey(KeyCode.A, true);
        Input.SetKey(KeyCode.RightArrow, true);
        Engine.Step(Frame);
        Assert.Equal(-1f, input.LeftInput());
        Assert.Equal(1f, input.RightInput());
        Assert.Equal(0f, input.LeftInput(PlayerID.Two));
    }

    [Fact]
    public void KeyboardAndMouseHandlersAnswerFromTheEnginesInput()
    {
        KeyboardInputHandler keys = new GameObject("Keys").AddComponent<KeyboardInputHandler>();
        MouseInputHandler mouse = new GameObject("Mouse").AddComponent<MouseInputHandler>();
        Input.Press(KeyCode.LeftArrow);
        Engine.Step(Frame);
        Assert.True(keys.leftPressed() && keys.leftHold());
        Assert.False(keys.rightPressed() || keys.rightHold() || keys.upPressed() || keys.downPressed());
        // Input.Press lasts one frame, so on the next step the handler reads neither press nor
        // hold.
        Engine.Step(Frame);
        Assert.False(keys.leftPressed() || keys.leftHold());

        Input.MoveMouse(new Vector3(1500f, 200f, 0f));
        Input.Press(KeyCode.Mouse0);
        Engine.Step(Frame);
        // A Mouse0 click with the pointer at x 1500, y 200 counts as right and up, never left or
        // down.
        Assert.True(mouse.rightPressed() && mouse.rightHold() && mouse.upPressed());
        Assert.False(mouse.leftPressed() || mouse.leftHold() || mouse.downPressed());
    }

    [Fact]
    public void ASteamControllerNavigatesStartsARoundAndRumblesOnABadLeanAndAFall()
    {
        Assert.False(SteamControllerManager.GetControllerState(0).AnyInput());
        SteamAPI.Init();
        SteamStandInController pad = SteamStandIn.ConnectController();
        Assert.Equal(1, SteamControllerManager.Instance.controllerCount);

        Boot();
        Engine.Step(Frame);
        SteamControllerManager controllers = SteamControllerManager.Instance;
        Assert.Equal(1, controllers.controllerCount);
        Assert.Equal(new[] { "Steam Controller 0" }, SteamControllerManager.GetSteamJoystickNames());

        // Accept reads as down only on its first frame and as up on the frame after release; on
        // the start screen, with PLAY focused, it starts a round.
        pad.SetDigital("accept", true);
        Engine.Step(Frame);
        Assert.True(controllers.IsButtonDown(0, ButtonID.Accept));
        Engine.Step(Frame);
        Assert.False(controllers.IsButtonDown(0, ButtonID.Accept));
        pad.SetDigital("accept", false);
        Engine.Step(Frame);
        Assert.True(controllers.IsButtonUp(0, ButtonID.Accept));
        Run(1f);
        Assert.Equal(GameState.PLAYING, GameEngine.Instance.CurrentState);

        // Full left on the Navigation stick bends the chain past −0.85; after letting go, the
        // round is left to end.
        pad.SetAnalog("Navigation", -1f, 0f);
        RunUntil(() => Env.GetCurrentBendFactor() < -0.85f, 5f);
        pad.SetAnalog("Navigation", 0f, 0f);
        RunUntil(() => Env.isEnded(), 10f);
        // Both a single pulse and ten-repeat pulses on each side pad must have been sent.
        Assert.Contains(pad.HapticPulses, p => p.repeat == 1);
        Assert.Contains(pad.HapticPulses, p => p.repeat == 10 && p.pad == ESteamControllerPad.k_ESteamControllerPad_Left);
        Assert.Contains(pad.HapticPulses, p => p.repeat == 10 && p.pad == ESteamControllerPad.k_ESteamControllerPad_Right);

        // Cancel is held as the pad disconnects; after one frame the count, the names and
        // controller 0's state are all empty, so the held button leaves nothing behind.
        pad.SetDigital("cancel", true);
        SteamStandIn.DisconnectController(pad);
        Engine.Step(Frame);
        Assert.Equal(0, controllers.controllerCount);
        Assert.Empty(SteamControllerManager.GetSteamJoystickNames());
        Assert.False(SteamControllerManager.GetControllerState(0).AnyInput());
    }
}
