/*
 * Sets up a race level and tracks checkpoints. InitLevel places the AI root and the player at
 * their start transforms, counts the TrackSpot children as required checkpoints and gives every AI
 * the waypoint list. PassControlPoint records each distinct checkpoint entered. Finishiate
 * completes the game only once all of them are recorded. Editor gizmos draw the same waypoint
 * track.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelController : MonoBehaviour {

	public PlayerController player;

	public Game game;

	public SmartAICar2_3[] AIs;

	public GameObject aiRoot;
	public Transform aiPosition;
	public Transform playerPosition;

	public GameObject waypoints;
	public GameObject controlPoints;

	private int triggersCount = 0;
	private HashSet<GameObject> spotPoints = new HashSet<GameObject> ();

	private int terrainMask = 16;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void InitLevel(){
		gameObject.SetActive (true);
		aiRoot.transform.position = aiPosition.position;
		aiRoot.transform.rotation = aiPosition.rotation;

		player.gameObject.transform.position = playerPosition.position;
		player.gameObject.transform.rotation = playerPosition.rotation * Quaternion.Euler(0, 90, 0);
		
		TrackSpot[] trackSpots = controlPoints.GetComponentsInChildren<TrackSpot> ();
		triggersCount = trackSpots.Length;

		Debug.Log ("Trigers count = " + triggersCount);

		foreach (SmartAICar2_3 ai in AIs) {
			ai.waypoints = new List<Transform>(waypoints.GetComponentsInChildren<Transform> ());
			// GetComponentsInChildren also returns the waypoints root itself as the first entry.
			// It is removed so that only the child waypoints remain.
			ai.waypoints.RemoveAt(0);
		}
	}

	public void PassControlPoint(GameObject controlPoint){
		// A HashSet, so passing the same checkpoint twice counts once.
		spotPoints.Add (controlPoint);
	}

	public void Finishiate(){
		if (spotPoints.Count >= triggersCount) {
			game.finishate();
		}
	}

	private void OnDrawGizmos(){ 
		List<Transform> track = new List<Transform>(waypoints.GetComponentsInChildren<Transform> ());
		track.RemoveAt (0);

		if(track.Count > 0) {
			if(track[0]) {
				Gizmos.DrawIcon(track[0].transform.position,"FinishIcon.png",false);
			}
		}
		
		for (int i=0; i<track.Count; i++) {
			if(i<track.Count-1 && track[i] && track[i+1]){			
				Gizmos.color = new Color(0,1,1,.3f);
				Gizmos.DrawSphere(track[i+1].transform.position, 2);

				if (track.Count > 0) {
					Gizmos.color = Color.green;
					if (i < track.Count - 1) {
						Gizmos.DrawLine (track [i].position, track [i + 1].position);
					} else {
						Gizmos.DrawLine (track [i].position, track [0].position);
					}
				}
			}
		}
	}
}
