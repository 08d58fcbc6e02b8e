/*
 * On level 0 only, moves this object to height 53 when it starts.
 */
using UnityEngine;

public class RelocateRetryCheers : MonoBehaviour {
	
	void Start () {
        if (AppSettings.Level == 0)
        {
            transform.position = new Vector3(0f, 53f, 0f);
        }
	}
	

	void Update () {
	
	}
}
