/*
 * Plays the game's three sound effects, each through its own AudioSource, and only while
 * AppSettings.IsSoundEnabled is true. Awake stores the latest instance in a static field for
 * GetInstance, which gives null before any Awake.
 */
using UnityEngine;

public class SoundManagerScript : MonoBehaviour {

    public AudioSource collision1;
    public AudioSource collision2;
    public AudioSource crowdAction;

    private static SoundManagerScript instance;

    void Awake () {
        instance = this;
    }

    public static SoundManagerScript GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Each sound plays only while sound is enabled.
    /// </summary>
    public void PlayCollision1()
    {
        if (AppSettings.IsSoundEnabled)
        {
            collision1.Play();
        }
    }

    public void PlayCollision2()
    {
        if (AppSettings.IsSoundEnabled)
        {
            collision2.Play();
        }
    }

    public void PlayCrowdAction()
    {
        if (AppSettings.IsSoundEnabled)
        {
            crowdAction.Play();
        }
    }
}
