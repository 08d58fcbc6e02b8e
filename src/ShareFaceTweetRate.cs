/*
 * Backs the end-of-game social and rating UI. OnEnable decides from stored preferences whether the
 * rate pop-up appears. Share buttons are delayed by 0.1 s through Invoke and then open an escaped
 * web share URL, or on Android build a screenshot share intent. Rate, RateLater and NeverRate
 * record a choice in the "rate" preference, and then TweenAway slides the pop-up off screen and
 * resets it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShareFaceTweetRate : MonoBehaviour {

	const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
	const string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";
	const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
	const string TWEET_LANGUAGE = "en";
	public CheckInternetConnection internetConnection;
	public GameObject ratePopUp;
	public GameObject androidShare;
	public GameObject iOSShare;
	private RectTransform rateRectTransform;
	private Vector3 ratePosition;
	public int score;

	private bool isProcessing;

	void Start(){
		rateRectTransform = ratePopUp.GetComponent<RectTransform>();
		// The starting position is captured once so DisableRatePopUp can put the panel back after
		// each slide-away.
		ratePosition = rateRectTransform.position;
	}


	void OnEnable(){
        score = AppSettings.Level;
		androidShare.SetActive(true);
		iOSShare.SetActive (false);
		// Without a connection the pop-up's active state is left as it was. With one, it appears
		// after 5 or more counted games, unless the stored choice is 1 (rated) or 3 (never).
		if (internetConnection.internetConnection) {
			if (ObscuredPrefs.GetInt ("gamesToRate") >= 5) {
				ratePopUp.SetActive (true);
			} else {
				ratePopUp.SetActive (false);
			}
			if (ObscuredPrefs.GetInt ("rate") == 1 || ObscuredPrefs.GetInt ("rate") == 3) {
				ratePopUp.SetActive (false);
			}
		}
	}
	public void ShareIntentAndroid(){
		Debug.Log ("Starting share intent android button");
		// Invoke finds the target by its string name, so renaming any of the ...2 methods silently
		// stops the button from working.
		Invoke ("ShareIntentAndroid2", 0.1f);
	}

	void ShareIntentAndroid2(){
		StartCoroutine (ShareScreenshot());
	}

	public void ShareIntentIOS(){
		Debug.Log ("Starting share intent IOS button");
	}

	public void CherryPickButton(){
		Invoke ("CherryPickButton2", 0.1f);
	}

	void CherryPickButton2(){
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Brightfield+Studio");
	}

	public void FacebookButton(){
		Invoke ("FacebookButton2", 0.1f);
	}


	
	void FacebookButton2()
	{
		string linkParameter = "http://www.brightfieldstudio.example/rugbyhero";
		string nameParameter = "Rugby Hero";
		string captionParameter = "by Brightfield Studio";
		string descriptionParameter = "Just scored " + score + " in Rugby Hero! Beat that!";
		string pictureParameter = "http://www.brightfieldstudio.example/rugbyhero/share.jpg";
		string redirectParameter = "http://www.facebook.com/";
		ShareToFacebook(linkParameter, nameParameter, captionParameter, descriptionParameter, pictureParameter, redirectParameter);
		
	}

	public void TwitterButton(){
		Invoke ("TwitterButton2", 0.1f);
	}

	void TwitterButton2(){
		string displayText = "Just scored " + score + " in Rugby Hero! Beat that! http://www.brightfieldstudio.example/";
		ShareToTwitter(displayText);
	}

	private void ShareToFacebook(string linkParameter, string nameParameter, string captionParameter, string descriptionParameter, string pictureParameter, string redirectParameter)
	{
		// Each parameter value is URL-escaped before it is appended, so spaces and punctuation in
		// the score text cannot break the query string.
		Application.OpenURL( FACEBOOK_URL + 
		                    "?app_id=" + FACEBOOK_APP_ID + 
		                    "&link=" + WWW.EscapeURL(linkParameter) + 
		                    "&name=" + WWW.EscapeURL(nameParameter) + 
		                    "&caption=" + WWW.EscapeURL(captionParameter) + 
		                    "&description=" + WWW.EscapeURL(descriptionParameter) + 
		                    "&picture=" + WWW.EscapeURL(pictureParameter) + 
		                    "&redirect_uri=" + WWW.EscapeURL(redirectParameter));
		
	}
	private void ShareToTwitter(string textToDisplay)
	{
		Application.OpenURL(TWITTER_ADDRESS +
		                    "?text=" + WWW.EscapeURL(textToDisplay) +
		                    "&amp;lang=" + WWW.EscapeURL(TWEET_LANGUAGE));
	}

	public void OpenRatePopUp()
	{
		// Shown on request only when nothing has been chosen yet (0) or the player picked later
		// (2).
		if (ObscuredPrefs.GetInt ("rate") == 0 || ObscuredPrefs.GetInt ("rate") == 2) {
			ratePopUp.SetActive (true);
		}
	}

    public void Rate()
    {
		Application.OpenURL("http://aws.brightfieldstudio.example/rugbyhero/rateus_android.php");
        // Stored choices: 1 = rated, 2 = later, 3 = never. Only later and never reset the
        // games-to-rate count.
        ObscuredPrefs.SetInt("rate", 1);
		Debug.Log ("RATE BUTTON CLICKED");
		Invoke ("TweenAway", 0.2f);
    }

    public void RateLater()
    {
        ObscuredPrefs.SetInt("rate", 2);
		ObscuredPrefs.SetInt ("gamesToRate", 0);
		Debug.Log ("LATER BUTTON CLICKED");
		Invoke ("TweenAway", 0.2f);
    }

    public void NeverRate()
    {
        ObscuredPrefs.SetInt("rate", 3);
		ObscuredPrefs.SetInt ("gamesToRate", 0);
		Debug.Log ("NEVER BUTTON CLICKED");
		Invoke ("TweenAway", 0.2f);
    }

	public void TweenAway(){
		// The image is hidden first so the backdrop vanishes while the panel slides up over 0.4 s.
		// Deactivation follows at 0.5 s and puts both back for the next showing.
		ratePopUp.GetComponent<Image>().enabled = false;
		LeanTween.move (rateRectTransform, new Vector3 (0, 900, 0), 0.4f).setEase(LeanTweenType.easeOutQuad);
		Invoke("DisableRatePopUp", 0.5f);
	}

	private void DisableRatePopUp(){
		ratePopUp.SetActive (false);
		ratePopUp.GetComponent<Image>().enabled = true;
		rateRectTransform.position = ratePosition;
	}

	public IEnumerator ShareScreenshot()
	{
		isProcessing = true;
		// wait for graphics to render
		yield return new WaitForEndOfFrame();
		
		// create the texture
		Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply();
		
		byte[] dataToSave = screenTexture.EncodeToPNG();
		// The texture is destroyed right after encoding, because only the PNG bytes are needed
		// from here on.
		Destroy(screenTexture);
		// A second-resolution timestamp names the file, so a repeated share within the same second
		// overwrites the earlier file.
		string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		File.WriteAllBytes(destination, dataToSave);
		
		// Android Java calls are skipped in the editor. There the screenshot is still saved, but
		// no share sheet opens.
		if(!Application.isEditor)
		{
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Just scored " + score + " in Rugby Hero! Try to beat that!");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Rugby Hero");
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

			
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			// The send intent carries the file URI, text, subject and PNG type, and is wrapped in
			// a chooser so the user picks the target app.
			AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "SHARE YOUR SCORE");
			
			currentActivity.Call("startActivity", jChooser);
		}
		isProcessing = false;
	}
}
