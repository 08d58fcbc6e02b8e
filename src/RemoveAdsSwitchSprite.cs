/*
 * At start, when the stored games-played count is below 2, swaps the button's image and its
 * disabled, highlighted and pressed sprites to the remove-ads artwork. The pressed state gets its
 * own sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class RemoveAdsSwitchSprite : MonoBehaviour {

    public Sprite removeAds;
    public Sprite removeAdsPressed;



    void Start () {

        if (ObscuredPrefs.GetInt("gamesplayed") < 2)
        {
            SpriteState buttonState = new SpriteState();
            buttonState.disabledSprite = removeAds;
            buttonState.highlightedSprite = removeAds;
            buttonState.pressedSprite = removeAdsPressed;
            GetComponent<Image>().sprite = removeAds;
            GetComponent<Button>().spriteState = buttonState;
        }
	}
	

	void Update () {
	
	}
}
