/*
 * Handles the arrow's first trigger contact with an object tagged Enemy or Terrain: it stops the
 * arrow, deals 40 damage and plays two blood sparks if the target has a Damagable, then sticks the
 * arrow to the target.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour {

	public ParticleSystem	bloodSpark;
	
	/// <summary>
	/// Set on the first accepted hit, so later trigger contacts are ignored and damage is applied
	/// once.
	/// </summary>
	bool wasted;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnTriggerEnter(Collider other)
    {
		if(wasted || other == null || other.gameObject == null || 
			 (!"Enemy".Equals(other.gameObject.tag) && !"Terrain".Equals(other.gameObject.tag)))
		{
			return;
		}
		
		wasted = true;
		
		if (!gameObject.rigidbody.isKinematic) {
			gameObject.rigidbody.velocity = Vector3.zero;
		}
		
		// Damagable object  hit
		Damagable obj = other.gameObject.GetComponent(typeof(Damagable)) as Damagable;
		if (obj != null) 
		{
			obj.damage(40);
			
			if(bloodSpark != null)
		    {
		        ParticleSystem p1 = (ParticleSystem) Instantiate(bloodSpark,
		            gameObject.transform.position, gameObject.transform.rotation);
		        // The second copy is turned 180 degrees about X, so the two bursts point in
		        // opposite directions.
		        ParticleSystem p2 = (ParticleSystem ) Instantiate(bloodSpark,
		            gameObject.transform.position, gameObject.transform.rotation * Quaternion.Euler(180, 0, 0));
		        p1.Play();
		        p2.Play();
		        Destroy(p1.gameObject, 2);
		        Destroy(p2.gameObject, 2);
		    }
		}
		
		// Enemy controller processing arrow object separately
		EnemyController controller = other.gameObject.GetComponent<EnemyController>();
		if (controller != null)
		{
			// Enemies take the arrow themselves; other targets become its parent, and making it
			// kinematic stops physics from moving it off them.
			controller.addNestedObject(gameObject);
		} else {
			gameObject.transform.parent = other.gameObject.transform;
			gameObject.rigidbody.isKinematic = true;
		}
	}
}
