/*
 * Runs a yes/no confirmation dialog with a ten-second countdown that picks the "no" path by itself
 * if nobody answers. Show turns on the panel, restarts the countdown coroutine and puts focus on
 * button 0. SwitchButtons and OnButtonPress then act on that focused index, and both outcomes go
 * back to optionsScreen. Hide stops the countdown, so a dialog that was answered or closed never
 * fires the timeout.
 */
using UnityEngine;
using System.Collections;

public class ApplyScreen : MonoBehaviour {
	
	public OptionsScreen	optionsScreen;
	public GameObject		parentObj;
	
	public SpriteText		resetInText;
	
    public FocusedButton[]  buttons;
    private int             currentButton;
	
	private bool			isVisible;
	public bool				IsVisible { get { return isVisible; } }
	
	public void Show()
	{
		parentObj.SetActive(true);
		
		// The coroutine is started and stopped by its string name, which lets Hide stop it.
		// Stopping it first means a second Show restarts the countdown at 10 instead of running
		// two timers.
		StopCoroutine("Wait");
		StartCoroutine("Wait");
		
        buttons[0].showFocus(false);
        buttons[1].showFocus(false);
        // The focus index is reset to 0 here, so a newly shown dialog always starts on the button
        // that OnButtonPress maps to OnApplyNo.
        optionsScreen.setFocusOver(buttons[0]);
        currentButton = 0;
		
		isVisible = true;
	}

    public void SwitchButtons()
    {
        // Toggles between index 0 and index 1 only, so the buttons array needs at least two
        // entries.
        buttons[currentButton].showFocus(false);
        if (currentButton == 0)
            currentButton = 1;
        else
            currentButton = 0;

        buttons[currentButton].showFocus(true);
    }

    public void OnButtonPress()
    {
        if (currentButton == 0)
            optionsScreen.OnApplyNo();
        else
            optionsScreen.OnApplyYes();
    }
	
	public void Hide()
	{
		StopCoroutine("Wait");
		
		parentObj.SetActive(false);
		
		isVisible = false;
	}
	
	private IEnumerator Wait() 
	{
		int seconds = 10;
		
		float time = seconds;
		
		resetInText.Text = "Reverting to previous display" + "\n" + string.Format("settings in {0} seconds", seconds);
		do {
			yield return null;
			
			// Uses unscaled time so the countdown keeps running even when Time.timeScale is 0.
			time -= Time.unscaledDeltaTime;
			
			// Lowers the displayed number once each time a whole second has passed. For example,
			// when time first drops below 9, seconds becomes 9 and the text reads 9. When seconds
			// reaches 0 the text is left alone and the loop ends.
			if (time < seconds-1)
			{
				seconds--;
				
				
				if (seconds > 0)
				{
					resetInText.Text = "Reverting to previous display" + "\n" + string.Format("settings in {0} seconds", seconds);
				}
				
			}
		} while (time > 0);
		
		optionsScreen.OnApplyNo();
	}
}
