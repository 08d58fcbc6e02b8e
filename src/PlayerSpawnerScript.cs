/*
 * Keeps one inactive instance of every player skin prefab and shows exactly one of them as the
 * current player. Start instantiates the pool, then ShowNext activates the saved skin. ShowNext,
 * ShowPrevious and SelectSkin cycle or pick skins. Every switch deactivates all instances and
 * publishes the chosen one through AppSettings.PlayerObject, AppSettings.ActualPlayerSkin and
 * ScriptManager.playerController, so other code must read those after a switch. A static instance
 * set in Awake serves as the global access point.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;


public class PlayerSpawnerScript : MonoBehaviour {

    private static PlayerSpawnerScript instance;

    public GameObject[] pooledTypes;
    public List<GameObject> pooledObjects;
    public float SpawnPosition = -22.18f;

    public int actualPlayer = -1;

	void Awake () {
        instance = this;
        pooledObjects = new List<GameObject>(22);
        // The saved skin index minus one is stored so that the ShowNext call in Start increments
        // it back. A saved index of 2 becomes 1 here, then 2 after ShowNext.
        actualPlayer = ObscuredPrefs.GetInt("currentSkin") -1;
    }

    void Start(){

        foreach (GameObject item in pooledTypes)
        {
            GameObject obj = Instantiate(item); 
            // Every copy waits at the spawn height with its controller disabled. The controller is
            // enabled again through ScriptManager.TurnOnControl.
            obj.transform.position = new Vector3(0, SpawnPosition, -1);
            obj.SetActive(false);
            obj.GetComponent<PlayerControllerScript>().enabled = false;
            pooledObjects.Add(obj);
        }

        ShowNext();
        // A restart of level 0 moves the freshly shown player up to height 55.5 instead of leaving
        // it at the spawn height.
        if (AppSettings.IsLevelRestarted && AppSettings.Level == 0)
        {
            AppSettings.PlayerObject.transform.position = new Vector3(0, 55.5f, -1);
        }
    }

    private void SelectCurrentSkin()
    {
        actualPlayer = ObscuredPrefs.GetInt("currentSkin");
        Debug.Log("current skin = " + actualPlayer);
        pooledObjects[actualPlayer].SetActive(true);
        AppSettings.PlayerObject = pooledObjects[actualPlayer];

        ScriptManager.playerController = AppSettings.PlayerObject.GetComponent<PlayerControllerScript>();
        AppSettings.ActualPlayerSkin = actualPlayer;
    }

    public void SelectSkin(int skinID){
        foreach (var item in pooledObjects)
        {
            item.SetActive(false);

        }
        if (actualPlayer + 1 > pooledObjects.Count - 1)
        {
            actualPlayer = -1;
        }
        actualPlayer = skinID;
        pooledObjects[actualPlayer].SetActive(true);
        AppSettings.PlayerObject = pooledObjects[actualPlayer];
        ScriptManager.playerController = AppSettings.PlayerObject.GetComponent<PlayerControllerScript>();
        AppSettings.ActualPlayerSkin = actualPlayer;

        // Only SelectSkin writes the index back to preferences. ShowNext and ShowPrevious change
        // the current skin without saving it.
        ObscuredPrefs.SetInt("currentSkin", actualPlayer);
    }

	void Update () {
	
	}

    public static PlayerSpawnerScript GetInstance()
    {
        return instance;
    }

    public void ShowNext()
    {

        foreach (var item in pooledObjects)
        {
            item.SetActive(false);

        }
        // This wraps past the last pool entry. With 5 skins and actualPlayer at 4, the index is
        // set to -1 and then incremented to 0.
        if (actualPlayer + 1 > pooledObjects.Count - 1)
        {
            actualPlayer = -1;
        }
        actualPlayer++;
        pooledObjects[actualPlayer].SetActive(true);
        pooledObjects[actualPlayer].GetComponent<Animator>().enabled = true;
        AppSettings.PlayerObject = pooledObjects[actualPlayer];
        ScriptManager.playerController = AppSettings.PlayerObject.GetComponent<PlayerControllerScript>();
        AppSettings.ActualPlayerSkin = actualPlayer;
    }

    public void ShowPrevious(){
        foreach (var item in pooledObjects)
        {
            item.SetActive(false);

        }
        // This wraps before the first entry. With 5 skins and actualPlayer at 0, the index becomes
        // 5 and is then decremented to 4.
        if (actualPlayer - 1 < 0)
        {
            actualPlayer = pooledObjects.Count;
        }
        actualPlayer--;
        pooledObjects[actualPlayer].SetActive(true);
        AppSettings.PlayerObject = pooledObjects[actualPlayer];
        ScriptManager.playerController = AppSettings.PlayerObject.GetComponent<PlayerControllerScript>();
        AppSettings.ActualPlayerSkin = actualPlayer;
    }
}
