/*
 * Shows or hides a single pop-up object when its public methods are called, for example from UI
 * buttons.
 */
using UnityEngine;

public class RestorePopUp : MonoBehaviour {

    public GameObject popUp;
	void Start () {
	
	}
	

	void Update () {
	
	}

    public void ShowPopUp()
    {
        popUp.SetActive(true);
    }
    public void HidePopUp()
    {
        popUp.SetActive(false);
    }
}
