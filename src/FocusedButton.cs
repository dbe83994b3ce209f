/*
 * Wraps a 2D or 3D control for directional focus navigation, where each instance links to up,
 * down, left and right neighbors. Awake records the text color and builds the neighbor list,
 * GetNextButton walks that list past disabled or inactive neighbors, and showFocus brings in or
 * dismisses an optional panel. Disable and Enable gray out and restore the control and its text,
 * and handlePress or ForcePress runs the control's configured method by name, with an optional
 * click sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class FocusedButton : MonoBehaviour
{
	public UIButton button;
	public UIButton3D button3d;
	public UIPanel panel;
	public SpriteText buttonText;
	public FocusedButton upButton;
	public FocusedButton downButton;
	public FocusedButton leftButton;
	public FocusedButton rightButton;
	/// <summary>
	/// Neighbors in the order left, down, right, up; CheckButton indexes it with (int)Direction, so
	/// that enum's values select these slots 0 to 3.
	/// </summary>
	protected List<FocusedButton> focusDirection;
	protected bool focused;
	public bool dontNavigate = false;
	public bool playClick = true;
	
	/// <summary>
	/// Captured in Awake before any graying, so Enable can put the text back to its authored color
	/// rather than white.
	/// </summary>
	Color startTextColor = Color.white;
	
	void Awake()
	{
		if (buttonText != null) {
			startTextColor = buttonText.Color;
		}
		
		CreateFocusList();
	}
	
	public void CreateFocusList()
    {
        // The list copies the neighbor references present now; reassigning a neighbor field later
        // has no effect until this runs again.
        focusDirection = new List<FocusedButton>();
        focusDirection.Add(leftButton);
        focusDirection.Add(downButton);
        focusDirection.Add(rightButton);
        focusDirection.Add(upButton);
    }
    
    public FocusedButton GetNextButton(Direction dir)
    {
    	FocusedButton checkButton = CheckButton(this, this, dir);
    	return checkButton;
    }
    
   	/// <summary>
   	/// Follows links in one direction, recursing past each neighbor that is not enabled, and
   	/// returns the first enabled one, or null on a missing link or on coming back to the start.
   	/// Example: A right to B (disabled) right to C yields C; if B's right were A instead, the
   	/// result is null.
   	/// </summary>
   	FocusedButton CheckButton(FocusedButton startBtn, FocusedButton focusBtn, Direction dir)
    {
    	if (focusBtn == null)
    		return null;
    		
        FocusedButton nextFocusedButton= focusBtn.focusDirection[(int)dir];

		if (startBtn == nextFocusedButton)
        {
            return null;
        }

       

        if (nextFocusedButton != null)
        {
            if(!nextFocusedButton.IsControlEnabled())
            {
            	nextFocusedButton = CheckButton(startBtn, nextFocusedButton, dir);
            }
           
            return (nextFocusedButton);

        }

        return null;
    }

	
    public bool IsControlEnabled()
    {
    	bool controlEnabled = true;
    	// The 2D control wins when both are set; with neither, only the object's active state
    	// decides.
    	if (button != null) {
    		controlEnabled = button.controlIsEnabled;
        }
        else if (button3d != null) {
        	controlEnabled = button3d.controlIsEnabled;
        }
    	
       return (controlEnabled == true && gameObject.activeInHierarchy == true);

	}
	
	public void Disable()
	{
		if (button != null) {
    		button.SetControlState(UIButton.CONTROL_STATE.DISABLED);
    		button.SetColor(Color.gray);
        }
        else if (button3d != null) {
    		button3d.SetControlState(UIButton3D.CONTROL_STATE.DISABLED);
    		button3d.SetColor(Color.gray);
        }
        
        if (buttonText != null) {
        	buttonText.SetColor(Color.gray);
        }    
	}
	
	public void Enable()
	{
		if (button != null) {
			button.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			button.SetColor(Color.white);
		}
		else if (button3d != null) {
			button3d.SetControlState(UIButton3D.CONTROL_STATE.NORMAL);
			button3d.SetColor(Color.white);
		}
        
        if (buttonText != null) {
        	buttonText.SetColor(startTextColor);
        }   
	}
	
	public bool IsFocused()
	{
		return focused;
	}
	
	public void SetCursorOver()
	{
		if (button != null) {
    		if (IsControlEnabled() == true)
            	button.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }
        else if (button3d != null) {
            if (IsControlEnabled() == true)
            	button3d.SetControlState(UIButton3D.CONTROL_STATE.NORMAL);
        }
	}

    public virtual void showFocus(bool flag)
    {
        focused = flag;
        if (flag == true)
        {
			if (panel != null)
        	{
            	panel.BringIn();  
        	}
        }
        else
        {
        	// Losing focus also clears any held pressed look.
        	OnPressUp();
			if (panel != null)
        	{	
            	panel.Dismiss();
        	}
        }
    }

    /// <summary>
    /// A held press shows the control pressed; letting go shows it normal again, unless disabled.
    /// </summary>
    public void OnPressDown()
    {
        if (button != null) button.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
        else if (button3d != null) button3d.SetControlState(UIButton3D.CONTROL_STATE.ACTIVE);
    }

    public void OnPressUp()
    {
        if (!IsControlEnabled()) return;
        if (button != null) button.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        else if (button3d != null) button3d.SetControlState(UIButton3D.CONTROL_STATE.NORMAL);
    }

    public void handlePress()
    {
        // Unlike ForcePress, this acts only while focused and enabled.
        if (focused && IsControlEnabled())
        {
            OnPressUp();
    		if (button != null && button.scriptWithMethodToInvoke != null && button.methodToInvoke != null)
    		{
	       		if (playClick == true)
					GameEngine.Instance.PlayClickSound();
	          	// Calls the named method on the target script through Unity's Invoke with no
	          	// delay.
	          	button.scriptWithMethodToInvoke.Invoke(button.methodToInvoke, 0);
		    }
		    else if (button3d != null && button3d.scriptWithMethodToInvoke != null && button3d.methodToInvoke != null)
		    {
	    		if (playClick == true)
					GameEngine.Instance.PlayClickSound();
	    		button3d.scriptWithMethodToInvoke.Invoke(button3d.methodToInvoke, 0);
		    }
        }
    }
	
	public void ForcePress()
	{
		// No focus or enabled check here, so the configured method runs even on a disabled or
		// unfocused control.
		OnPressUp();
   		if (button != null && button.scriptWithMethodToInvoke != null && button.methodToInvoke != null)
   		{
        	if (playClick == true)
					GameEngine.Instance.PlayClickSound();
        	button.scriptWithMethodToInvoke.Invoke(button.methodToInvoke, 0);
	    }
	    else if (button3d != null && button3d.scriptWithMethodToInvoke != null && button3d.methodToInvoke != null)
	    {
    		if (playClick == true)
					GameEngine.Instance.PlayClickSound();
    		button3d.scriptWithMethodToInvoke.Invoke(button3d.methodToInvoke, 0);
	    }
	}
}
