using UnityEngine;

public class LooseTriggerController : MonoBehaviour {

	public Game game;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {
		// Bonus and Finish objects are exempt. Anything else entering this trigger loses the game.
		if("Bonus".Equals(other.gameObject.tag) || other.CompareTag("Finish")){
			return;
		}
		if (game != null) {
						game.loose ();
				}
	}
}
