/*
 * Shows a screen whose hand object makes exactly one full turn and then closes itself. After a 0.3
 * s pause the hand starts rotating, and the hide is timed to fall at the end of that turn.
 */
using UnityEngine;
using System.Collections;using System.Collections.Generic;

public class ContinueScreen : GameScreen
{
    public RotationgObject wskazowka;

    public override void show()
    {
        base.show();

        wskazowka.setInitSpeed(1f);
        wskazowka.transform.rotation = Quaternion.identity;
        StartCoroutine(scheduledRunWskazowka(0.3f));
        // The delay is the start pause plus the time for 360 degrees. For example, a rotateSpeed
        // of 90 gives 0.3 + 4 = 4.3 s.
        float t = 0.3f + Mathf.Abs(360 / wskazowka.rotateSpeed);
        StartCoroutine(scheduledHide(t));
    }

    IEnumerator scheduledHide(float time)
    {
        yield return new WaitForSeconds(time);
        // Closes the screen only if it is still open, so a screen that was already hidden is not
        // dismissed a second time.
        if (isVisible())
            dismissContinue();
    }

    public override void hide()
    {
        base.hide();
        wskazowka.rotating = false;
    }

    protected void dismissContinue()
    {
        hide();
    }

    IEnumerator scheduledRunWskazowka(float t)
    {
        yield return new WaitForSeconds(t);
        wskazowka.rotating = true;
    }
    
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
