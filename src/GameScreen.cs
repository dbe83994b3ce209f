/*
 * Base for menu screens: a set of UIPanels shown and hidden together, with a focus model over the
 * buttons list that tracks one current button. show and ShowNow clear the focus of every button
 * and focus index 0. HandleFocusInDirection moves the focus through FocusedButton.GetNextButton,
 * and HandleSubmitPress presses the focused button. GUIController calls these for whichever screen
 * is current.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GameScreen : MonoBehaviour {
	
	public UIPanel[] panels;
    public GameObject buttonToFocus; 

	protected bool visible = false;
    public List<FocusedButton> buttons;
	protected FocusedButton currentFocusBtn;
    /// <summary>
    /// Only the first panel gets deactivateAllOnDismiss set, just before it is dismissed.
    /// </summary>
    public bool shouldBeDeactivated = true;

	
	protected string prevTitle = string.Empty;

	protected IEnumerator scheduledHide(float t)
	{
		yield return new WaitForSeconds( t );
		hide();
	}

	public void storePreviousTitle(string	type)
	{
		prevTitle = type;
	}
	
	public string getPreviousTitle()
	{
		return prevTitle;
	}
	
	public bool isVisible()
	{
		return visible;
	}
	
	/// <summary>
	/// Animated dismiss; hideNow does the same with the instant DismissBack.
	/// </summary>
	public virtual void hide()
	{
		visible = false;
        if (shouldBeDeactivated && panels.Length > 0) panels[0].deactivateAllOnDismiss = true;
        for (int i = 0; i < panels.Length; i++)
            panels[i].Dismiss();
	}

	public virtual void hideNow()
	{
		visible = false;
        if (shouldBeDeactivated && panels.Length > 0) panels[0].deactivateAllOnDismiss = true;
        for (int i = 0; i < panels.Length; i++)
            panels[i].DismissBack();
	}

	/// <summary>
	/// Null panels are skipped. With an empty buttons list nothing gets focused, and
	/// currentFocusBtn keeps whatever it held before.
	/// </summary>
	public virtual void show()
	{
        for (int i = 0; i < panels.Length; i++)
            if (panels[i] != null)
                panels[i].BringIn();

		visible = true;

        foreach (var item in buttons)
        {
            deFocus(item);
        }
        setFocus(0);
	}
    public virtual void ShowNow()
    {
        for (int i = 0; i < panels.Length; i++)
            if (panels[i] != null)
                panels[i].BringInBack();

        visible = true;


        foreach (var item in buttons)
        {
            deFocus(item);
        }
        setFocus(0);
    }

    /// <summary>
    /// Resets the focus and marks the screen visible without bringing in any panels.
    /// </summary>
    public void FakeShow()
    {
        foreach (var item in buttons)
        {
            deFocus(item);
        }
        setFocus(0);
        visible = true;
    }

    public void CurrentButtonDown()
    {
        {
            if (currentFocusBtn != null)
                currentFocusBtn.OnPressDown();
        }
    }

    public void CurrentButtonUp()
    {
        {
            if (currentFocusBtn != null)
                currentFocusBtn.OnPressUp();
        }
    }

    public void setCurrentFocusOff()
    {
        if (currentFocusBtn != null)
            currentFocusBtn.showFocus(false);
    }

    /// <summary>
    /// Buttons outside this screen's list are ignored, so hovering a foreign button leaves the
    /// focus alone.
    /// </summary>
    public virtual void setFocusOver(FocusedButton focusBtn)
    {
            if (buttons.Contains(focusBtn))
            {
                deFocusCurrent();
                setFocus(focusBtn);
            }
    }

    /// <summary>
    /// With an index at or past the end of the list, the old button loses its highlight but
    /// currentFocusBtn still points to it.
    /// </summary>
    public void setFocusOver(int ind)
    {
        deFocusCurrent();
        setFocus(ind);
    }

    public void setFocus(FocusedButton focusBtn)
    {
            if (buttons.Contains(focusBtn))
            {
                int ind = buttons.IndexOf(focusBtn);
                setFocus(ind);
            }
    }

	/// <summary>
	/// Indices at or beyond the list length are ignored; there is no check for a negative index.
	/// </summary>
	public void setFocus(int ind)
	{
        if (buttons.Count > ind)
        {
            currentFocusBtn = buttons[ind];
            currentFocusBtn.showFocus(true);
        } 
	}

	public void deFocusCurrent()
	{
        if (currentFocusBtn != null)
		    currentFocusBtn.showFocus(false);

	}

	protected void deFocus(FocusedButton focusBtn)
	{
            if (buttons.Contains(focusBtn))
            {
                int ind = buttons.IndexOf(focusBtn);
                deFocus(ind);
            }
	}
	
	protected void deFocus(int ind)
	{
        if (buttons.Count > ind)
            buttons[ind].showFocus(false);
	}

    /// <summary>
    /// Returns true when the focus moved, which tells GUIController to hide the cursor and count
    /// the input as consumed.
    /// </summary>
    public virtual bool HandleFocusInDirection(Direction dir)
    {
        if (currentFocusBtn != null)
        {
            var next = currentFocusBtn.GetNextButton(dir);
            if (next != null)
            {
                deFocusCurrent();
                setFocus(next);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Only a visible screen with a focused button consumes the submit.
    /// </summary>
    public virtual bool HandleSubmitPress()
    {
        if (visible && currentFocusBtn != null)
        {
            currentFocusBtn.handlePress();

            return true;
        }

        return false;
    }

    /// <summary>
    /// By default back is consumed with no action, so GUIController hides the cursor and stops
    /// processing input.
    /// </summary>
    public virtual bool HandleBackPress()
    {
        return true;
    }
}
