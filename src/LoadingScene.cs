/*
 * Runs the loading screen: Start waits two frames, plays a fade, loads the level additively with
 * activation held back, then makes the game scene active, fades back in and deactivates the parent
 * object. Meanwhile Update scrolls the background texture vertically.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour {

	public string levelName;
	AsyncOperation async;

	public UIPanel backgroundRenderer;
	public Animation fadePanelAnim;
	public GameObject paretnObj; 

	private Renderer backRenderer;
	private float animateTime = 0;
	private bool isFading;
	private float shiftSpeed = 0.1f;

	public void AnimateBackground(Renderer bakground, float speed) {
		
		animateTime += Time.deltaTime * speed;
		// Wrapping keeps the offset within 0 to 1, so at shiftSpeed 0.1 one loop takes about 10
		// seconds.
		if (animateTime > 1.0f) {
			animateTime -= 1.0f;
		}
		
		bakground.material.SetTextureOffset ("_MainTex", new Vector2(0.0f, animateTime));
	}

	void Awake () {

		backRenderer = backgroundRenderer.GetComponent<Renderer>();

		isFading = false;
		
	}

	IEnumerator Start ()
	{
		yield return null;
		yield return null;

		fadePanelAnim.Play ("Fade_Loading");
		yield return new WaitForSeconds (0.3f);
		async = SceneManager.LoadSceneAsync (levelName, LoadSceneMode.Additive);
		async.allowSceneActivation = false;
		while (!async.isDone)
		{
			// While allowSceneActivation is false Unity holds progress at 0.9, so reaching it
			// means loading is done, and isFading makes sure activation is released only once.
			if (async.progress >= 0.9f && !isFading)
			{
				isFading = true;
				async.allowSceneActivation = true;
			}
			yield return null;
		}

		SceneManager.SetActiveScene (SceneManager.GetSceneByName ("game"));
		fadePanelAnim.Play ("FadeIn_Loading");
		yield return new WaitForSeconds (0.3f);
		paretnObj.SetActive (false);
	}


	// Update is called once per frame
	void Update() {

		AnimateBackground(backRenderer, shiftSpeed);
	}
}
