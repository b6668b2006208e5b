using UnityEngine;

public class CameraController : MonoBehaviour {
	/* this is our character. It provides a parent node, knows more about hierarchy
	 * returned value is PlayerController */
	public PlayerController  player;

	public float distance;
	public float	horizAngle;
	public float verticAngle;
	
	public float turnSpeed;
	
	Vector3 direction = Vector3.back;
	float operatingDistance;
	float additionalHoriz;
	
	// Use this for initialization
	void Start () {
		operatingDistance = distance;
		direction = player.transform.rotation * Vector3.back;
	}
	
	// Update is called once per frame
	void Update () {

		/* getting player position*/
		Vector3 trackingObject = player.getPosition();
		
		// Below turnSpeed the camera keeps its last heading, so it does not swing around while the
		// player is nearly still.
		if(player.rigidbody.velocity.magnitude > turnSpeed)
		{
			Vector3 cameraVelocity = -player.rigidbody.velocity;
			cameraVelocity.y = 0;
			cameraVelocity = cameraVelocity.normalized;
		
			// Heading eases toward the horizontal reverse of the player's velocity, blended by
			// deltaTime each frame.
			direction = Vector3.Lerp(direction, cameraVelocity, Time.deltaTime);
		}
		
		/* setting the position according to the angles of configuration */
		getCamera().transform.position = 
			trackerPosition(trackingObject, operatingDistance, 
				verticAngle, horizAngle + additionalHoriz);	
		
		Utils.turnAToB3D(getCamera().transform, trackingObject, 1f);
	}
	
	public void turnCamera(float angle)
	{
		// additionalHoriz grows only while under 20 and shrinks only while above -20, so one step
		// can pass the limit by up to angle.
		if(additionalHoriz < 20 && angle > 0 || additionalHoriz > -20 && angle < 0)
		{	
			additionalHoriz+=angle;
		}
	}
	
	/* position of the camera tracker is in the reverse vector to the player tower
	 * moving under the same angle with applied rotations on parameters
	 * */
	Vector3 trackerPosition(Vector3 trackingObject, float distance, float angleV, float angleH)
	{
		Vector3 up = Quaternion.Euler(0, angleH, 0) * direction;
		// Height ratio is atan of verticAngle in radians, with 3.14 for pi; e.g. 45 gives about
		// 0.67 before normalizing.
		up.y = Mathf.Atan(3.14f*angleV/180);
		up =  up.normalized;
		return (trackingObject + up*distance);
	}

	/* just a getter mehtod. Camera component must be set on gameObject */
	public Camera getCamera()
	{
		return gameObject.camera;
	}
}
