/*
 * The player vehicle. Input adapters set steering, brake, throttle and reverse, which go to the
 * wheel colliders and the engine; throttle is forwarded each physics step. It also tracks hit
 * points starting from MAX_HIT_POINTS and reports each accepted hit to the registered damage
 * listeners.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour, AnimationProccedable, Damagable {
	
	public UIWheel uiWheel;

	public MButton throttleButton;
	public MButton breakButton;
	public MButton reverseButton;
	
	public WheelCollider[] steerWheels;
	
	public float maxSteerAngle;
	
	public EngineController engine;
	
	private float currentThrottle;


	public WheelCollider[] allWheels;
	public float maxBreakTorque;
	
	public Transform COM;

	public static float MAX_HIT_POINTS = 100;
	private float currentHitPoints;

	private Vector3 attackingCoords;

	bool reverse = false;

	void Start(){
		// COM's local position is scaled per axis by this object's scale, e.g. local (0, -0.5, 0)
		// at scale 2 gives (0, -1, 0).
		rigidbody.centerOfMass = new Vector3(COM.localPosition.x * transform.localScale.x, COM.localPosition.y * transform.localScale.y, COM.localPosition.z * transform.localScale.z);
		currentHitPoints = MAX_HIT_POINTS;
	}

	public void SetThrottle(float value){
		currentThrottle = value;
	}

	public void SetReverse(bool reverse){
		this.reverse = reverse;
		engine.setReverse (reverse);
	}
	
	void FixedUpdate () {

		updateTorque(currentThrottle);

	}

	public float getHP(){
		return currentHitPoints;
	}

	public float getHPRatio(){
		return currentHitPoints / MAX_HIT_POINTS;
	}

	public void damage(float amount){
		// Hits after hit points fall below 1 are ignored, but one hit can push them below zero,
		// e.g. 5 - 20 = -15.
		if(currentHitPoints < 1){
			return;
		}
		currentHitPoints -= amount;

		damagableFeature.fireEvent (amount, currentHitPoints);
	}

	private DamagableFeature damagableFeature = new DamagableFeature();

	public void addDamageEvent(DamageEvent damageEvent){
		damagableFeature.addDamageEvent (damageEvent);
	}

	//getters
	public Vector3 getPosition(){
		return gameObject.transform.position;
	}

	public GameObject getPlayerObject(){
		return gameObject;
	}

	// AnimationProccessing

	public void swordAttack(){

	}
	
	public void shoot(Vector3 attackCoords){

	}
	
	public void doAttack(){

	}
	
	public void doReady(){

	}
	
	public void doDie(){

	}

	public void SetWheelMove(float steer){
		foreach (WheelCollider wheel in steerWheels) {
			wheel.steerAngle = steer * maxSteerAngle;
		}
	}

	private void updateTorque(float throttle){

		engine.setThrottle (throttle);
	}

	public void SetBreak(float breakValue){
		foreach (WheelCollider wheel in allWheels) {
			// Brake torque is split evenly: breakValue 1, maxBreakTorque 400 and four wheels give
			// 100 per wheel.
			wheel.brakeTorque = breakValue * maxBreakTorque / allWheels.Length;
		}
	}
}
