/*
 * While the game has started, moves this object upward at a constant speed per second.
 */
using UnityEngine;

public class PlayerIdleMoveScript : MonoBehaviour {
		
	public float speed;
		
	void Update () {
		if (AppSettings.IsGameStarted) {
			transform.Translate (Vector3.up * Time.deltaTime * speed);
		}
	}
		
}
