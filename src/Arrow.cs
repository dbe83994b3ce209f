/*
 * Shows a UI arrow that follows a world transform. track stores the target and offset and brings
 * the panel in, and each Update maps the target's position plus the offset to UI space through the
 * game engine. Hiding dismisses the panel and destroys the object 0.2 s later, and a scheduled
 * hide fires from Update.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {

	protected Transform trackedTransform;
	protected Vector3 trackingDelta;
	protected float hideTime;
	protected bool shouldHide;
	protected bool visible;
	private Vector3 pos;
	private GameEngine gameE;

	public PackedSprite	sprite;
	public Color specialColor;
	protected bool special;
	public UIPanel panel;
	
	
	public void track(Transform tr, Vector3 delta)
	{
		trackedTransform = tr;
		trackingDelta = delta;
		panel.BringIn ();
		visible = true;
		gameE = GameEngine.Instance;
	}
	
	public void setSpecial()
	{
		sprite.SetColor(specialColor);
		special = true;
	}

	public void setColor (Color cl)
	{
	}
	
	public void hide()
	{
		panel.Dismiss ();
		visible = false;
		Destroy(this.gameObject, 0.2f);
	}
	
	public void hideScheduled(float timeout)
	{
		// Special arrows ignore scheduled hides, so only a direct hide call removes them.
		if (!special)
		{
			shouldHide = true;
			hideTime = Time.time + timeout;
		}
	}
	
	public bool isVisible()
	{
		return visible;
	}

	private void Update () {
		
		if (shouldHide && (Time.time - hideTime > 0))
		{
			shouldHide = false;
			hide();
		}
		
		if (trackedTransform != null)
		{
			pos = trackedTransform.position + trackingDelta;
			pos = gameE.convertFromWorld(pos);
			transform.position = pos;
		}
	}
}
