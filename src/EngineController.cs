/*
 * Simulates an engine and gearbox. Each physics step it derives a normalized rpm from the first
 * throttle wheel and the gear ratio, then shifts gear automatically above 0.7 or below 0.4. Torque
 * from throttle, torque curve and ratio is split evenly over the throttle wheels. The same rpm
 * sets the sound pitch. GearUp and GearDown shift by hand, with reverse below first gear.
 */
using UnityEngine;

public class EngineController : MonoBehaviour {

	public float reverseGearRatio = 2.5f;
	public bool isAutomaticGearBox = true;

	public bool GUIenabled;

	public float maxTorque;
	public float maxRpm;

	//engine torque curve
	public AnimationCurve engineTorqueCurve;
	public AnimationCurve gearBox;

	public WheelCollider[] throttleWheels;
	private WheelCollider mainWheel;
	public AudioSource engineSource;
	public GameObject smoke;

	private bool reverse = false;
	private int  currentGear = 0;

	private float torqueCoef = 1f;
	private float currentRpmValue;

	private float throttle;
	private float gearCoef = 5f;

	private float torque = 0f;

	// Use this for initialization
	void Start () {
		if(throttleWheels.Length < 1){
			throw new System.Exception("Set throttle wheels");
		}
		mainWheel = throttleWheels[0];
	}

	public float CalcRPMValue(){
		// Wheel rpm is negated, matching the negated motorTorque, so rolling forward gives a
		// positive value. Reverse uses -reverseGearRatio, so it is positive too. Example: ratio 1,
		// gearCoef 5, maxRpm 5000 and a wheel at -500 rpm give 0.5.
		return -(mainWheel.rpm * (reverse ? -1f * reverseGearRatio : 1f * gearBox.keys[currentGear].value) * gearCoef)/maxRpm;
	}
	
	void FixedUpdate () {
		currentRpmValue = CalcRPMValue();
		if(currentRpmValue > 0.7f && currentGear < gearBox.length-1 && isAutomaticGearBox) {
			currentGear++;
			currentRpmValue = CalcRPMValue();
		}else if(currentRpmValue < 0.4f && currentGear > 0 && isAutomaticGearBox) {
			currentGear--;
			currentRpmValue = CalcRPMValue();
		}

		if(engineSource != null){
			engineSource.pitch = currentRpmValue*0.8f + 0.2f + throttle*0.2f;
			if(engineSource.pitch < 0.2f){
				engineSource.pitch = 0.2f;
			}
		}


		if(smoke != null){
			smoke.SetActive(throttle > 0.5f);
		}

		torque = throttle 		

				 * maxTorque 
				 * engineTorqueCurve.Evaluate(currentRpmValue) 
				 * torqueCoef
				 * (reverse ? -1f*reverseGearRatio : 1f * gearBox.keys[currentGear].value)
				 * (1f / throttleWheels.Length);

		foreach(WheelCollider wheel in throttleWheels){
			wheel.motorTorque = -torque;
		}
	}

	public void setThrottle(float throttle){
		this.throttle = throttle;
	}

	public void setReverse(bool isReverse){
		reverse = isReverse;
	}

	void OnGUI(){
		if(GUIenabled){
			GUI.color = Color.blue;
			GUI.Box(new Rect(48f, 10f, 500f, 30f), "Engine rpm = " + mainWheel.rpm+"");
			GUI.Box(new Rect(48f, 48f, 500f, 30f), "Gear ratio = "+ (reverse? -1f*reverseGearRatio : 1f * gearBox.keys[currentGear].value));

			GUI.color = Color.red;
			GUI.Box(new Rect(48f, 125f, 500f, 30f), "Gear = "+(currentGear+1)+"");
			GUI.Box(new Rect(48f, 85f, 500f, 30f), "Torque = "+torque+"");
		}
	}

	public int GearUp(){
		if(reverse){
			reverse = !reverse;
			return 0;
		}
		if(currentGear < gearBox.length-1){
			currentGear++;
		}
		return currentGear;
	}

	/// <summary>
	/// Below first gear GearDown switches to reverse and returns -1. GearUp leaves reverse first
	/// and returns 0.
	/// </summary>
	public int GearDown(){
		if(currentGear > 0){
			currentGear--;
		}else{
			reverse = true;
			return -1;
		}
		return currentGear;
	}
}
