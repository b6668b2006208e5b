/*
 * Spawns with a random rotation. A Player entering its trigger adds price to the game score at its
 * position and removes it, and any damage fires the registered damage events with that amount
 * before destroying it.
 */
using UnityEngine;

public class BonusController : MonoBehaviour, Damagable {
	
	public Game  game;
	public int price;
	Vector3 turnDir;
	
	DamagableFeature	damagableFeature = new DamagableFeature();
	
	// Use this for initialization
	void Start () {
		gameObject.transform.rotation = Quaternion.
			EulerAngles(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void damage(float amount)
	{
		damagableFeature.fireEvent(amount, 0);
		Destroy(gameObject);
	}
	
	public void addDamageEvent(DamageEvent damageEvent)
	{
		damagableFeature.addDamageEvent(damageEvent);
	}
	
	void OnTriggerEnter(Collider other)
    {
		if(!"Player".Equals(other.gameObject.tag))
		{
			return;
		}
		
		game.addScore(price, gameObject.transform.position);
		Destroy(gameObject);
	}
}
