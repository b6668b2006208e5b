using UnityEngine;

public class TrackSpot : MonoBehaviour {

	public LevelController level;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only the player registers a checkpoint. The same point passed again is absorbed by the
	/// level's set.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if ("Player".Equals(other.gameObject.tag)) {
			level.PassControlPoint(gameObject);
		}
	}
}
