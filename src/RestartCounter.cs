/*
 * Runs the restart countdown on a Text label. Every 0.667 seconds it shows the next number and
 * plays a rising-pitch beep. After the last tick it slides the panel up and deactivates the
 * canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestartCounter : MonoBehaviour {

    public GameObject canvas;
    public RectTransform panel;
    public AudioSource countdown;
    private float pitch;
    private Text text;
    private int counter = 3;

	void Start () {
        pitch = 1;
        text = GetComponent<Text>();
        InvokeRepeating("UpdateCounter", 0f, 0.667f);
    }
	

	void Update () {
	    
	}

    /// <summary>
    /// Trace from counter 3, sound on: beeps at pitch 1.25, 1.5 and 1.75 show 3, 2 and 1. The
    /// fourth tick shows 0 with no beep, counter drops to -1, is clamped to 0, the repeat is
    /// cancelled and the panel tweens away.
    /// </summary>
    void UpdateCounter(){
        if (counter > 0 && counter <4)
        {
            if (AppSettings.IsSoundEnabled)
            {
                pitch += 0.25f;
                countdown.pitch = pitch;
                countdown.Play();
            }
        }
        if (counter > 3)
        {
            text.text = "3";
        }
        else
        {
            text.text = counter.ToString();
        }
        if (counter >= 0) { counter--; }

        if (counter < 0)
        {
            counter = 0;
            CancelInvoke("UpdateCounter");
            TweenAway();
        }
    }

    private void TweenAway()
    {
        LeanTween.move(panel, new Vector3(0f, 900f, 0), 0.4f).setEase(LeanTweenType.easeOutQuad);
        // Deactivation waits 0.5 s so the 0.4 s slide can finish first.
        Invoke("DisableRestartScreen", 0.5f);
    }

    private void DisableRestartScreen()
    {
        canvas.SetActive(false);
    }
}
