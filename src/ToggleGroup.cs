using UnityEngine;

/// <summary>
/// Holds no logic. It only exists as a component.
/// </summary>
public class ToggleGroup : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
