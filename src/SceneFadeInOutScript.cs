/*
 * Fades a full-screen sprite to a tint colour while slowing game time, and back to clear while
 * restoring it. FadeIn and FadeOut only set flags and clear each other, so at most one fade runs.
 * Update then steps that fade each frame, but only while the game has started and is not over.
 * Each step also fires a camera animator trigger and forces the orthographic size to 10.
 */
using UnityEngine;

public class SceneFadeInOutScript : MonoBehaviour {
	float fadeSpeed = 8f;
	public Color black;
	
	private static SceneFadeInOutScript instance;
	private bool fadeIn;
	private bool fadeOut;
	private float tClear;
	private float tBlack;
	float timeScaleLow = 0.1f;
	SpriteRenderer renderer;
	Animator cameraAnimator;
	
	void Awake(){
		renderer = GetComponent<SpriteRenderer>();
		cameraAnimator = Camera.main.GetComponent<Animator>();
		instance = this;
	}

	void Start () {
		renderer.color = Color.clear;
		renderer.enabled = false;
	}


	void Update () {
		if (AppSettings.IsGameOver) {
			return;
		}
		if (AppSettings.IsGameStarted == false) {
			return;
		}
		if (fadeIn) {
			// tBlack is reset every frame, so the time-scale lerp factor is fadeSpeed times one
			// frame's delta. Because Time.deltaTime is scaled, the fade itself slows as the time
			// scale drops.
			tBlack = 0f;
			FadeToBlack ();
			cameraAnimator.SetTrigger("FadeIn");

			// Stops once alpha is within 0.05 of the target alpha, since the exponential lerp
			// never quite reaches it.
			if(renderer.color.a >= black.a-0.05f){
				fadeIn = false;
			}
		}
		if (fadeOut) {
			tClear = 0f;
			FadeToClear ();
			cameraAnimator.SetTrigger("FadeOut");
			// Near-zero alpha is snapped to fully clear and the renderer is disabled, which ends
			// the fade.
			if (renderer.color.a <= 0.05f) {
				renderer.color = Color.clear;
				fadeOut = false;
				renderer.enabled = false;
			}
		}
	}
	
	void FadeToClear(){
		tClear += Time.deltaTime;
		renderer.color = Color.Lerp (renderer.color, Color.clear, fadeSpeed * Time.deltaTime);
		// The target of 1.05 is slightly above 1, so the lerp can pass normal speed instead of
		// approaching it forever.
		Time.timeScale = Mathf.Lerp (Time.timeScale, 1.05f, fadeSpeed * tClear);
		Camera.main.orthographicSize = 10;
	}
	
	void FadeToBlack(){
		tBlack += Time.deltaTime;
		renderer.color = Color.Lerp (renderer.color, black, fadeSpeed * Time.deltaTime);
		Time.timeScale = Mathf.Lerp (Time.timeScale, timeScaleLow, fadeSpeed * tBlack);
		Camera.main.orthographicSize = 10;
	}

	public static SceneFadeInOutScript GetInstance() {
		return instance;
	}
	
	public void FadeIn(){
		if (renderer) {
			renderer.enabled = true;
		}
		fadeIn = true;
		fadeOut = false;
	}
	
	public void FadeOut(){
		fadeOut = true;
		fadeIn = false;
	}
}
