/*
 * Hint panel that shows either the keyboard or the gamepad hint object; showHint records which
 * one, and show enables it, disables the other, then brings the panels in.
 */
using UnityEngine;

public class HintScreen : GameScreen {
	
	public GameObject keyboardHint;
	public GameObject padHint;

    /// <summary>
    /// Kept between calls, so a plain show reuses the last choice.
    /// </summary>
    private bool padIsOn;

	public override void show()
	{
        if (padIsOn)
        {
            keyboardHint.SetActive(false);
            padHint.SetActive(true);
        }
        else
        {
            keyboardHint.SetActive(true);
            padHint.SetActive(false);
        }
		
		base.show();
	}

    public void showHint(bool padIsOn)
    {  
        this.padIsOn = padIsOn;
        show();
    }

	public override void hide()
	{
		base.hide();
	}
}
