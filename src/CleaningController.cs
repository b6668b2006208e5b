using UnityEngine;

public class CleaningController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Removes anything that enters this trigger, including the player if it reaches it.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if (other == null || other.gameObject == null) {
			return;
		}
		Destroy(other.gameObject);
	}
}
