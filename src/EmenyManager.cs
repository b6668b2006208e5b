/*
 * Spawns waves of enemies at random points on random spawn planes. The first wave comes 0.1 s
 * after Start, then a new wave every 10 s, each wave 1.2 times larger than the last. Spawning
 * stops once the game is completed. Each enemy gets a callback that adds 100 score at its position
 * when its hit points fall below 1.
 */
using UnityEngine;

public class EmenyManager : MonoBehaviour {

	public EnemyController[] enemies;
	public GameObject[] spawnPlains;

	public Game game;

	public float enemyDensity;
	public float minRange;
	public float maxRange;

	void Start () {
		Invoke("afterInit", 0.1f);
	}

	private void afterInit(){

		spawnEnemy ();
	}
	
	void Update () {
	}

	private void spawnEnemy(){

		if (Game.isCompleated) {
						return;
				}
		
		// enemyDensity is a float, so a density of 2.4 spawns three enemies (i = 0, 1, 2).
		for (int i = 0; i < enemyDensity; i++) {
			
			float x = UnityEngine.Random.Range (-5f, 5f);
			float z = UnityEngine.Random.Range (-5f, 5f);

			float rotY = UnityEngine.Random.Range (0f, 360f);

			float range = UnityEngine.Random.Range (minRange, maxRange);
			
			if (x == 0f && z == 0f) {
				x = 1f;
			}
			
			int planeIndex = UnityEngine.Random.Range(0, spawnPlains.Length);
			
			Transform selectedPlain = spawnPlains [planeIndex].transform;
			
			// Offsets in [-5, 5] are scaled by the plane's scale and shifted by its position,
			// matching the 10-unit side of a default Unity plane.
			x = x * selectedPlain.localScale.x + selectedPlain.position.x;
			z = z * selectedPlain.localScale.z + selectedPlain.position.z;
			
			Debug.Log("new enemy pos: "+x+", "+z);
			Vector3 pos = new Vector3(x, selectedPlain.position.y, z);

			// max lvl to spawn new enemy type
			int maxItemLevel = 1 + ((MApplication.instance.currentLevel + 1) / 3);
			// Integer division: currentLevel 4 gives 1 + 5/3 = 2, so only the first two prefabs
			// can appear. The cap keeps the index in range.
			if (maxItemLevel > enemies.Length) {
				maxItemLevel = enemies.Length;
			}

			int index = UnityEngine.Random.Range(0, maxItemLevel);
			EnemyController newEnemy = enemies [index];
			
			newEnemy = Instantiate(newEnemy, pos, Quaternion.Euler(0, rotY, 0)) as EnemyController;
		
			newEnemy.addDamageEvent(delegate (float amount, float hpLeft) {
				if(hpLeft < 1){ // enemy is killed
					game.addScore(100, newEnemy.transform.position);
				}
			});

			newEnemy.activateEnemy();
		}
		enemyDensity *= 1.2f;
		Invoke ("spawnEnemy", 10);
	}
}
