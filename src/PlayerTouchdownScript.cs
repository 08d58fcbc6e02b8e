/*
 * Sets AppSettings.ShowTouchdownInfo when the player enters a trigger tagged Touchdown. Later
 * touchdowns are ignored for 3 seconds, until Ready is invoked and re-arms the flag.
 */
using UnityEngine;

public class PlayerTouchdownScript : MonoBehaviour {

    private bool isReady = true;

    void OnTriggerEnter2D(Collider2D target)
    {
        if(target.tag == "Touchdown" && isReady)
        {
            isReady = false;
            Invoke("Ready", 3f);
            AppSettings.ShowTouchdownInfo = true;
        }
    }

    private void Ready()
    {
        isReady = true;
    }

}
