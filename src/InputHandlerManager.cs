/*
 * Merges Steam controller, joystick and TeamUtility axis and button input into direction and
 * confirm/cancel queries, either for one player or pooled across players One, Two and Four. Each
 * direction query checks three sources and returns true if any one passes its threshold. The
 * MenuDirection queries add a repeat delay: a true result flags that direction and player in
 * axisColdown. LateUpdate then clears the flag each frame once the direction is released, or once
 * it has been held for menuColdown seconds. Access goes through the lazily found or created
 * Instance.
 */
using UnityEngine;
using TeamUtility.IO;

public class InputHandlerManager : MonoBehaviour 
{
	private static InputHandlerManager instance;
    /// <summary>
    /// Looks for an existing component in the scene first and creates a new GameObject only when
    /// none is found; a created one starts with default field values, such as menuColdown 0.25.
    /// </summary>
    public static InputHandlerManager Instance
	{
		get
		{
			if (instance == null) 
			{
				instance =  FindObjectOfType(typeof(InputHandlerManager)) as InputHandlerManager;
	 
				if (instance == null) 
				{
					GameObject singleton = new GameObject("InputHandlerManager");
					instance = singleton.AddComponent<InputHandlerManager>();
				}
			}
			return instance;
		}
	}

    /// <summary>
    /// Seconds a held menu direction must wait before MenuDirectionPressed reports it again,
    /// measured in unscaled time.
    /// </summary>
    public float menuColdown = 0.25f;
    /// <summary>
    /// Both arrays are indexed [direction, player] and rely on Direction and PlayerID casting to
    /// 0..3.
    /// </summary>
    private bool[,] axisColdown = new bool[4,4];
    private float[,] currAxisTime = new float[4,4];
    
    /// <summary>
    /// Runs after the frame's Update calls, so a cooldown set during Update is first timed in the
    /// same frame.
    /// </summary>
    void LateUpdate()
    {
        UpdateAxisColdown();
    }

    /// <summary>
    /// For a flagged pair, releasing the direction clears it at once, while holding it accumulates
    /// time. For example, with menuColdown 0.25 at 60 fps, about 15 held frames pass before the
    /// flag clears and MenuDirectionPressed can fire again.
    /// </summary>
    private void UpdateAxisColdown()
    {
        for (int i = 0; i < 4; ++i)
        {
            for (int j = 0; j < 4; ++j)
            {
                if (axisColdown[j, i])
                {
                    if (DirectionPressed((Direction)j, (PlayerID)i) == false)
                    {
                        ResetAxisColdown((Direction)j, (PlayerID)i);
                    }
                    else
                    {
                        // Unscaled time keeps the repeat delay running while Time.timeScale is 0.
                        currAxisTime[j, i] += Time.unscaledDeltaTime;
                        if (currAxisTime[j, i] >= menuColdown)
                        {
                            ResetAxisColdown((Direction)j, (PlayerID)i);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restarts the timer at zero, so each new trigger waits the full menuColdown.
    /// </summary>
    private void SetAxisOnColdown(Direction dir, PlayerID playerId)
    {
        int idir = (int)dir;
        int iplayerId = (int)playerId;
        axisColdown[idir, iplayerId] = true;
        currAxisTime[idir, iplayerId] = 0.0f;
    }

    public void ResetAxisColdown(Direction dir, PlayerID playerId)
    {
        int idir = (int)dir;
        int iplayerId = (int)playerId;
        axisColdown[idir, iplayerId] = false;
        currAxisTime[idir, iplayerId] = 0.0f;
    }

    public void ResetAllAxisColdowns()
    {
        for (int i = 0; i < 4; ++i)
        {
            for (int j = 0; j < 4; ++j)
            {
                axisColdown[j, i] = false;
                currAxisTime[j, i] = 0.0f;
            }
        }
    }

    /// <summary>
    /// Each pooled direction helper ORs players One, Two and Four; a Direction outside the four
    /// cases yields false.
    /// </summary>
    public bool DirectionPressed(Direction dir)
    {
        switch (dir)
        {
            case Direction.LEFT:
                return LeftPressed();

            case Direction.RIGHT:
                return RightPressed();

            case Direction.UP:
                return UpPressed();

            case Direction.DOWN:
                return DownPressed();
        }
        return false;
    }

    public bool DirectionPressed(Direction dir, PlayerID playerId)
    {
        switch (dir)
        {
            case Direction.LEFT:
                return LeftPressed(playerId);

            case Direction.RIGHT:
                return RightPressed(playerId);

            case Direction.UP:
                return UpPressed(playerId);

            case Direction.DOWN:
                return DownPressed(playerId);
        }
        return false;
    }

    public bool MenuDirectionPressed(Direction dir)
    {
        // Fires only if no player's entry for this direction is flagged, so one player's pending
        // cooldown blocks the pooled query for everyone.
        if (!axisColdown[(int)dir, 0] && !axisColdown[(int)dir, 1] && !axisColdown[(int)dir, 2] && !axisColdown[(int)dir, 3])
        {

            bool result = DirectionPressed(dir);
            if (result)
            {
                // Flags the direction for the same three players the pooled check reads; each flag
                // then clears on its own in LateUpdate once that player is not holding the
                // direction.
                SetAxisOnColdown(dir, PlayerID.One);
                SetAxisOnColdown(dir, PlayerID.Two);
                SetAxisOnColdown(dir, PlayerID.Four);
            }
            return result;
        }

        return false;
    }

    public bool MenuDirectionPressed(Direction dir, PlayerID playerId)
    {
        // Reads and sets only this player's entry, so each player's repeat runs independently.
        if (!axisColdown[(int)dir, (int)playerId])
        {
            bool result = DirectionPressed(dir, playerId);

            if (result)
            {
                SetAxisOnColdown(dir, playerId);
            }

            return result;
        }

        return false;
    }

    public bool StartPressed(PlayerID playerId)
    {
        bool scStatus = false;
        // The Steam controller button is queried only while at least one Steam controller is
        // connected; otherwise only the TeamUtility Submit button counts.
        if (SteamControllerManager.Instance.controllerCount > 0)
        {
            scStatus = SteamControllerManager.Instance.IsButtonDown((int)playerId, ButtonID.Accept);
        }

        return scStatus || TeamUtility.IO.InputManager.GetButtonDown("Submit", playerId);
    }

    public bool StartPressed()
    {
        // Player Four is always checked; player One is added only while at least one joystick is
        // connected.
        if (TeamUtility.IO.InputAdapter.Instance.JoystickCount > 0)
        {
            return StartPressed(PlayerID.Four) || StartPressed(PlayerID.One);
        }
        return StartPressed(PlayerID.Four);
    }

    public bool BackPressed(PlayerID playerId)
    {
        bool scStatus = false;
        if (SteamControllerManager.Instance.controllerCount > 0)
        {
            scStatus = SteamControllerManager.Instance.IsButtonDown((int)playerId, ButtonID.Cancel);
        }

        return scStatus || TeamUtility.IO.InputManager.GetButtonDown("Cancel", playerId);
    }

    public bool BackPressed()
    {
        return BackPressed(PlayerID.One) || BackPressed(PlayerID.Two) || BackPressed(PlayerID.Four);
    }

    public bool LeftPressed(PlayerID playerId)
    {
        bool scStatus = false;
        if (SteamControllerManager.Instance.controllerCount > 0)
        {
            float x;
            float y = 0.0f;
            SteamControllerManager.Instance.GetAnalogActionData((int)playerId, SteamControllerManager.ECONTROLLERANALOGACTION.eControllerAnalogAction_Navigation, out x, out y);
            // The navigation stick counts only past 0.8 in magnitude: x = -0.5 is not a press,
            // while x = -0.85 is.
            if (x < -0.8f)
            {
                scStatus = true;
            }
        }

        bool isAxis = false;
        // The DPAD axis is read only when more joysticks are connected than the player's numeric
        // index, so a player whose id casts to 1 needs at least two.
        if (TeamUtility.IO.InputAdapter.Instance.JoystickCount > (int)playerId)
        {
            isAxis = TeamUtility.IO.InputManager.GetAxis("DPADHorizontal", playerId) < -0.8f;
        }

        // The Horizontal axis is checked for every player, whatever the joystick count.
        return scStatus || isAxis || TeamUtility.IO.InputManager.GetAxis("Horizontal", playerId) < -0.8f;
    }

    public bool LeftPressed()
    {
        return LeftPressed(PlayerID.One) || LeftPressed(PlayerID.Two) || LeftPressed(PlayerID.Four);
    }

    /// <summary>
    /// Takes the minimum of the three players' values, so the strongest leftward input wins: -0.3,
    /// 0 and -0.9 give -0.9.
    /// </summary>
    public float LeftInput()
    {
        float inputValue = Mathf.Min(LeftInput(PlayerID.One), LeftInput(PlayerID.Two));
        inputValue = Mathf.Min(inputValue, LeftInput(PlayerID.Four));
        return inputValue;
    }

    /// <summary>
    /// Returns the Steam stick x when it is below -0.01, otherwise -1 for a DPAD push past -0.8,
    /// otherwise a negative Horizontal value, otherwise 0.
    /// </summary>
    public float LeftInput(PlayerID playerId)
    {
        if (SteamControllerManager.Instance.controllerCount > 0)
        {
            float x;
            float y = 0.0f;
            SteamControllerManager.Instance.GetAnalogActionData((int)playerId, SteamControllerManager.ECONTROLLERANALOGACTION.eControllerAnalogAction_Navigation, out x, out y);
            // The small -0.01 threshold passes even a light stick tilt through as an analog value,
            // unlike the 0.8 threshold LeftPressed uses.
            if (x < -0.01f)
            {
                return x;
            }
        }

        bool isAxis = false;
        if (TeamUtility.IO.InputAdapter.Instance.JoystickCount > (int)playerId)
        {
            isAxis = TeamUtility.IO.InputManager.GetAxis("DPADHorizontal", playerId) < -0.8f;
        }

        // A DPAD push is reported as full deflection, not as its raw value.
        if (isAxis)
        {
            return -1;
        }

        if (TeamUtility.IO.InputManager.GetAxis("Horizontal", playerId) < 0)
        {
            return TeamUtility.IO.InputManager.GetAxis("Horizontal", playerId);
        }
        return 0;
    }

    public bool RightPressed(PlayerID playerId)
    {
        bool scStatus = false;
        if (SteamControllerManager.Instance.controllerCount > 0)
        {
            float x;
            float y = 0.0f;
            SteamControllerManager.Instance.GetAnalogActionData((int)playerId, SteamControllerManager.ECONTROLLERANALOGACTION.eControllerAnalogAction_Navigation, out x, out y);
            if (x > 0.8f)
            {
                scStatus = true;
            }
        }

        bool isAxis = false;
        if (TeamUtility.IO.InputAdapter.Instance.JoystickCount > (int)playerId)
        {
            isAxis = TeamUtility.IO.InputManager.GetAxis("DPADHorizontal", playerId) > 0.8f;
        }

        return scStatus || isAxis || TeamUtility.IO.InputManager.GetAxis("Horizontal", playerId) > 0.8f;
    }

    public bool RightPressed()
    {
        return RightPressed(PlayerID.One) || RightPressed(PlayerID.Two) || RightPressed(PlayerID.Four);
    }

    /// <summary>
    /// Maximum across players One, Two and Four, mirroring LeftInput so the strongest rightward
    /// value wins.
    /// </summary>
    public float RightInput()
    {
        float inputValue = Mathf.Max(RightInput(PlayerID.One), RightInput(PlayerID.Two));
        inputValue = Mathf.Max(inputValue, RightInput(PlayerID.Four));
        return inputValue;
    }

    /// <summary>
    /// Mirror of LeftInput(PlayerID), returning non-negative values with the same thresholds.
    /// </summary>
    public float RightInput(PlayerID playerId)
    {
        if (SteamControllerManager.Instance.controllerCount > 0)
        {
            float x;
            float y = 0.0f;
            SteamControllerManager.Instance.GetAnalogActionData((int)playerId, SteamControllerManager.ECONTROLLERANALOGACTION.eControllerAnalogAction_Navigation, out x, out y);
            if (x > 0.01f)
            {
                return x;
            }
        }

        bool isAxis = false;
        if (TeamUtility.IO.InputAdapter.Instance.JoystickCount > (int)playerId)
        {
            isAxis = TeamUtility.IO.InputManager.GetAxis("DPADHorizontal", playerId) > 0.8f;
        }

        if (isAxis)
        {
            return 1;
        }

        if (TeamUtility.IO.InputManager.GetAxis("Horizontal", playerId) > 0)
        {
            return TeamUtility.IO.InputManager.GetAxis("Horizontal", playerId);
        }
        return 0;
    }

    /// <summary>
    /// Steam navigation y, DPADVertical or Vertical above 0.8 counts as up; DownPressed reads the
    /// same sources for values below -0.8.
    /// </summary>
    public bool UpPressed(PlayerID playerId)
    {
        bool scStatus = false;
        if (SteamControllerManager.Instance.controllerCount > 0)
        {
            float x;
            float y = 0.0f;
            SteamControllerManager.Instance.GetAnalogActionData((int)playerId, SteamControllerManager.ECONTROLLERANALOGACTION.eControllerAnalogAction_Navigation, out x, out y);
            if (y > 0.8f)
            {
                scStatus = true;
            }
        }

        bool isAxis = false;
        if (TeamUtility.IO.InputAdapter.Instance.JoystickCount > (int)playerId)
        {
            isAxis = TeamUtility.IO.InputManager.GetAxis("DPADVertical", playerId) > 0.8f;
        }

        return scStatus || isAxis || TeamUtility.IO.InputManager.GetAxis("Vertical", playerId) > 0.8f;
    }

    public bool UpPressed()
    {
        return UpPressed(PlayerID.One) || UpPressed(PlayerID.Two) || UpPressed(PlayerID.Four);
    }

    public bool DownPressed(PlayerID playerId)
    {
        bool scStatus = false;
        if (SteamControllerManager.Instance.controllerCount > 0)
        {
            float x;
            float y = 0.0f;
            SteamControllerManager.Instance.GetAnalogActionData((int)playerId, SteamControllerManager.ECONTROLLERANALOGACTION.eControllerAnalogAction_Navigation, out x, out y);
            if (y < -0.8f)
            {
                scStatus = true;
            }
        }

        bool isAxis = false;
        if (TeamUtility.IO.InputAdapter.Instance.JoystickCount > (int)playerId)
        {
            isAxis = TeamUtility.IO.InputManager.GetAxis("DPADVertical", playerId) < -0.8f;
        }

        return scStatus || isAxis || TeamUtility.IO.InputManager.GetAxis("Vertical", playerId) < -0.8f;
    }

    public bool DownPressed()
    {
        return DownPressed(PlayerID.One) || DownPressed(PlayerID.Two) || DownPressed(PlayerID.Four);
    }
}
