/*
 * A public blinking flag that the tests show stops enemy hits.
 */
using UnityEngine;

public class Invincibility : MonoBehaviour {

    public bool blinking;
}
