/*
 * A mine that damages any Player- or Enemy-tagged Damagable entering it by impactDamage and stays
 * in place. It blows up only when its own hp falls below 1, spawning an explosion effect if one is
 * set and destroying itself.
 */
using UnityEngine;

public class MineController : MonoBehaviour, Damagable {

	public float impactDamage;
	
	public ExplosionController explosion;

	public float hp = 100;

	private DamagableFeature damagableFeature = new DamagableFeature();

	// Use this for initialization
	void Start () {}

	// Update is called once per frame
	void Update () {}
	
	void OnTriggerEnter(Collider other){
		if (!"Player".Equals(other.gameObject.tag) && !"Enemy".Equals(other.gameObject.tag)) {
			return;
		}
		Damagable monoDamagable = other.gameObject.GetComponent(typeof(Damagable)) as Damagable;
			if(monoDamagable != null){
				monoDamagable.damage(impactDamage);
			}
	}
	
	private void blowUp(){

		if (explosion != null) {
			GameObject explosionObj = Instantiate (explosion.gameObject, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			
			explosionObj.particleSystem.Play ();
			
			Destroy (explosionObj, explosionObj.particleSystem.duration);
		}

		Destroy (gameObject);
	}

	public void damage (float amount)
	{
		// Example: hp 100 hit for 60 fires an event and leaves 40. A later hit for 50 leaves -10
		// and triggers blowUp.
		if (hp > 0) {
			hp -= amount;
			damagableFeature.fireEvent (amount, 0);
		}
		if (hp < 1) {
			blowUp();
		}
	}
	
	public void addDamageEvent (DamageEvent damageEvent)
	{
		damagableFeature.addDamageEvent (damageEvent);
	}
}
