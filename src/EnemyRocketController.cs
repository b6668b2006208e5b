/*
 * Projectile that, after activate(direction), keeps accelerating along that direction. It is
 * destroyed once it is more than 1000 units from the world origin. Touching a Player-tagged object
 * damages that object by impactDamage and explodes the rocket. Being damaged also explodes it and
 * reports the hit to listeners with 0 hit points left.
 */
using UnityEngine;

public class EnemyRocketController : MonoBehaviour, Damagable {

	public float speed;

	public float impactDamage;

	public ExplosionController explosion;

	private bool isActivated = false;

	private Vector3 direction;

	private DamagableFeature damagableFeature = new DamagableFeature();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if (!isActivated) {
				return;
		}

		gameObject.rigidbody.AddForce (direction * speed);
		if(gameObject.transform.position.magnitude > 1000) {
			Destroy(gameObject);
		}
	}

	public void activate(Vector3 direction){
		this.isActivated = true;
		this.direction = direction;
		gameObject.rigidbody.velocity = direction * speed;
	}

	void OnTriggerEnter(Collider other){
		if (!"Player".Equals(other.gameObject.tag)) {
				return;
		}
		Damagable monoDamagable = other.gameObject.GetComponent(typeof(Damagable)) as Damagable;
		if(monoDamagable != null){
			monoDamagable.damage(impactDamage);
		}
		blowUp ();
	}

	private void blowUp(){
		GameObject explosionObj = Instantiate (explosion.gameObject, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		
		explosionObj.particleSystem.Play();
		
		// The explosion copy is destroyed after its particle duration, so the effect plays out
		// even though the rocket is removed at once.
		Destroy(explosionObj, explosionObj.particleSystem.duration);
		Destroy (gameObject);
	}

	public void damage (float amount)
	{
		blowUp ();
		damagableFeature.fireEvent (amount, 0);
	}

	public void addDamageEvent (DamageEvent damageEvent)
	{
		damagableFeature.addDamageEvent (damageEvent);
	}
}
