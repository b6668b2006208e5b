using UnityEngine;

/// <summary>
/// An effect: plays the particle systems on its object.
/// </summary>
public class CFX_MyScript : MonoBehaviour {

	public void play() {
		foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>(true)) {
			particles.Play();
		}
	}
}
