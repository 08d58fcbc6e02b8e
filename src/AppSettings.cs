/*
 * Holds the game's shared state as static fields that scripts, tests and the set and look commands
 * read and write.
 */
using UnityEngine;

static public class AppSettings {
    public static bool IsGameStarted;
    public static bool IsGameOver;
    public static bool IsLevelRestarted;
    public static bool IsSoundEnabled;
    public static bool ShowTouchdownInfo;
    public static int Level;
    public static int ActualPlayerSkin;
    public static GameObject PlayerObject;
    public static Sprite LastLevelBackground;
}
