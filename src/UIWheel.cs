/*
 * Steering wheel: joystick moves (SLIDE) or phone tilt (ACCELEROMETR) set a target angle, and
 * FixedUpdate turns the wheel toward it by wheelSpeed per step and sends a normalised steer value
 * to listeners. The rest angle is DEFAULT_DELTA, which maps to steer 0.
 */
using UnityEngine;

public class UIWheel : MonoBehaviour {

	public  CNJoystick movementJoystick;

	public float wheelSpeed;
	
	public delegate void UIWheelSteerAngleUpdate(float steerAngle);
	public event UIWheelSteerAngleUpdate wheelMovedEvent;

	private float accX;
	private float accY;

	private static float DEFAULT_DELTA = 15;
	/// <summary>
	/// Joystick x of 0.5 gives a target of -90 + 15 = -75 degrees, reported as (75 + 15) / 180 =
	/// 0.5.
	/// </summary>
	private static float MAX_ROTATION = 180;

	private float wheelRotation = DEFAULT_DELTA;
	private float currWheelState = DEFAULT_DELTA;

	// Use this for initialization
	void Start () {
		if (movementJoystick != null) {
			movementJoystick.JoystickMovedEvent += JoystickMove;
			movementJoystick.FingerLiftedEvent += wheelDrop;
		}
		
		// Starting tilt is the baseline, so later tilt is measured relative to how the device was
		// held at start.
		accX = Input.acceleration.x;
		accY = Input.acceleration.y;
	}
	
	void FixedUpdate(){

		gameObject.transform.rotation = Quaternion.Euler(0, 0, currWheelState);
		
		
		if (wheelMovedEvent != null) {
			// Reports the angle just applied to the transform, before this step moves it.
			wheelMovedEvent ((-currWheelState + DEFAULT_DELTA) / MAX_ROTATION);
		}
		
		
		if (currWheelState > wheelRotation) {
			currWheelState -= wheelSpeed;
		} else if(currWheelState < wheelRotation){
			currWheelState += wheelSpeed;
		}
		
		// Snaps to the target when within one step, so the wheel does not overshoot and swing back
		// and forth.
		if(currWheelState < wheelRotation + wheelSpeed && currWheelState > wheelRotation - wheelSpeed){
			currWheelState = wheelRotation;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if(MApplication.instance.profile.controls == BaseProfile.Controls.ACCELEROMETR){
			float upDown;
			float rightLeft;
			
			acceleratorInputsLimited(out upDown, out rightLeft);
			
			// Cubing softens small tilts; the clamped maximum 0.45 gives 0.091125 * 10.97, about
			// 1, near full lock.
			rightLeft = rightLeft * rightLeft * rightLeft * 10.97f;
			
			wheelRotation = -MAX_ROTATION * rightLeft + DEFAULT_DELTA;

		}
		

	}
	
	void JoystickMove(Vector3 dir){
		
		if(MApplication.instance.profile.controls == BaseProfile.Controls.SLIDE){
			wheelRotation = -MAX_ROTATION * dir.x + DEFAULT_DELTA;
		}
		
	}
	
	void wheelDrop(){
		// Lifting the finger sends the wheel back to its rest angle.
		wheelRotation = DEFAULT_DELTA;
	}
	
	void acceleratorInputsLimited(out float upDown, out float rightLeft){
		rightLeft = Input.acceleration.x - accX;
		upDown = Input.acceleration.y - accY;
		
		
		// Tilt under 0.005 is treated as none and tilt beyond 0.45 is clamped, keeping its sign.
		if(Mathf.Abs(upDown) < 0.005f){
			upDown = 0;
		}
		
		if(Mathf.Abs(rightLeft) < 0.005f){
			rightLeft = 0;
		}
		
		if(Mathf.Abs(upDown) > 0.45f){
			upDown = 0.45f * Mathf.Sign(upDown);
		}
		
		if(Mathf.Abs(rightLeft) > 0.45f){
			rightLeft = 0.45f * Mathf.Sign(rightLeft);
		}
		
	}
}
