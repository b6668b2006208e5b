using UnityEngine;

/// <summary>
/// Has only empty Start and Update callbacks, so attaching it has no effect.
/// </summary>
public class CarControlsManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
