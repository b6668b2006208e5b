/*
 * Plays one crash sound, chosen uniformly at random from CrashSounds.
 */
using UnityEngine;

public class CrashSoundController : MonoBehaviour {

	public MSound[] CrashSounds;
	
	public void PlayChrashSound(){
		int soundIndex = Random.Range(0, CrashSounds.Length);

		CrashSounds[soundIndex].play ();
	}
}
