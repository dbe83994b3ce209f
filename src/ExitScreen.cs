/*
 * A two-choice exit confirmation panel: Show activates it and hands focus to the first button
 * through mainScreen, SwitchButtons toggles the current index between 0 and 1, and OnButtonPress
 * quits only at index 1. Quitting disables input and starts a fade out whose completion callback
 * calls Application.Quit, while Hide returns focus to mainScreen.buttons[3].
 */
using UnityEngine;

public class ExitScreen : MonoBehaviour
{
	public StartScreen 	 mainScreen;
	
	public GameObject parentObj;
   	public FocusedButton[] buttons;
	
	int currentButton = 0;

	bool isVisible = false;
	public bool IsVisible {

        get { return isVisible; }
    }
    
    public void Show()
	{
		parentObj.SetActive(true);
        buttons[0].showFocus(false);
        buttons[1].showFocus(false);
        mainScreen.setFocusOver(buttons[0]);
        currentButton = 0;
		isVisible = true;
    }
    
     public void SwitchButtons()
    {
        buttons[currentButton].showFocus(false);
        if (currentButton == 0)
            currentButton = 1;
        else
            currentButton = 0;
        buttons[currentButton].showFocus(true);
    }
    
   	public void OnButtonPress()
    {  	
    	// Index 0 only closes the panel; Hide runs in both cases, after the quit fade has been
    	// started.
    	if (currentButton == 1) {
    		OnExit();	
    	}
    	
    	Hide();
    }
    
     public void OnYes()
    {  	
    	OnExit();
    	Hide();
    }
    
     public void OnNo()
    {  	
    	Hide();
    }

    public void Hide()
	{
		parentObj.SetActive(false);
        mainScreen.setFocusOver(mainScreen.buttons[3]);
		isVisible = false;
    }
    
    event UIPanelBase.TransitionCompleteDelegate onFadeInFinished;
    
    public void OnExit()
	{
		GameEngine.Instance.DisableInput();
	
		onFadeInFinished = OnExitFadeOut;
		GUIController.Instance.FadeOut(onFadeInFinished, false);
   	}

	void OnExitFadeOut(UIPanelBase panel, EZTransition transition)
	{	
		Application.Quit();
	}
}
