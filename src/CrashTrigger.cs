/*
 * Plays a random crash sound when any collider not tagged Player enters this trigger.
 */
using UnityEngine;

public class CrashTrigger : MonoBehaviour {

	public CrashSoundController CrashSoundController;

	void OnTriggerEnter (Collider other){

		Debug.Log ("Car damaged");


		if (other.CompareTag ("Player")) {
			return;
		}

		Debug.Log ("Car damaged1");
		CrashSoundController.PlayChrashSound ();
	}
}
