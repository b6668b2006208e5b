/*
 * Spawns enemies in the Game scene and checks how they walk, attack, take hits and die, and how
 * arrows, bullets, the sword, mines, rockets and explosions hit or pass over them. play() fixes
 * the random seed and slide controls before loading, so spawn positions and counts repeat, and
 * keeps the mine's explosion template for later copies. Weapons are applied directly with
 * Engine.Meet or through "enter" and "event" commands. Results are read from hit points, the HP
 * bar, the score label and clone counts.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : EngineTest {

	/// <summary>
	/// Records each animation callback as one letter, in call order, so a test can check which
	/// events reached it.
	/// </summary>
	class Processor : MonoBehaviour, AnimationProccedable {
		public string calls = "";
		public void doAttack() { calls += "a"; }
		public void doReady() { calls += "r"; }
		public void doDie() { calls += "d"; }
	}

	ExplosionController blast;

	void play(params string[] commands) {
		Random.seed = 7;
		MApplication.instance.profile.controls = BaseProfile.Controls.SLIDE;
		start("Game", commands);
		// Taken right after load, while the mine still exists; tests instantiate copies of it
		// rather than using it in place.
		blast = find<MineController>("Mine").explosion;
	}

	static int count(string name) => named(name).Length;

	/// <summary>
	/// n counts from 1 in scene order, so enemy(2) is the second spawned clone.
	/// </summary>
	static EnemyController enemy(int n = 1) => find("Enemy(Clone)", n).GetComponent<EnemyController>();

	/// <summary>
	/// Reads the Animator's animState integer; in these tests 2 follows reaching the player and 3
	/// follows death.
	/// </summary>
	static int state(EnemyController e) => e.GetComponent<Animator>().integers["animState"];

	static bool near(Vector3 a, Vector3 b, float d) => Vector3.Distance(a, b) < d;

	[Fact]
	public void WavesSpawnOnThePlanesGrowAndStopWhenTheLevelEnds() {
		play("wait 0.2");
		Assert.Equal(2, count("Enemy(Clone)"));
		Vector3 p = enemy().transform.position;
		// The first enemy appears about 40 units out on x, on either side, and about 40 on z, each
		// within 5.
		Assert.True(Mathf.Abs(Mathf.Abs(p.x) - 40) <= 5 && Mathf.Abs(p.z - 40) <= 5);
		run("wait 10");
		// The wave grows from 2 to 5 over the next ten seconds.
		Assert.Equal(5, count("Enemy(Clone)"));
		run("wait 8");
		// Once the level completes, no more spawn and the count stays at 5.
		find<Game>("Game").Complete(true, 3);
		run("wait 3");
		Assert.Equal(5, count("Enemy(Clone)"));
	}

	[Fact]
	public void EnemyTypesGrowWithTheLevelUpToTheTemplates() {
		// Level 1 spawns only the first template; from level 2 on, the second template also
		// appears.
		foreach (int level in new[] { 1, 2, 5 }) {
			MApplication.instance.currentLevel = level;
			play();
			EmenyManager manager = find<EmenyManager>("EnemyManager");
			// The copy is named Brute so that its spawned copies are counted apart, as
			// "Brute(Clone)".
			EnemyController brute = Engine.MakePrefab((EnemyController)Object.Instantiate(manager.enemies[0]));
			brute.name = "Brute";
			manager.enemies = new[] { manager.enemies[0], brute };
			// Density 20 fills the wave to exactly 20 of both kinds together.
			manager.enemyDensity = 20;
			run("wait 0.2");
			Assert.Equal(20, count("Enemy(Clone)") + count("Brute(Clone)"));
			Assert.Equal(level > 1, count("Brute(Clone)") > 0);
		}
	}

	[Fact]
	public void EnemyWalksAtThePlayerAttacksHitsDiesOnceAndIsRemoved() {
		// The Player entering the first enemy's trigger makes that enemy attack in place; the
		// second is left to walk.
		play("wait 0.2", "enter Enemy(Clone) Player");
		EnemyController walker = enemy(2), toucher = enemy();
		Vector3 stopped = toucher.transform.position;
		// Clearing the walker's rotation checks that it turns itself towards the player.
		walker.transform.rotation = Quaternion.identity;
		run("wait 0.5");
		Assert.Equal(2, state(toucher));
		Assert.Equal(stopped, toucher.transform.position);
		Vector3 player = find("Player").transform.position, toPlayer = (player - walker.transform.position).normalized;
		Assert.True(near(walker.movingObject.velocity.normalized, toPlayer, 0.01f));
		run("wait 6");
		Assert.Equal(2, state(walker));
		Assert.True(near(walker.transform.position, player, 3) && near(walker.transform.forward, toPlayer, 0.01f));

		// The animation event on the second enemy deals the damage: 5 points, taking the bar from
		// 1 to 0.95.
		run("event Enemy(Clone) 2 damageTarget");
		Assert.Equal(0.95f, find<MSlider>("HPBar").value, 3);
		Assert.Equal("-5", find<tk2dTextMesh>("MinusLabel(Clone)").text);

		for (int i = 0; i < 3; i++) {
			// Three hits of 60, 180 in all, kill it; the score reads 100 and a plus label appears
			// one unit above it.
			walker.damage(60);
		}
		Assert.Equal("x 100", find<tk2dTextMesh>("Score").text);
		Assert.Equal(walker.transform.position + Vector3.up, find("PlusLabel(Clone)").transform.position);
		run("wait 0.02");
		Assert.Equal(3, state(walker));
		// The removeObject event destroys it, and Unity's bool conversion on a destroyed object
		// gives false.
		run("event Enemy(Clone) 2 removeObject");
		Assert.False(walker);
	}

	[Fact]
	public void WeaponsHitEnemies() {
		play("wait 0.2");
		EnemyController target = enemy();
		ArrowController arrow = find<ArrowController>("Arrow");
		// Two arrow meetings leave 60 hit points and two blood sparks; the arrow then sticks to
		// the hips and turns kinematic.
		Engine.Meet(arrow.gameObject, target.gameObject);
		Engine.Meet(arrow.gameObject, target.gameObject);
		Assert.Equal(60, target.hitPoints);
		Assert.Equal(2, count("BloodSpark(Clone)"));
		Assert.Equal(target.mainHips.transform, arrow.transform.parent);
		Assert.True(arrow.rigidbody.isKinematic);

		BulletLightController light = find<BulletLightController>("LightBullet");
		Engine.Meet(light.gameObject, target.gameObject);
		BulletController bullet = find<BulletController>("Bullet");
		Engine.Meet(bullet.gameObject, enemy(2).gameObject);
		// Hit points go below zero to -60 without clamping, one explosion appears among these
		// hits, and both bullets are destroyed on impact.
		Engine.Meet(find("Sword"), target.gameObject);
		run("wait 0.02");
		Assert.Equal(-60, target.hitPoints);
		Assert.Equal(0, enemy(2).hitPoints);
		Assert.Equal(4, count("BloodSpark(Clone)"));
		Assert.Equal(1, count("Explosion(Clone)"));
		Assert.False(light || bullet);

		target.hitPoints = 1000;
		// A copy of the mine's explosion halves 1000 to 500.
		Engine.Meet((GameObject)Object.Instantiate(blast.gameObject), target.gameObject);
		run("wait 0.1");
		Assert.Equal(500, target.hitPoints);
	}

	[Fact]
	public void WeaponsPassOverWhatTheyDoNotHit() {
		play("wait 0.2");
		GameObject player = find("Player"), terrain = find("Terrain"), bonus = find("Bonus1");
		GameObject effect = (GameObject)Object.Instantiate(blast.gameObject);
		ArrowController arrow = find<ArrowController>("Arrow");
		// An arrow does not stick to the player, but it does stick to the terrain.
		Engine.Meet(arrow.gameObject, player);
		Assert.Null(arrow.transform.parent);
		Engine.Meet(arrow.gameObject, terrain);
		Assert.Equal(terrain.transform, arrow.transform.parent);
		Assert.True(arrow.rigidbody.isKinematic);

		BulletController bullet = find<BulletController>("Bullet");
		BulletLightController light = find<BulletLightController>("LightBullet");
		// Neither bullet is destroyed by the player or by the explosion effect.
		foreach (GameObject shot in new[] { bullet.gameObject, light.gameObject }) {
			Engine.Meet(shot, player);
			Engine.Meet(shot, effect);
		}
		Engine.Meet(find("Sword"), bonus);
		// The sword leaves the bonus alone, and the explosion copy does not lower the player's HP.
		Engine.Meet(effect, player);
		run("wait 0.1");
		Assert.True(bullet && light && bonus);
		Assert.Equal(1f, find<MSlider>("HPBar").value);
		Assert.Equal(0, count("BloodSpark(Clone)"));
		// The one explosion is the copy made above.
		Assert.Equal(1, count("Explosion(Clone)"));
	}

	[Fact]
	public void MineRocketShotBonusAndCleaningZone() {
		play("wait 0.2");
		GameObject player = find("Player"), bonus = find("Bonus1");
		EnemyController target = enemy();
		MineController mine = find<MineController>("Mine");
		// One mine meeting takes 10 from the player (bar 0.9) and from the enemy (90), and leaves
		// the bonus.
		Engine.Meet(mine.gameObject, player);
		Engine.Meet(mine.gameObject, target.gameObject);
		Engine.Meet(mine.gameObject, bonus);
		Assert.Equal(0.9f, find<MSlider>("HPBar").value, 3);
		Assert.Equal(90, target.hitPoints);
		// An Enemy-tagged object with its own MineController takes the 10 damage there, so its hp
		// drops to 90.
		GameObject guarded = new GameObject("Guarded");
		guarded.tag = "Enemy";
		guarded.AddComponent<WeaponManager>();
		MineController behind = guarded.AddComponent<MineController>();
		Engine.Meet(mine.gameObject, guarded);
		Assert.Equal(90, behind.hp);
		// 60 damage leaves the mine standing; 40 more, 100 in all, destroys it with one explosion.
		mine.damage(60);
		run("wait 0.02");
		Assert.True(mine && bonus);
		mine.damage(40);
		run("wait 0.02");
		Assert.False(mine);
		Assert.Equal(1, count("Explosion(Clone)"));

		EnemyRocketController flying = (EnemyRocketController)Object.Instantiate(find<EnemyRocketController>("Rocket"));
		flying.speed = 10;
		// Within 0.1 s the rocket speeds up past its speed of 10.
		flying.activate(Vector3.forward);
		run("wait 0.1");
		Assert.True(flying.rigidbody.velocity.z > 10.5f);
		// A rocket hitting an enemy does no damage.
		run("enter Rocket Enemy(Clone)");
		Assert.Equal(90, target.hitPoints);
		EnemyRocketController rocket = find<EnemyRocketController>("Rocket"), shot = (EnemyRocketController)Object.Instantiate(rocket);
		// The light bullet hits a rocket copy; then the rocket costs the player 20 (0.9 to 0.7),
		// the light bullet takes the bonus, and the cleaning zone removes the enemy without
		// scoring.
		Engine.Meet((GameObject)Object.Instantiate(find("LightBullet")), shot.gameObject);
		run("enter Rocket Player", "enter LightBullet Bonus1", "enter CleaningZone Enemy(Clone)");
		Assert.Equal(0.7f, find<MSlider>("HPBar").value, 3);
		Assert.False(rocket || shot || bonus || target);
		Assert.Equal(3, count("Explosion(Clone)"));
		Assert.Equal("x 0", find<tk2dTextMesh>("Score").text);
	}

	[Fact]
	public void AnimationEventsGoToTheProcessorWhichIsRequired() {
		play();
		AnimationEventsController events = find<AnimationEventsController>("Model");
		Assert.Same(find<PlayerController>("Player"), events.animation);
		Processor processor = new GameObject("Processor").AddComponent<Processor>();
		events.animation = processor;
		// An object with no processor set produces the InvalidOperationException logged below.
		new GameObject("Orphan").AddComponent<AnimationEventsController>();
		run("event Model doAttack", "event Model doReady", "event Model doDie");
		Assert.Equal("ard", processor.calls);
		Assert.Contains("InvalidOperationException: animation instance is not set.", output.ToString());
	}
}
