/*
 * Refreshes internetConnection every frame from whether any network is reachable.
 */
using UnityEngine;

public class CheckInternetConnection : MonoBehaviour {

    public bool internetConnection;

    void Update () {
        internetConnection = Application.internetReachability != NetworkReachability.NotReachable;
    }
}
