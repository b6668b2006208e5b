using UnityEngine;

public class JoystickControlAdapter : MonoBehaviour {

	public PlayerController player;
	
	public WheelCollider mainWheel;
	
	public CNJoystick movementJoystick;
	
	private bool reverse = false;
	
	private Vector3 currDir;

	void Start () {
		if (movementJoystick != null) {
			movementJoystick.JoystickMovedEvent += new JoystickMoveEventHandler (JoystickMove);
			movementJoystick.FingerLiftedEvent += new FingerLiftedEventHandler (wheelDrop);
		}
	}

	void FixedUpdate(){
		player.SetWheelMove (currDir.x);
		
		// rpm is negative while rolling forward (the engine negates its torque), so a stick of the
		// same sign as rpm opposes the roll and brakes. Otherwise it applies throttle with the
		// brakes off.
		if ((mainWheel.rpm < 0 && currDir.y < 0) || (mainWheel.rpm > 0 && currDir.y > 0)) {
			player.SetBreak (Mathf.Abs (currDir.y));
		} else {
			player.SetBreak (0);
			player.SetThrottle (Mathf.Abs (currDir.y));
		}
		
		// Any downward stick sets reverse, which the engine uses in its ratio.
		player.SetReverse (currDir.y < 0);
	} 

	private void JoystickMove (Vector3 dir){ 
		currDir = dir;
	}

	private void wheelDrop(){
		currDir = Vector3.zero;
	}
}
