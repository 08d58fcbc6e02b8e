/*
 * Mirror of the left-side reaction. An enemy touching the right trigger while the player is
 * running and not blinking randomly triggers a push or a spin to the right.
 */
using UnityEngine;

public class PlayerPushSpinRightScript : MonoBehaviour {
	
	public Animator playerAnimator;
	public Animator opponenetAnimator;

	
	void OnTriggerEnter2D(Collider2D target){
		if (!transform.GetComponentInParent<Invincibility> ().blinking && IsEnemy (target.tag) && IsRunAnimation()) {
			// The odds match the left side: a roll of 6 to 9 out of 0 to 9 pushes (40%), and
			// anything else spins (60%).
			if (Random.Range (0, 10) > 5) {
				playerAnimator.SetTrigger ("PushRight");
			} else {
				playerAnimator.SetTrigger ("SpinRight");
			}
			SoundManagerScript.GetInstance ().PlayCollision2 ();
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
