/*
 * Drives an enemy that does nothing until activateEnemy is called. It then turns toward the target
 * and pushes its rigidbody at it every frame. It switches to attack when within
 * minimumDistanceToTarget or when it touches the target's trigger, and dies when hit points fall
 * below 1. The state's enum value is copied into the animator's animState integer every frame.
 * damage subtracts hit points and forwards each accepted hit to the shared damage-event list.
 */
using UnityEngine;
using System;

public class EnemyController : MonoBehaviour, Damagable {

	public GameObject target;

	public EnemyRocketController rocket;
	public GameObject rocketStart;

	public float baseDamage = 5f;
	public float speed = 0.5f;
	public float hitPoints = 100f;
	public Rigidbody movingObject;
	public GameObject mainHips;

	private Damagable targetDamagable;

	private bool isAlive = false;

	private Animator animator;
	
	private enum State {WALK=1, ATACK=2, DIE=3};
	private State enemyState = State.WALK;

	private static float GROUND_SPEED_MULT = 800;
	private static float TURN_MULT = 10;

	public float minimumDistanceToTarget = 3;

	private DamagableFeature damagableFeature = new DamagableFeature();
	private System.Collections.Generic.List<GameObject> nestedObjects = new System.Collections.Generic.List<GameObject>();

	public void activateEnemy(){

		// target must be assigned before this call; isAlive starts false, so Update stays idle
		// until here.
		targetDamagable = target.GetComponent (typeof(Damagable)) as Damagable;

		isAlive = true;
		walk ();
	}

	void Start () {

		animator = GetComponent<Animator> ();
		animator.SetInteger ("animState", (int)enemyState);

		Invoke ("afterInit", 1);
	}
	

	void Update () {

		if (!isAlive) {
						return;
				}

		// killEnemy only sets DIE. No branch below handles DIE, so movement stops.
		if(hitPoints<1 && enemyState != State.DIE){
			killEnemy();
		}

		if (enemyState == State.WALK){
			Utils.turnAToB(gameObject.transform, target.transform.position, Time.deltaTime * speed * TURN_MULT);
			Vector3 direction = getTargetDirection();
			// The force is multiplied by mass, so the acceleration depends on speed and deltaTime,
			// not on how heavy the body is.
			movingObject.AddForce(direction * GROUND_SPEED_MULT * Time.deltaTime * speed * movingObject.mass);

			if(distanceToTarget() < minimumDistanceToTarget){
				enemyState = State.ATACK;

				movingObject.velocity = Vector3.zero;
			}
		}

		animator.SetInteger ("animState",(int)enemyState);
	}

	private void afterInit(){
	}

	private Vector3 getTargetDirection(){
		return (target.transform.position - gameObject.transform.position).normalized;
	}

	private float distanceToTarget(){
		return Vector3.Distance(gameObject.transform.position, target.transform.position);
	}

	public void addNestedObject(GameObject nestedObject){
		nestedObjects.Add (nestedObject);
		nestedObject.transform.parent = mainHips.transform;

		nestedObject.rigidbody.isKinematic = true;
	}

	public void killEnemy(){
		enemyState = State.DIE;
		gameObject.rigidbody.velocity = Vector3.zero;
	}

	public void removeObject(){
		Destroy (gameObject);
	}

	public void walk(){
		Utils.turnAToB (gameObject.transform, target.transform.position, 1);
		enemyState = State.WALK;
	}

	public void reinc(){

	}

	void OnTriggerEnter(Collider other){
		if (other.gameObject.Equals (target)) {
			Debug.Log("Riched target");

			minimumDistanceToTarget = distanceToTarget()+0.2f;
			enemyState = State.ATACK;

			gameObject.rigidbody.velocity = Vector3.zero;
		}
	}

	private void damageTarget(){
		targetDamagable.damage (baseDamage);
	}
	

		public void damage (float amount)
		{
			// Hits after hit points drop below 1 are ignored. Listeners therefore see hpLeft < 1
			// only once, so the spawner awards its kill score once.
			if(hitPoints < 1){
				return;
			}
			hitPoints -= amount;

			Debug.Log ("enemy HP: " + hitPoints);

			damagableFeature.fireEvent (amount, hitPoints);
		}
	
		public void addDamageEvent (DamageEvent damageEvent)
		{
			damagableFeature.addDamageEvent (damageEvent);
		}
}
