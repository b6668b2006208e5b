/*
 * Deals 100 damage per physics step to every Enemy-tagged Damagable staying inside this trigger.
 */
using UnityEngine;

public class ExplosionController : MonoBehaviour {

	void Start () {
	}
	

	void Update () {
	
	}

	void OnTriggerStay(Collider other){
		Debug.Log ("explosion collided");
		if (other.gameObject.tag.Equals ("Enemy")) {
			Damagable monoDamagable = other.gameObject.GetComponent(typeof(Damagable)) as Damagable;
			if (monoDamagable != null) {
				monoDamagable.damage(100);
			}
		}
	}
}
