using UnityEngine;

public class BulletController : MonoBehaviour {

	public ExplosionController explosion;  
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        // Bullets farther than 1000 units from the world origin are destroyed, so missed shots do
        // not live forever.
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
		
		Debug.Log("explosion is null? " + (explosion == null));
        // explosion must be assigned; the copy is destroyed once its particle system duration has
        // elapsed.
        GameObject expl = (GameObject )Instantiate(explosion.gameObject, 
            gameObject.transform.position, gameObject.transform.rotation);
		
        expl.particleSystem.Play();
        Destroy(expl, expl.particleSystem.duration);

		// find out, does the collided object has a sense of Damatable 
		Damagable obj = other.gameObject.GetComponent(typeof(Damagable)) as Damagable;
		
		// if so, colliding with the bullet means end of existance for the object
		if (obj != null) 
		{
			// A bullet deals 100, against 40 for arrows and light bullets.
			obj.damage(100);
		}
		
        // Destroyed on any hit that passed the tag filter, whether the target is damagable or not.
        Destroy(gameObject); 
    }
}
