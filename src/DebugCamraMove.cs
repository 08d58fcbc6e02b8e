/*
 * On Awake, records itself in ScriptManager.debugCameraMove for other code to reach.
 */
using UnityEngine;

public class DebugCamraMove : MonoBehaviour {

    void Awake () {
        ScriptManager.debugCameraMove = this;
    }
}
