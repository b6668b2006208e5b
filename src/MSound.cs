using UnityEngine;

/// <summary>
/// Plays the sound of its AudioSource.
/// </summary>
public class MSound : MonoBehaviour {

	public void play() {
		audio.Play();
	}
}
