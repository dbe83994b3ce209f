/*
 * Polls Steam Input each frame and turns it into per-controller button and axis snapshots that the
 * rest of the game reads through static helpers. SteamControllerState holds one controller's
 * snapshot. The manager owns sixteen of them plus the matching Steam handles, all created by
 * InitializeController, which the Instance getter triggers. Update then refreshes the
 * connected-controller list and, when any are connected, GetControllersData reads digital and
 * analog actions and derives press and release edges from the previous frame. Steam controller
 * slots are numbered after Unity's joysticks, so player indices are offset by the joystick count.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SteamControllerState
{
    /// <summary>
    /// The first index is the ButtonID value. The second is a column, filled by GetControllersData:
    /// 0 held now, 1 pressed this frame, 2 released this frame, 3 held last frame.
    /// </summary>
    public bool[,] buttonState = new bool[4, 4];
    public bool moveDataReceived = false;
    public bool slideDataReceived = false;

    public float axisHoriz = 0.0f;
    public float axisVert = 0.0f;
    public float slideAxisHoriz = 0.0f;
    public float slideAxisVert = 0.0f;
    public bool slidePressed = false;
    public SlideDir lastSlideDir = SlideDir.Unknown;
    public float startX = 0f;
    public float startY = 0f;
    public float prevX = 0f;
    public float prevY = 0f;


    public SteamControllerState()
    {
    }

    /// <summary>
    /// Checks only column 0, so a button that stays held counts as input every frame, not just on
    /// its press.
    /// </summary>
    public bool AnyInput()
    {
        for (int i = 0; i < 4; i++)
        {
            if (buttonState[i, 0])
                return true;
        }
        return false;
    }

    public bool GetButtonState( ButtonID buttonID, SteamButtonState state )
    {
        return buttonState[ (int)buttonID, (int)state ];
    }
    public bool IsButtonDown(ButtonID buttonID)
    {
        return buttonState[(int)buttonID, 1];
    }
    public bool IsButtonUp(ButtonID buttonID)
    {
        return buttonState[(int)buttonID, 2];
    }

    /// <summary>
    /// Leaves moveDataReceived, slideDataReceived, slidePressed and the start and previous
    /// coordinates unchanged.
    /// </summary>
    public void Clear()
    {
        for ( int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
                buttonState[i,j] = false;
        }

        axisHoriz = 0f;
        axisVert = 0f;
        slideAxisHoriz = 0f;
        slideAxisVert = 0f;
        lastSlideDir = SlideDir.Unknown;
    }
}

public class SteamControllerManager : MonoBehaviour
{
    static private SteamControllerManager _instance = null;

    public SteamControllerState[] controllerState = null;

    const float MIN_SLIDE_DIST = 0.3f;

    /// <summary>
    /// One instance is shared by every fallback return, so writes to it are seen by every later
    /// fallback caller.
    /// </summary>
    private static SteamControllerState _nullSteamControllerState = new SteamControllerState();
    private static string[] _nullSteamJoysticNames = new string[0];

    protected bool bInitialized = false;

    protected Steamworks.ControllerHandle_t[] handles;
    public Steamworks.ControllerHandle_t m_ActiveControllerHandle;
    protected Steamworks.ControllerActionSetHandle_t[] m_ControllerActionSetHandles;
    public Steamworks.ControllerDigitalActionHandle_t[] m_ControllerDigitalActionHandles;
    public Steamworks.ControllerAnalogActionHandle_t[] m_ControllerAnalogActionHandles;
    public int controllerCount;

    /// <summary>
    /// Finds the manager on first access and initializes Steam input, also when Awake has already
    /// set _instance; a failed start is tried again on the next access. Until it succeeds the
    /// static helpers answer as if no controller were connected.
    /// </summary>
    public static SteamControllerManager Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<SteamControllerManager>();
            }
            if(_instance != null)
            {
                _instance.InitializeController();
            }
          
            return _instance;
        }
    }

    /// <summary>
    /// With no manager, or before Steam input is initialized, this returns one shared empty state
    /// instead of null. The index is not range-checked.
    /// </summary>
    public static SteamControllerState GetControllerState( int controller )
    {
        if ( _instance == null || _instance.controllerState == null )
            return _nullSteamControllerState;

        return _instance.controllerState[controller];
    }

    /// <summary>
    /// Reads _instance directly rather than Instance, so it never triggers initialization; until
    /// then controllerCount is still 0 and the loop does not run.
    /// </summary>
    public static bool AnyInput()
    {
        if (_instance == null)
            return false;

        for (int i = 0; i < _instance.controllerCount; i++)
        {
            if (_instance.controllerState[i].AnyInput())
                return true;
        }
        return false;
    }

    public static SteamControllerState GetPlayerControllerState( int playerID )
    {
        if ( _instance == null )
            return null;

        // Example: with two Unity joysticks, playerID 3 maps to Steam slot 1, which is returned
        // only if at least two Steam controllers are connected; playerID 1 gives -1 and null.
        // Unlike GetControllerState, this returns null rather than the shared empty state.
        int steamControllerIndex = playerID - Input.GetJoystickNames().Length;
        if ( steamControllerIndex >= 0 && steamControllerIndex < _instance.controllerCount)
            return _instance.controllerState[steamControllerIndex];
        return null;
    }

    public int GetSteamControllerIndex()
    {
        // This is the first player index backed by a Steam controller, equal to the Unity joystick
        // count and matching the offset in GetPlayerControllerState; it is -1 when none are
        // connected.
        return controllerCount == 0 ? -1 : Input.GetJoystickNames().Length;
    }

    public static string[] GetSteamJoystickNames()
    {
        if ( _instance == null || _instance.controllerCount == 0 )
            return _nullSteamJoysticNames;

        return SteamControllerManager.SteamControllerNames;
    }

    /// <summary>
    /// Sixteen names, one per slot in handles and controllerState; GetActiveControllerList copies
    /// the first controllerCount of them into SteamControllerNames.
    /// </summary>
    protected static string[] STEAM_CONTROLLER_NAMES =
    {
        "Steam Controller 0",
        "Steam Controller 1",
        "Steam Controller 2",
        "Steam Controller 3",
        "Steam Controller 4",
        "Steam Controller 5",
        "Steam Controller 6",
        "Steam Controller 7",
        "Steam Controller 8",
        "Steam Controller 9",
        "Steam Controller 10",
        "Steam Controller 11",
        "Steam Controller 12",
        "Steam Controller 13",
        "Steam Controller 14",
        "Steam Controller 15"
    };
    public static string[] SteamControllerNames = new string[0];

    void Awake()
    {
        // Only records the instance; Steam input is set up later by the Instance getter.
        _instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        // Both this manager's Steam input and SteamManager must be initialized, otherwise handles
        // may still be null.
        if (!bInitialized)
            return;
        if (!SteamManager.Initialized)
            return;



        // RunFrame refreshes Steam's controller state before the connected list and the action
        // data are read.
        Steamworks.SteamController.RunFrame();
       controllerCount = Steamworks.SteamController.GetConnectedControllers(handles);

        m_ActiveControllerHandle = handles[0];

        // With zero controllers it stops here, leaving the states as GetActiveControllerList
        // cleared them.
        if (GetActiveControllerList() == 0)
            return;

        GetControllersData();

    }

    void OnDestroy()
    {
        if (!bInitialized)
            return;
    }

    public void InitializeController()
    {
        // Repeat calls return at once after a success; a failed Init leaves bInitialized false, so
        // the next Instance access tries again.
        if (bInitialized)
            return;

        if(Debugger.Platform)
        Debug.Log("Initialize SteamControllerManager");

        bInitialized = Steamworks.SteamController.Init();

        if (bInitialized == false)
        {
            Debug.Log("Theres no steam controllers present");
            return;
        }

        // Sixteen slots match the length of STEAM_CONTROLLER_NAMES and the clamp in
        // GetActiveControllerList.
        handles = new Steamworks.ControllerHandle_t[16];
        controllerState = new SteamControllerState[16];

        for (int i = 0; i < 16; i++)
            controllerState[i] = new SteamControllerState();

        // Array sizes equal the NumActions and NumSets members of the enums below, and each handle
        // is stored at its enum index. The strings are looked up by name in Steam's action
        // configuration.
        m_ControllerDigitalActionHandles = new Steamworks.ControllerDigitalActionHandle_t[4];
        m_ControllerActionSetHandles = new Steamworks.ControllerActionSetHandle_t[1];
        m_ControllerAnalogActionHandles = new Steamworks.ControllerAnalogActionHandle_t[1];

        m_ControllerActionSetHandles[(int)ECONTROLLERACTIONSET.eControllerActionSet_GameControls] = Steamworks.SteamController.GetActionSetHandle("GameControls");
        m_ControllerDigitalActionHandles[(int)ECONTROLLERDIGITALACTION.eControllerDigitalAction_MoveLeft] = Steamworks.SteamController.GetDigitalActionHandle("moveLeft");
        m_ControllerDigitalActionHandles[(int)ECONTROLLERDIGITALACTION.eControllerDigitalAction_MoveRight] = Steamworks.SteamController.GetDigitalActionHandle("moveRight");
        m_ControllerDigitalActionHandles[(int)ECONTROLLERDIGITALACTION.eControllerDigitalAction_Accept] = Steamworks.SteamController.GetDigitalActionHandle("accept");
        m_ControllerDigitalActionHandles[(int)ECONTROLLERDIGITALACTION.eControllerDigitalAction_Cancel] = Steamworks.SteamController.GetDigitalActionHandle("cancel");
        m_ControllerAnalogActionHandles[(int)ECONTROLLERANALOGACTION.eControllerAnalogAction_Navigation] = Steamworks.SteamController.GetAnalogActionHandle("Navigation");

        // Fills controllerCount and SteamControllerNames now, so the static helpers have them
        // before the first Update.
        Steamworks.SteamController.RunFrame();
        GetActiveControllerList();
    }

    protected int GetActiveControllerList()
    {
        // handles[0] is taken as the active handle even when nothing is connected.
        controllerCount = Steamworks.SteamController.GetConnectedControllers(handles);
        m_ActiveControllerHandle = handles[0];

        if (controllerCount == 0)
        {
            // The names array doubles as a record of the last count: a non-empty array means
            // controllers were present before, so states are cleared only on that change to none.
            if (SteamControllerManager.SteamControllerNames.Length != 0)
            {
                SteamControllerManager.SteamControllerNames = new string[0];
                for (int i = 0; i != controllerState.Length; i++)
                    controllerState[i].Clear();
            }
            return 0;
        }

        // Example: going from three controllers to two rebuilds the names as Steam Controller 0
        // and 1 and clears slots 2 to 15, so a disconnected slot does not keep stale presses.
        if (controllerCount != SteamControllerManager.SteamControllerNames.Length)
        {
            SteamControllerManager.SteamControllerNames = new string[controllerCount];
            Array.Copy(SteamControllerManager.STEAM_CONTROLLER_NAMES, SteamControllerManager.SteamControllerNames, controllerCount);

            for (int i = controllerCount; i != controllerState.Length; i++)
                controllerState[i].Clear();
        }

        return Mathf.Clamp(controllerCount, 0, STEAM_CONTROLLER_NAMES.Length);
    }

    private enum ECONTROLLERACTIONSET
    {
        eControllerActionSet_GameControls,
        eControllerActionSet_NumSets
    }

    public enum ECONTROLLERDIGITALACTION
    {
        eControllerDigitalAction_MoveLeft,
        eControllerDigitalAction_MoveRight,
        eControllerDigitalAction_Accept,
        eControllerDigitalAction_Cancel,
        eControllerDigitalAction_NumActions
    }
    public enum ECONTROLLERANALOGACTION
    {
        eControllerAnalogAction_Navigation,
        eControllerAnalogAction_NumActions
    }

    /// <summary>
    /// True only when the action is active in the current action set and also pressed.
    /// </summary>
    public bool BIsControllerActionActive(int controller, ECONTROLLERDIGITALACTION dwAction)
    {
        Steamworks.ControllerDigitalActionData_t pData = Steamworks.SteamController.GetDigitalActionData(handles[controller], m_ControllerDigitalActionHandles[(int)dwAction]);

        return (pData.bActive && pData.bState);
    }

    /// <summary>
    /// An inactive analog action reports false and zero on both axes.
    /// </summary>
    public bool GetAnalogActionData(int controller, ECONTROLLERANALOGACTION dwAction, out float posX, out float posY)
    {
        Steamworks.ControllerAnalogActionData_t pData = Steamworks.SteamController.GetAnalogActionData(handles[controller], m_ControllerAnalogActionHandles[(int)dwAction]);

        if (pData.bActive)
        {
            posX = pData.x;
            posY = pData.y;
            return true;
        }
        posX = 0f;
        posY = 0f;
        return false;
    }

    public bool IsButtonDown( int controllerId, ButtonID buttonID )
    {
        return controllerState[controllerId].IsButtonDown(buttonID);
    }
    public bool IsButtonUp(int controllerId, ButtonID buttonID)
    {
        return controllerState[controllerId].IsButtonUp(buttonID);
    }

    protected void GetControllersData()
    {
        // Only m_ActiveControllerHandle, the first connected controller, has the action set
        // activated here.
        Steamworks.SteamController.ActivateActionSet(m_ActiveControllerHandle, m_ControllerActionSetHandles[0]);
        // ButtonID values are cast straight to ECONTROLLERDIGITALACTION, so ButtonID needs at most
        // four members in the same order as the digital actions. Four is both the width of
        // buttonState and the size of the handle array.
        int numInputs = System.Enum.GetValues(typeof(ButtonID)).Length;
        
        for (int i = 0; i != controllerCount; i++)
        {
            for (int j = 0; j < numInputs; j++)
            {
                controllerState[i].buttonState[j, 0] = BIsControllerActionActive(i, (ECONTROLLERDIGITALACTION)j);
            }
            controllerState[i].axisHoriz = 0f;
            controllerState[i].axisVert = 0f;
            controllerState[i].slideAxisHoriz = 0f;
            controllerState[i].slideAxisVert = 0f;
            // Writes straight into the state's axis fields through out parameters; both stay zero
            // when the action is inactive.
            controllerState[i].moveDataReceived =
                GetAnalogActionData(i, ECONTROLLERANALOGACTION.eControllerAnalogAction_Navigation, out controllerState[i].axisHoriz, out controllerState[i].axisVert);
            controllerState[i].slidePressed = false;
            
            // Edges are found by comparing against column 3. Example: a button held across frames
            // as false, true, true, false gives column 1 true on the second frame and column 2
            // true on the fourth. Column 3 is written last, so both comparisons see last frame's
            // value.
            for (int j = 0; j < numInputs; j++)
            {
                controllerState[i].buttonState[j, 1] = controllerState[i].buttonState[j, 0] && !controllerState[i].buttonState[j, 3];
                controllerState[i].buttonState[j, 2] = !controllerState[i].buttonState[j, 0] && controllerState[i].buttonState[j, 3];
                controllerState[i].buttonState[j, 3] = controllerState[i].buttonState[j, 0];
            }
        }
    }

    /// <summary>
    /// Timings in microseconds for one haptic pulse pattern: on time, off time and repeat count.
    /// </summary>
    protected class RumbleData
    {
        public ushort usDurationMicroSec;
        public ushort usOffMicroSec;
        public ushort unRepeat;
    }

    /// <summary>
    /// Rumble indexes this by the RumbleType value, so the entry order must follow that enum.
    /// </summary>
    protected RumbleData[] rumbleData = new RumbleData[]
    {
        new RumbleData { usDurationMicroSec = 20000, usOffMicroSec = 20000, unRepeat = 10 },
        new RumbleData { usDurationMicroSec = 2000, usOffMicroSec = 0, unRepeat = 1 }
    };

    public int usDurationMicroSec = 12500;
    public int usOffMicroSec = 5100;
    public int unRepeat = 30;

    public bool bothTheSame = true;
    public int usDurationMicroSecRight = 12500;
    public int usOffMicroSecRight = 5100;
    public int unRepeatRight = 30;

    /// <summary>
    /// Minimum gap in unscaled seconds between BadMove pulses; the OnDied case does not check it.
    /// </summary>
    protected float TeleportRumbleDelta;
    private float lastRumble = 0f;
    
    public void Rumble( RumbleType rumbleType, int controller = -1 )
    {
        // A negative controller, including the default, targets slot 0.
        if (controller < 0)
            controller = 0;

        // handles stays null until InitializeController succeeds, so rumble is dropped before
        // then; a slot beyond the connected count still passes this check.
        if (handles == null || controller >= handles.Length)
            return;

        switch ( rumbleType )
        {
            case RumbleType.OnDied:
                // Both pads receive the same pattern, and the final 0 is the flags argument.
                Steamworks.SteamController.TriggerRepeatedHapticPulse(handles[controller], Steamworks.ESteamControllerPad.k_ESteamControllerPad_Left, rumbleData[(int)rumbleType].usDurationMicroSec, rumbleData[(int)rumbleType].usOffMicroSec, rumbleData[(int)rumbleType].unRepeat, 0);
                Steamworks.SteamController.TriggerRepeatedHapticPulse(handles[controller], Steamworks.ESteamControllerPad.k_ESteamControllerPad_Right, rumbleData[(int)rumbleType].usDurationMicroSec, rumbleData[(int)rumbleType].usOffMicroSec, rumbleData[(int)rumbleType].unRepeat, 0);
                break;
            case RumbleType.BadMove:
                // Uses unscaled time so that pausing or time scaling does not change the throttle.
                if ( Time.unscaledTime > lastRumble + TeleportRumbleDelta )
                {
                    lastRumble = Time.unscaledTime;
                    Steamworks.SteamController.TriggerRepeatedHapticPulse(handles[controller], Steamworks.ESteamControllerPad.k_ESteamControllerPad_Left, rumbleData[(int)rumbleType].usDurationMicroSec, rumbleData[(int)rumbleType].usOffMicroSec, rumbleData[(int)rumbleType].unRepeat, 0);
                    Steamworks.SteamController.TriggerRepeatedHapticPulse(handles[controller], Steamworks.ESteamControllerPad.k_ESteamControllerPad_Right, rumbleData[(int)rumbleType].usDurationMicroSec, rumbleData[(int)rumbleType].usOffMicroSec, rumbleData[(int)rumbleType].unRepeat, 0);
                }
                break;
        }

    }

    public void Shutdown()
    {
        // Steam controller input is shut down only if this manager initialized it.
        if (!bInitialized)
            return;

        Steamworks.SteamController.Shutdown();
    }
}
