/*
 * Turns a gauge needle about z toward an angle taken from wheel speed or, when an engine is set,
 * from the engine's normalized rpm, which takes precedence. The angle is capped at maxAngle,
 * jittered by up to 3 degrees and smoothed over frames.
 */
using UnityEngine;

public class VelocityMeter : MonoBehaviour {
	
	public GameObject meterArrow;
	public float maxAngle, minAngle;
	public float ValuePerDegree;
	public WheelCollider wheel;
	public EngineController engine;
	public float smooth = 1f;

	// Use this for initialization
	void Start () {
	}

	
	void FixedUpdate () {
		if(meterArrow!=null){
			float value=minAngle;
			if(wheel!=null){
				float rpm=wheel.rpm*wheel.radius*2*3.14f*60*0.001f;			
				rpm=Mathf.Abs(rpm);
				value=rpm*ValuePerDegree+minAngle;
			}
			if(engine != null){
				float rpm = Mathf.Abs(engine.CalcRPMValue());
				value = rpm*(maxAngle-minAngle)+minAngle;
			}

			value = Mathf.Min(value, maxAngle)+Random.Range(-3f,3f);
			meterArrow.transform.rotation=Quaternion.Lerp(meterArrow.transform.rotation, Quaternion.Euler(0,0,-value), Time.deltaTime * smooth);
		}
	}
}
