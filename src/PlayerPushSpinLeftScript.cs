/*
 * Reacts to an enemy touching the left trigger while the player is running and not blinking. It
 * plays either a push or a spin animation to the left, plus two sounds.
 */
using UnityEngine;

public class PlayerPushSpinLeftScript : MonoBehaviour {
	public Animator playerAnimator;
	
	void OnTriggerEnter2D(Collider2D target){
		if (!transform.GetComponentInParent<Invincibility> ().blinking && IsEnemy (target.tag) && IsRunAnimation()) {
			// The integer overload of Random.Range returns 0 to 9. Values 6 to 9 give a push (four
			// in ten) and values 0 to 5 give a spin (six in ten).
			if (Random.Range (0, 10) > 5) {
				playerAnimator.SetTrigger ("PushLeft");
			} else {
				playerAnimator.SetTrigger ("SpinLeft");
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
