/*
 * Turns joystick input into torque on this rigidbody. Stick y becomes torque about local x, and
 * negated stick x becomes torque about local z. Both are scaled by force and mass, and they are
 * cleared when the finger lifts.
 */
using UnityEngine;

public class PlayerSpinController : MonoBehaviour {

	public CNJoystick joystick;

	public float force = 1f;

	private Vector3 moveTorque;

	// Use this for initialization
	void Start () {
		if (joystick != null) {
			joystick.JoystickMovedEvent += new JoystickMoveEventHandler (JoystickMove);
			joystick.FingerLiftedEvent += new FingerLiftedEventHandler (wheelDrop);
		}
	}
	
	void FixedUpdate () {
	
		Vector3 force = Vector3.zero;
		force.x = -moveTorque.y;
		force.z = moveTorque.x;

		force = gameObject.transform.rotation * force;

		gameObject.rigidbody.AddTorque (force * this.force * gameObject.rigidbody.mass);
	}

	private void JoystickMove (Vector3 dir){ 
		moveTorque = -dir;
	}
	 
	private void wheelDrop(){
		moveTorque = Vector3.zero;
	}
}
