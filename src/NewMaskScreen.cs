using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// "New mask unlocked" notice, shown over the end screen. It takes no input (it is not one of
/// GUIController's screens and has no buttons). Masks unlocked together are shown one after
/// another, each for showTime seconds.
/// </summary>
public class NewMaskScreen : GameScreen {

	public Transform maskParent;
	public SpriteText nameText;

	protected float showTime = 3f;
	protected Queue<Mask> waiting = new Queue<Mask>();
	protected Mask shownMask;
	protected float hideTime;

	public void ShowNewMask(Mask mask)
	{
		waiting.Enqueue(mask);
		if (!visible)
			ShowNext();
	}

	protected void ShowNext()
	{
		Mask mask = waiting.Dequeue();
		ClearShownMask();
		show();
		shownMask = (Mask)Instantiate(mask, maskParent);
		shownMask.transform.localPosition = Vector3.zero;
		shownMask.gameObject.SetActive(true);
		EnvironmentFactory.SetLayer(shownMask.gameObject, maskParent.gameObject.layer);
		nameText.Text = "NEW MASK: " + mask.maskName;
		hideTime = Time.time + showTime;
	}

	void Update()
	{
		if (visible && Time.time >= hideTime)
		{
			if (waiting.Count > 0)
				ShowNext();
			else
				hide();
		}
	}

	/// <summary>
	/// Only the panels: the screen has no focus to set.
	/// </summary>
	public override void show()
	{
		for (int i = 0; i < panels.Length; i++)
			panels[i].BringIn();
		visible = true;
	}

	public override void hide()
	{
		base.hide();
		ClearShownMask();
	}

	public override void hideNow()
	{
		base.hideNow();
		ClearShownMask();
	}

	protected void ClearShownMask()
	{
		if (shownMask != null)
			Destroy(shownMask.gameObject);
		shownMask = null;
	}
}
