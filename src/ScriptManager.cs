/*
 * Holds static references to shared controller scripts and switches three of them on or off
 * together. Each of those three fields must be assigned before either method runs, or it throws a
 * NullReferenceException.
 */
using UnityEngine;

static public class ScriptManager {
 	public static OpponentControllScript opponentControllerScript;
    public static PlayerControllerScript playerController;
    public static CameraFollowScript cameraFollowScript;
    public static DebugCamraMove debugCameraMove;

    public static void TurnOffControl()
    {
        playerController.enabled = false;
        cameraFollowScript.enabled = false;
        debugCameraMove.enabled = false;
    }

    public static void TurnOnControl()
    {
        playerController.enabled = true;
        cameraFollowScript.enabled = true;
        debugCameraMove.enabled = true;
    }


}
