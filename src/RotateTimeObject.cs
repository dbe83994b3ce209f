/*
 * Swings the object's local Z rotation between +rotateAngle and -rotateAngle forever. Each
 * LeanTween rotation lasts rotateTime*4 with quadratic easing and starts the opposite one when it
 * completes, and startUp picks the first target.
 */
using UnityEngine;

public class RotateTimeObject : MonoBehaviour {

	protected float rotateStart;
	protected bool rotateLeft;
	public float rotateTime = 0.5f;
	public float rotateAngle = 20;
	public bool startUp = true;
	
	void Start () {
		
		rotateStart = Time.time - rotateTime/2;
		// Clears earlier tweens on the object so that two chains never run at once.
		LeanTween.cancel (gameObject);
		if (startUp)
			DoRotation1();
		else
			onCompleteRotation1 ();
	}
	
	public void onCompleteRotation1 ()
	{
		LeanTween.rotateLocal (gameObject, new Vector3(0,0, -rotateAngle), rotateTime*4).setEase(LeanTweenType.easeInOutQuad).setOnComplete(DoRotation1);
	}

	public void DoRotation1()
	{
		LeanTween.rotateLocal (gameObject, new Vector3(0,0, rotateAngle), rotateTime*4).setEase(LeanTweenType.easeInOutQuad).setOnComplete(onCompleteRotation1);
	}
}
