/*
 * Starts a player hit reaction when a trigger collider touches an enemy. This only happens while
 * the player is running and not blinking, and it plays a collision sound and a crowd sound.
 */
using UnityEngine;

public class PlayerHitRightScript : MonoBehaviour {
	
	public Animator playerAnimator;

	void OnTriggerEnter2D(Collider2D target){
		// GetComponentInParent also searches this object itself. Only the state of animator layer
		// 0 is checked, so a hit during any other state on that layer is ignored.
		if (!transform.GetComponentInParent<Invincibility>().blinking && IsEnemy(target.tag) && IsRunAnimation()) {
			playerAnimator.SetTrigger ("HitRight");
			SoundManagerScript.GetInstance().PlayCollision1();
            SoundManagerScript.GetInstance().PlayCrowdAction();
        }
	}
	
	static bool IsEnemy(string tag) {
		return tag == "Enemy";
	}
	bool IsRunAnimation(){
		return playerAnimator.GetCurrentAnimatorStateInfo(0).IsName ("PlayerRunAnimation");
	}

}
