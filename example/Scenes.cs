/*
 * Builds each scene in code: Register ties each scene name to a builder method that creates the
 * objects, adds their components and sets their fields. Small helpers make a named object under an
 * optional parent at a local position: optionally tagged with a 3D collider, or with a sprite, a
 * 2D collider and a button. Game is the largest builder: it makes the car, camera, levels,
 * hazards, controls, enemies and popups, then hands them to the Game component. Two environment
 * variables pick the control scheme and whether debug overlays are on.
 */
using UnityEngine;

/// <summary>
/// The scenes the scripts load by name, built as the engine's scene files would build them (those
/// files are not written): the objects, their scripts and the scripts' fields. The art is blank.
/// </summary>
public static class Scenes {

	/// <summary>
	/// These names must match the strings the scripts load, such as 'Menu' in MScene.OnBackClick.
	/// </summary>
	public static void Register() {
		Engine.RegisterScene("Menu", Menu);
		Engine.RegisterScene("Settings", Settings);
		Engine.RegisterScene("Levels", Levels);
		Engine.RegisterScene("LoadingScreen", LoadingScreen);
		Engine.RegisterScene("Game", Game);
	}

	/// <summary>
	/// The parent is set before the position, so x, y and z are relative to the parent; with no
	/// parent they are world coordinates.
	/// </summary>
	static GameObject obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Each tagged object also gets a 3D Collider, which the hazards, triggers and checkpoints
	/// built below all rely on having.
	/// </summary>
	static GameObject tagged(string name, string tag, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = obj(name, parent, x, y, z);
		go.tag = tag;
		go.AddComponent<Collider>();
		return go;
	}

	/// <summary>
	/// A button gets a sprite and a 2D collider; Host.reachable needs that enabled 2D collider
	/// before a click reaches it. T lets the same steps build subclasses such as MLevelButton.
	/// </summary>
	static T button<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : MButton, new() {
		GameObject go = obj(name, parent, x, y);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Collider2D>();
		return go.AddComponent<T>();
	}

	static MButton button(string name, GameObject parent = null, float x = 0, float y = 0) {
		return button<MButton>(name, parent, x, y);
	}

	/// <summary>
	/// The text defaults to empty, so labels the scripts fill in later start blank.
	/// </summary>
	static tk2dTextMesh label(string name, GameObject parent = null, string text = "") {
		tk2dTextMesh label = obj(name, parent).AddComponent<tk2dTextMesh>();
		label.text = text;
		return label;
	}

	static GameObject sprite(string name, GameObject parent = null) {
		GameObject go = obj(name, parent);
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	/// <summary>
	/// Returns the new component rather than the object, so callers can set its fields at once.
	/// </summary>
	static T sprite<T>(string name, GameObject parent = null) where T : Component, new() {
		return sprite(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// The fill is a child sprite named after the bar plus 'Fill'; MSlider.value scales its x, so a
	/// value of 0.5 makes it half as wide.
	/// </summary>
	static MSlider bar(string name) {
		MSlider bar = obj(name).AddComponent<MSlider>();
		bar.fill = sprite(name + "Fill", bar.gameObject);
		return bar;
	}

	/// <summary>
	/// Tagged MainCamera so Camera.main finds it, and placed 10 units back on z; the menu scenes
	/// ask for an orthographic camera, Game for a perspective one at y 5.
	/// </summary>
	static GameObject camera(bool orthographic, float y = 0) {
		GameObject go = tagged("Main Camera", "MainCamera", null, 0, y, -10);
		go.AddComponent<Camera>().orthographic = orthographic;
		return go;
	}

	/// <summary>
	/// Each menu background is an MSprite with a BackScript on the same object.
	/// </summary>
	static void background() {
		sprite<MSprite>("Back").gameObject.AddComponent<BackScript>();
	}

	static void Menu() {
		camera(true);
		background();
		button("PlayBtn", null, 0, 1);
		button("SettingsBtn", null, 0, -1);
		GameObject music = Engine.MakePrefab(obj("Music"));
		music.AddComponent<AudioSource>();
		obj("Menu").AddComponent<Menu>().music = music;
	}

	static void Settings() {
		camera(true);
		obj("Settings").AddComponent<MPopup>();
		ChooseControlsManager controls = obj("Controls").AddComponent<ChooseControlsManager>();
		controls.accelBtn = button("AccelBtn", null, -2, 2);
		controls.slideBtn = button("SlideBtn", null, 2, 2);
		RateScript rate = obj("Rate").AddComponent<RateScript>();
		rate.rateLabel = obj("RateLabel", rate.gameObject, 0, 1).AddComponent<MLabel>();
		rate.rateLabel.text = "Rate us:";
		// Five star buttons sit at x -2 to 2 under the Rate object, each with a disabled 'Lit'
		// child sprite, so every star starts unlit.
		rate.stars = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			rate.stars[i] = button("Star" + (i + 1), rate.gameObject, i - 2, 0).gameObject;
			sprite("Lit", rate.stars[i]).GetComponent<SpriteRenderer>().enabled = false;
		}
	}

	static void Levels() {
		camera(true);
		background();
		button("BackBtn", null, -7, 4);
		// The single tile carries three inactive star sprites and a blank Number label;
		// MLevelButton.SetStars(2) would activate Star1 and Star2 only.
		MLevelButton tile = button<MLevelButton>("Tile");
		tile.stars = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			tile.stars[i] = sprite("Star" + (i + 1), tile.gameObject);
			tile.stars[i].SetActive(false);
		}
		label("Number", tile.gameObject);
		Levels levels = obj("Levels").AddComponent<Levels>();
		levels.tile = tile.gameObject;
	}

	static void LoadingScreen() {
		camera(true);
		obj("LoadingScreen").AddComponent<LoadingScreen>();
	}

	/// <summary>
	/// Radius 0.4, suspension travel 0.2 and spring 20000 are the same for all four wheels; y is 0
	/// relative to the car.
	/// </summary>
	static WheelCollider wheel(string name, GameObject car, float x, float z) {
		WheelCollider wheel = obj(name, car, x, 0, z).AddComponent<WheelCollider>();
		wheel.radius = 0.4f;
		wheel.suspensionDistance = 0.2f;
		wheel.suspensionSpring.spring = 20000;
		return wheel;
	}

	/// <summary>
	/// Each call adds another AxeStableBar to the car, with one mesh object per wheel at the
	/// wheel's local x and z but y 0; called twice, the car ends with two bars.
	/// </summary>
	static AxeStableBar axle(GameObject car, WheelCollider left, WheelCollider right) {
		AxeStableBar bar = car.AddComponent<AxeStableBar>();
		bar.wheelLeft = left;
		bar.wheelRight = right;
		bar.wheelLeftObject = obj(left.name + "Mesh", car, left.transform.localPosition.x, 0, left.transform.localPosition.z);
		bar.wheelRightObject = obj(right.name + "Mesh", car, right.transform.localPosition.x, 0, right.transform.localPosition.z);
		return bar;
	}

	static AudioSource sound(string name, GameObject parent = null) {
		return tagged(name, "Sounds", parent).AddComponent<AudioSource>();
	}

	/// <summary>
	/// The label goes through Engine.MakePrefab and then gets a Rigidbody; PlusLabel and MinusLabel
	/// are built this way.
	/// </summary>
	static tk2dTextMesh floatingLabel(string name) {
		tk2dTextMesh label = Engine.MakePrefab(Scenes.label(name));
		label.gameObject.AddComponent<Rigidbody>();
		return label;
	}

	/// <summary>
	/// Popups start inactive, so they are hidden and GameObject.Find does not see them or their
	/// children until they are activated.
	/// </summary>
	static GameObject popup(string name) {
		GameObject popup = obj(name);
		popup.SetActive(false);
		return popup;
	}

	/// <summary>
	/// The Game component is made first, so the levels, finish lines, bonuses and lose zone made
	/// later can hold a reference to it.
	/// </summary>
	static void Game() {
		Game game = obj("Game").AddComponent<Game>();
		GameObject cameraObject = camera(false, 5);

		// The car: the player script, a Damagable that the weapons and hazards hit.
		GameObject car = tagged("Player", "Player");
		PlayerController player = car.AddComponent<PlayerController>();
		Rigidbody body = car.AddComponent<Rigidbody>();
		body.mass = 1000;
		EngineController engine = car.AddComponent<EngineController>();
		// The centre-of-mass marker sits half a unit below the car's origin.
		player.COM = obj("COM", car, 0, -0.5f, 0).transform;
		// Wheels sit 1 to each side and 1.5 ahead or behind: FrontLeft at (-1, 0, 1.5), RearRight
		// at (1, 0, -1.5).
		WheelCollider frontLeft = wheel("FrontLeft", car, -1, 1.5f), frontRight = wheel("FrontRight", car, 1, 1.5f);
		WheelCollider rearLeft = wheel("RearLeft", car, -1, -1.5f), rearRight = wheel("RearRight", car, 1, -1.5f);
		axle(car, frontLeft, frontRight);
		axle(car, rearLeft, rearRight);
		// Only the front pair steers and all four are in allWheels, while throttleWheels below
		// holds just the rear pair.
		player.steerWheels = new WheelCollider[] { frontLeft, frontRight };
		player.allWheels = new WheelCollider[] { frontLeft, frontRight, rearLeft, rearRight };
		player.maxSteerAngle = 30;
		player.maxBreakTorque = 400;
		player.engine = engine;
		engine.maxTorque = 300;
		engine.maxRpm = 6000;
		// The torque curve has keys at 0, 0.5 and 1 with values 0.6, 1 and 0.7; the gear box has
		// one key for each gear index from 0 to 3.
		engine.engineTorqueCurve = new AnimationCurve(new Keyframe(0, 0.6f), new Keyframe(0.5f, 1), new Keyframe(1, 0.7f));
		engine.gearBox = new AnimationCurve(new Keyframe(0, 3), new Keyframe(1, 2), new Keyframe(2, 1.4f), new Keyframe(3, 1));
		engine.throttleWheels = new WheelCollider[] { rearLeft, rearRight };
		engine.engineSource = sound("EngineSound", car);
		engine.smoke = obj("Smoke", car, 0, 0, -2);
		engine.smoke.AddComponent<ParticleSystem>();
		engine.smoke.SetActive(false);
		// The crash trigger is a child of the car with its own sound controller, which holds two
		// MSound components, each on a child tagged Sounds.
		GameObject crash = tagged("CrashTrigger", "Untagged", car);
		crash.AddComponent<CrashTrigger>().CrashSoundController = crash.AddComponent<CrashSoundController>();
		crash.GetComponent<CrashSoundController>().CrashSounds = new MSound[] {
			sound("CrashSound1", crash).gameObject.AddComponent<MSound>(), sound("CrashSound2", crash).gameObject.AddComponent<MSound>()
		};

		CameraController follow = cameraObject.AddComponent<CameraController>();
		follow.player = player;
		follow.distance = 10;
		follow.verticAngle = 30;
		follow.turnSpeed = 1;

		GameObject ai = tagged("AICar", "Enemy");
		SmartAICar2_3 aiDriver = ai.AddComponent<SmartAICar2_3>();

		// The levels, off until the game sets up the chosen one.
		GameObject levels = obj("Levels");
		// Two inactive levels, shifted 100 units along x per index, share the one player, AI car
		// and Game. For i = 1 the spawn is at x 100 turned 90 degrees, the waypoints at 120, 140
		// and 160, the checkpoints at 130 and 160 and the finish at 190.
		for (int i = 0; i < 2; i++) {
			GameObject level = obj("Level" + (i + 1), levels);
			level.SetActive(false);
			LevelController controller = level.AddComponent<LevelController>();
			controller.player = player;
			controller.game = game;
			controller.AIs = new SmartAICar2_3[] { aiDriver };
			controller.aiRoot = ai;
			controller.playerPosition = obj("PlayerSpawn", level, 100 * i, 0, 0).transform;
			controller.playerPosition.rotation = Quaternion.Euler(0, 90 * i, 0);
			controller.aiPosition = obj("AISpawn", level, 100 * i, 0, 5).transform;
			controller.waypoints = obj("Waypoints", level);
			controller.controlPoints = obj("Checkpoints", level);
			for (int j = 1; j <= 3; j++) {
				obj("Waypoint" + j, controller.waypoints, 100 * i + 20 * j, 0, 0);
			}
			for (int j = 1; j <= 2; j++) {
				// Each checkpoint's TrackSpot points back at its own level's controller.
				tagged("Checkpoint" + j, "Untagged", controller.controlPoints, 100 * i + 30 * j, 0, 0).AddComponent<TrackSpot>().level = controller;
			}
			FinishController finishLine = tagged("Finish", "Finish", level, 100 * i + 90, 0, 0).AddComponent<FinishController>();
			finishLine.level = controller;
			finishLine.game = game;
		}

		for (int i = 1; i <= 2; i++) {
			// Bonus1 at x 10 is worth 10 and Bonus2 at x 20 is worth 20.
			BonusController bonus = tagged("Bonus" + i, "Bonus", null, 10 * i, 0, 2).AddComponent<BonusController>();
			bonus.game = game;
			bonus.price = 10 * i;
		}
		tagged("LoseZone", "Untagged", null, 0, -20, 0).AddComponent<LooseTriggerController>().game = game;

		// One explosion prefab serves the mine, the bullet and the rocket through the same
		// ExplosionController reference.
		GameObject explosion = Engine.MakePrefab(tagged("Explosion", "Effect"));
		explosion.AddComponent<ExplosionController>();
		explosion.AddComponent<ParticleSystem>();
		MineController mine = tagged("Mine", "Untagged", null, 15, 0, -2).AddComponent<MineController>();
		mine.impactDamage = 10;
		mine.explosion = explosion.GetComponent<ExplosionController>();

		// The weapons and hazards, wired as their prefabs would be; they stay where they are placed.
		ParticleSystem spark = Engine.MakePrefab(obj("BloodSpark").AddComponent<ParticleSystem>());
		PlayerSwordController sword = tagged("Sword", "Untagged", car, 0, 0, 2).AddComponent<PlayerSwordController>();
		sword.bloodSpark = spark;
		sword.swordEdge = obj("SwordEdge", sword.gameObject, 0, 0, 1);
		GameObject arrowShot = tagged("Arrow", "Untagged", null, -10, 0, -10);
		arrowShot.AddComponent<Rigidbody>();
		arrowShot.AddComponent<ArrowController>().bloodSpark = spark;
		tagged("Bullet", "Untagged", null, -5, 0, -10).AddComponent<BulletController>().explosion = mine.explosion;
		tagged("LightBullet", "Untagged", null, 0, 0, -10).AddComponent<BulletLightController>().bloodSpark = spark;
		GameObject rocketShot = tagged("Rocket", "Untagged", null, 5, 0, -10);
		rocketShot.AddComponent<Rigidbody>();
		EnemyRocketController rocket = rocketShot.AddComponent<EnemyRocketController>();
		rocket.impactDamage = 20;
		rocket.explosion = mine.explosion;
		tagged("CleaningZone", "Untagged", null, 0, -50, 0).AddComponent<CleaningController>();
		obj("Model", car).AddComponent<AnimationEventsController>().animationProcessor = car;

		DirectionArrowController arrow = obj("DirectionArrow", null, 0, 3, 0).AddComponent<DirectionArrowController>();
		arrow.followObjcet = car;
		arrow.targetObject = ai;

		// The driving controls.
		UIWheel uiWheel = sprite<UIWheel>("Wheel");
		// The joystick is made before the branch below, so both control schemes can use it.
		uiWheel.movementJoystick = obj("Joystick").AddComponent<CNJoystick>();
		uiWheel.wheelSpeed = 5;
		player.uiWheel = uiWheel;
		// Only the exact value '1' picks the joystick branch; unset or any other value builds the
		// wheel, the pedal buttons and the gear controls. In the joystick branch the player's
		// throttle, brake and reverse buttons are never assigned.
		if (System.Environment.GetEnvironmentVariable("GAME_JOYSTICK") == "1") {
			// The on-screen joystick drives and spins the car in place of the wheel and pedals.
			JoystickControlAdapter drive = obj("JoystickControls").AddComponent<JoystickControlAdapter>();
			drive.player = player;
			drive.mainWheel = rearLeft;
			drive.movementJoystick = uiWheel.movementJoystick;
			car.AddComponent<PlayerSpinController>().joystick = uiWheel.movementJoystick;
		} else {
			WheelControlAdapter controls = obj("WheelControls").AddComponent<WheelControlAdapter>();
			controls.player = player;
			controls.engine = engine;
			controls.uiWheel = uiWheel;
			// The chained assignments give the control adapter and the player the same button
			// object.
			controls.throttleButton = player.throttleButton = button("ThrottleBtn", null, 6, -3);
			controls.breakButton = player.breakButton = button("BrakeBtn", null, 4, -3);
			controls.reverseButton = player.reverseButton = button("ReverseBtn", null, 2, -3);
			controls.GearUpButton = button("GearUpBtn", null, 6, -1);
			controls.GearDownButton = button("GearDownBtn", null, 4, -1);
			controls.GearBoxLabel = label("GearLabel", null, "1");
		}
		// The speedometer reads the rear left wheel, the same wheel the joystick branch uses as
		// its main wheel.
		VelocityMeter meter = obj("Speedometer").AddComponent<VelocityMeter>();
		meter.meterArrow = sprite("Needle", meter.gameObject);
		meter.maxAngle = 240;
		meter.ValuePerDegree = 1;
		meter.wheel = rearLeft;
		meter.smooth = 5;

		// The enemies: a template the waves copy, and where they come from.
		GameObject enemy = Engine.MakePrefab(tagged("Enemy", "Enemy"));
		EnemyController enemyScript = enemy.AddComponent<EnemyController>();
		enemy.AddComponent<Animator>();
		enemyScript.movingObject = enemy.AddComponent<Rigidbody>();
		enemyScript.movingObject.mass = 70;
		enemyScript.mainHips = obj("Hips", enemy);
		enemyScript.target = car;
		EmenyManager enemies = obj("EnemyManager").AddComponent<EmenyManager>();
		enemies.enemies = new EnemyController[] { enemyScript };
		enemies.spawnPlains = new GameObject[] { obj("SpawnPlane1", null, 40, 0, 40), obj("SpawnPlane2", null, -40, 0, 40) };
		enemies.game = game;
		enemies.enemyDensity = 2;
		enemies.maxRange = 5;

		// The screen: buttons, labels, bars and popups.
		button("PauseBtn", null, 7, 4);
		MPause pause = popup("PausePopup").AddComponent<MPause>();
		pause.label = label("PauseLabel", pause.gameObject);
		pause.back = sprite<MSprite>("PauseBack", pause.gameObject).gameObject;
		pause.menuBtn = button("PauseMenuBtn", pause.gameObject, -2, -2);
		pause.resumeBtn = button("PauseResumeBtn", pause.gameObject, 0, -2);
		pause.replayBtn = button("PauseReplayBtn", pause.gameObject, 2, -2);
		// The finish popup holds three star sprites, each with a particle effect child, and three
		// fill sprites that start inactive.
		MFinish finish = popup("FinishPopup").AddComponent<MFinish>();
		finish.label = label("FinishLabel", finish.gameObject);
		finish.back = sprite<MSprite>("FinishBack", finish.gameObject).gameObject;
		finish.menuBtn = button("FinishMenuBtn", finish.gameObject, -2, -2);
		finish.resumeBtn = button("FinishResumeBtn", finish.gameObject, 0, -2);
		finish.replayBtn = button("FinishReplayBtn", finish.gameObject, 2, -2);
		finish.stars = new GameObject[3];
		finish.starsFill = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			finish.stars[i] = sprite("FinishStar" + (i + 1), finish.gameObject);
			GameObject effect = obj("StarEffect", finish.stars[i]);
			effect.AddComponent<ParticleSystem>();
			effect.AddComponent<CFX_MyScript>();
			finish.starsFill[i] = sprite("FinishStarFill" + (i + 1), finish.gameObject);
			finish.starsFill[i].SetActive(false);
		}
		// This dialog reuses the AccelBtn and SlideBtn names from Settings; because it starts
		// inactive, Host's find lists these buttons after any active objects of the same name.
		GameObject dialog = popup("ControlsDialog");
		ChooseControlsManager choose = dialog.AddComponent<ChooseControlsManager>();
		choose.accelBtn = button("AccelBtn", dialog, -2, 0);
		choose.slideBtn = button("SlideBtn", dialog, 2, 0);
		sound("Ambience");

		// The developer's overlays, off as in the shipped scene unless GAME_DEBUG=1.
		game.debugMode = engine.GUIenabled = System.Environment.GetEnvironmentVariable("GAME_DEBUG") == "1";
		game.player = player;
		game.arrow = arrow;
		game.weaponManager = obj("Weapons").AddComponent<WeaponManager>();
		game.pause = pause.gameObject;
		game.finish = finish.gameObject;
		game.controlsDialog = dialog;
		game.timerLabel = label("Timer", null);
		game.scoreLabel = label("Score", null);
		game.hitPointsBar = bar("HPBar");
		// Setting the value to 1 also scales HPBarFill to full width.
		game.hitPointsBar.value = 1;
		game.starsBar = bar("StarsBar");
		game.plusLabel = floatingLabel("PlusLabel");
		game.minusLabel = floatingLabel("MinusLabel");
		game.terrain = tagged("Terrain", "Terrain", null, 0, -1, 0).AddComponent<Terrain>();
		game.levels = levels;
	}
}
