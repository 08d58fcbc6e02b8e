/*
 * Picks level background sprites and drives the weather particle objects (rain, snow, leaves) that
 * go with some of them. GetRandomSprite never returns the same index twice in a row. After a 2
 * second delay it schedules the matching weather, or clears the particles after 1 second. Each
 * Activate or Deactivate method turns on at most one particle object and cancels any other pending
 * invoke. GetLastSprite reuses the previous level's background once, then falls back to random
 * picks.
 */
using UnityEngine;

public class RandomSpriteScript : MonoBehaviour {

    public Sprite[] sprites;
    public Sprite MenuSprite;
    public GameObject particleSnow;
    public GameObject particleRain;
    public GameObject particleLeaf;
    bool lastLevelUsed = false;
    /// <summary>
    /// Static, so the last index survives scene reloads, and the next level's background still
    /// differs from the previous one.
    /// </summary>
    static int lastSprite;
    private static RandomSpriteScript instance;

    void Awake()
    {
        instance = this;
    }
    

    void Start () {

    }

    public static RandomSpriteScript GetInstance()
    {
        return instance;
    }

    public Sprite GetRandomSprite()
    {
        int randomSprite =0;

        // Draws again until the index differs from the last one. With 6 sprites and a last index
        // of 3, only 0, 1, 2, 4 or 5 is accepted.
        while (true)
        {
            randomSprite = UnityEngine.Random.Range(0, sprites.Length);
            if (randomSprite != lastSprite)
            {
                break;
            }
        }
        // Clears all pending invokes on this component, so weather scheduled for an earlier
        // background cannot fire after the new one is chosen.
        CancelInvoke();
        if (randomSprite == 1)
        {
            Invoke("ActivateRain", 2);
        }
        else if (randomSprite == 3)
        {
            Invoke("ActivateSnow", 2);
        }
        else if (randomSprite == 5)
        {
            Invoke("ActivateLeaf", 2);
        }else if (randomSprite == 4)
        {
            // The integer overload of Random.Range gives 0, 1 or 2. A 0 schedules rain and a 2
            // schedules leaves. A 1 schedules nothing, so the particle objects keep whatever state
            // they already had.
            float i = UnityEngine.Random.Range(0, 3);
            if (i == 0)
            {
                Invoke("ActivateRain", 2);
            }else if (i == 2)
            {
                Invoke("ActivateLeaf", 2);
            }
            
        }
        else
        {
            Invoke("DeactivateParticles", 1);
        }
        lastSprite = randomSprite;
        return sprites[randomSprite];
    }
    void ActivateRain()
    {
        particleLeaf.SetActive(false);
        particleSnow.SetActive(false);
        particleRain.SetActive(true);
        CancelInvoke();
    }

    void ActivateSnow()
    {
        particleLeaf.SetActive(false);
        particleRain.SetActive(false);
        particleSnow.SetActive(true);
        CancelInvoke();
    }

    void ActivateLeaf()
    {
        particleLeaf.SetActive(true);
        particleRain.SetActive(false);
        particleSnow.SetActive(false);
        CancelInvoke();
    }
    void DeactivateParticles()
    {
        particleLeaf.SetActive(false);
        particleRain.SetActive(false);
        particleSnow.SetActive(false);       
        CancelInvoke();
    }
    public Sprite GetDefaultSprite()
    {
        particleLeaf.SetActive(false);
        particleRain.SetActive(false);
        particleSnow.SetActive(false);
        return MenuSprite;
    }

    public Sprite GetLastSprite()
    {
        // The flag is per instance: the stored background is returned only on the first call. It
        // gets the weather that matches its sprite name, and every later call delegates to
        // GetRandomSprite.
        if (!lastLevelUsed)
        {
            Sprite returnSprite = AppSettings.LastLevelBackground;
            if (returnSprite.name == "bg_02")
            {
                Invoke("ActivateRain", 2);
            }else if (returnSprite.name == "bg_04")
            {
                Invoke("ActivateSnow", 2);
            }


            lastLevelUsed = true;
            return returnSprite;
        }
        else
        {
            return GetRandomSprite();
        }
       
        
    }
}
