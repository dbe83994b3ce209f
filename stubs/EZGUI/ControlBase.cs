// Stand-in for the part EZ GUI's button controls (UIButton, UIButton3D) share: control state,
// tint, the method to invoke, and the mouse events, which go to the game's GUI controller
// (UIManager.instance.guiInterface) as OnButtonOver/OnButtonOff/OnButtonDown/OnButtonUp(GameObject).
using UnityEngine;

public abstract class ControlBase : MonoBehaviour
{
    public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke;
    public Color color = Color.white;
    [SerializeField] CONTROL_STATE m_ctrlState = CONTROL_STATE.NORMAL;

    public CONTROL_STATE controlState { get { return m_ctrlState; } }
    public bool controlIsEnabled { get { return m_ctrlState != CONTROL_STATE.DISABLED; } }

    public void SetControlState(CONTROL_STATE state) { m_ctrlState = state; }
    public void SetColor(Color c) { color = c; }

    public void OnMouseEnter() { Forward("OnButtonOver"); }
    public void OnMouseExit() { Forward("OnButtonOff"); }
    public void OnMouseDown() { Forward("OnButtonDown"); }
    // A click (let go over the button) also invokes its method, as EZ GUI does; keys press
    // through the game's FocusedButton instead.
    public void OnMouseUp()
    {
        Forward("OnButtonUp");
        if (Cursor.visible && !UIManager.instance.blockInput && controlIsEnabled && scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
            scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
    }

    void Forward(string message)
    {
        var gui = UIManager.instance.guiInterface as Component;
        if (gui != null) gui.SendMessage(message, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
