/*
 * On Awake, records itself in ScriptManager.cameraFollowScript for other code to reach.
 */
using UnityEngine;

public class CameraFollowScript : MonoBehaviour {

    void Awake () {
        ScriptManager.cameraFollowScript = this;
    }
}
