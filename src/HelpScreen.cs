/*
 * Help screen that lines up its button group with the start panel's buttons when shown, and on
 * back returns to the start screen with button 4 focused.
 */
using UnityEngine;

public class HelpScreen : GameScreen {
	
	protected float animateTime = 0.0f;
    public Transform buttonsTransform;
	public float shiftSpeed = 0.05f;

	public override void show()
	{
		base.show();
        buttonsTransform.localPosition = GUIController.Instance.startPanel.buttonsParent.transform.localPosition;
	}

	public override void hide()
	{
		base.hide();
	}

    public void OnBack()
    {
        GameEngine.Instance.PlayClickSound();

		GUIController.Instance.showState(ScreenType.START_SCREEN);
		GUIController.Instance.ChangeFocusInCurrentScreen(4);
    }

    public override bool HandleBackPress()
    {
        base.HandleBackPress();
        OnBack();
        return true;
    }
	
}
