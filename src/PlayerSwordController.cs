/*
 * Each Enemy-tagged Damagable entering the blade's trigger takes 80 damage. If a blood effect is
 * set, a copy plays at the sword edge and is removed after two seconds.
 */
using UnityEngine;

public class PlayerSwordController : MonoBehaviour {

	public ParticleSystem bloodSpark;
	public GameObject swordEdge;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter (Collider other)
	{
		if (other == null || other.gameObject == null || !"Enemy".Equals(other.gameObject.tag)) {
						return;
				}
		Damagable monoDamagable = other.gameObject.GetComponent(typeof(Damagable)) as Damagable;
		if(monoDamagable != null ){
			monoDamagable.damage(80);

			if(bloodSpark != null){
				ParticleSystem sparkObject = Instantiate(bloodSpark, swordEdge.transform.position, gameObject.transform.rotation) as ParticleSystem;
				sparkObject.Play();
				Destroy(sparkObject.gameObject, 2f);
			}
		}
	}
}
