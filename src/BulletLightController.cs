using UnityEngine;

public class BulletLightController : MonoBehaviour {
	
	public ParticleSystem	bloodSpark;
	

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
       
        // Light bullets farther than 1000 units from the world origin are destroyed.
        if (Mathf.Abs(gameObject.transform.position.magnitude) > 1000) {
            Destroy(gameObject);
        }
	}
	
	void OnTriggerEnter(Collider other)
    {
		// effects and player are skipped, bullet is kept safe from any actions
		// otherwise it will explode instantly
		if(other == null || other.gameObject == null || 
			"Effect".Equals(other.gameObject.tag)|| 
			"Player".Equals(other.gameObject.tag))
		{
			return;
		}
		
		// find out, does the collided object has a sense of Damatable 
		Damagable obj = other.gameObject.GetComponent(typeof(Damagable)) as Damagable;
		
		// if so, colliding with the bullet means end of existance for the object
		if (obj != null) 
		{
			// Deals 40, the same as an arrow; the bullet is removed whether or not the target
			// takes damage.
			obj.damage(40);
		}
		
        // bloodSpark must be assigned; the copy plays where the bullet hit, in the prefab's stored
        // rotation, and is destroyed after 2 seconds.
        ParticleSystem p = (ParticleSystem) Instantiate(bloodSpark,
            gameObject.transform.position, bloodSpark.transform.rotation);
        p.Play();
        Destroy(p.gameObject, 2);
        Destroy(gameObject); 
    }
}
