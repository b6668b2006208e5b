/*
 * Keeps an arrow floating at a fixed height above a followed object and, each physics step, turns
 * it toward the target while active. The height offset is measured once in Start, so the scene
 * placement sets it.
 */
using UnityEngine;

public class DirectionArrowController : MonoBehaviour {

	public GameObject followObjcet;
	public GameObject targetObject;

	private float relativeHeight;

	public bool isActivated = true;

	// Use this for initialization
	void Start () {
		if(followObjcet == null){
			throw new System.Exception("Follow object is not set.");
		}
		// Example: an arrow at y=5 over a car at y=1 gives relativeHeight 4, which is kept as the
		// car moves.
		relativeHeight = gameObject.transform.position.y - followObjcet.transform.position.y;

		setArrowActivated (isActivated);
	}
	
	// Update is called once per frame
	void Update () {
		if (isActivated) {
				gameObject.transform.position = followObjcet.transform.position + Vector3.up * relativeHeight;
		}
	}

	void FixedUpdate(){
		if(targetObject != null && isActivated){
			Utils.turnAToB(gameObject.transform, targetObject.transform.position,2 * Time.deltaTime);
		}
	}

	public void setArrowActivated(bool isActivated){
		this.isActivated = isActivated;
		gameObject.SetActive (isActivated);
	}
}
