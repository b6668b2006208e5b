/*
 * Runs one level: Start adds 20 seconds per level index to the time limit, counts the objects
 * tagged Bonus, initialises the matching LevelController, registers for player damage and starts
 * the countdown. Each OnUpdate shortens timeLeft until it runs out, which calls Complete(false,
 * 0). The star rating comes from the share of time left minus the number of enemies reported
 * through enemyFinishiated, and FixedUpdate keeps the stars bar in step with it. Complete is
 * guarded by the static isCompleated flag, so within one scene load the first win or loss pauses
 * the game, mutes sounds, shows the finish popup and saves stars only once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Game : MScene {
	/// <summary>
	/// Static, so it keeps its value across scene loads; Start resets it to false.
	/// </summary>
	public static bool isCompleated = false;
	
	public PlayerController player;
	public DirectionArrowController arrow;
	
	public WeaponManager weaponManager;
	
	public GameObject pause;
	public GameObject finish;
	
	public GameObject controlsDialog;
	
	public bool debugMode;
	public tk2dTextMesh timerLabel;
	
	public int score;
	private int maxScore;
	
	/// <summary>
	/// Base limit in seconds; with Start's 20 seconds per level, level index 2 gets 40 + 40 = 80.
	/// </summary>
	public float timeToFinish = 40;
	
	/// <summary>
	/// Used as a countdown: its ticks hold the remaining time, shown with the "mm:ss.f" format.
	/// </summary>
	private DateTime timeLeft = new DateTime();
	
	private int finishPlace = 1;

	public GameObject horizontTurret;
	public GameObject veritcalTurret;

	public tk2dTextMesh scoreLabel;

	public MSlider hitPointsBar;
	public MSlider starsBar;

	public tk2dTextMesh plusLabel;
	public tk2dTextMesh minusLabel;

	/// <summary>
	/// A set, so reporting the same enemy twice costs only one star.
	/// </summary>
	HashSet<GameObject> finishedEneimes = new HashSet<GameObject>();

	public Terrain terrain;

	public GameObject levels;

	private float cameraMove = 1;

	int framesAvr = 20;

	GameObject[] sounds;

	void OnDestroy() {
	}

	void Start()
	{
		// Only objects tagged Sounds at this moment are muted and unmuted later.
		sounds = GameObject.FindGameObjectsWithTag("Sounds");
		timeToFinish += MApplication.instance.currentLevel * 20;
		maxScore = GameObject.FindGameObjectsWithTag("Bonus").Length;

		// Passing true also finds inactive children; an out-of-range level index initialises none.
		LevelController[] level = levels.GetComponentsInChildren<LevelController>(true);

		if(MApplication.instance.currentLevel >= 0 && MApplication.instance.currentLevel < level.Length){
			level[MApplication.instance.currentLevel].InitLevel();
		}

		isCompleated = false;

		player.addDamageEvent(new DamageEvent(damagePlayer));
		
		HidePause();
		initUIButtons();

		pause.active = false;
		finish.active = false;
		setTimeLeft(timeToFinish);

		// A tenth of a second after start, afterInit calls addScore(0), which writes the current
		// score to the label.
		Invoke("afterInit", 0.1f);

		initControls();
	}


	protected override void OnUpdate () {

		// The screenshot key still works after completion; only the countdown stops.
		if (Input.GetKeyDown(KeyCode.Space)) {
			screenShoote();
		}

		if (isCompleated) {
			return;
		}

		updateTimeLeft();
	}
	
	private int frameIndex;
	
	void FixedUpdate(){
		updateStarsBar();
	}
	
	void afterInit(){
		addScore(0);
	}

	/// <summary>
	/// With accelerometer controls and a dialog assigned, the game starts paused behind the dialog;
	/// otherwise nothing happens.
	/// </summary>
	void initControls(){
		if (MApplication.instance.profile.controls == BaseProfile.Controls.ACCELEROMETR
		    && controlsDialog != null) {
			MApplication.instance.pause = true;
			
			controlsDialog.SetActive(true);
		}
	}
	
	public Terrain getCurrentTerrain(){
		return terrain;
	}
	
	public void addScore(int score, Vector3 position){
		
		// The "+N" label appears one unit above the position, rises at 2 units per second and is
		// destroyed after 4 seconds.
		tk2dTextMesh label = (tk2dTextMesh)Instantiate(plusLabel, position + Vector3.up*1, Camera.main.transform.rotation);
		label.text = "+" + score;
		label.rigidbody.velocity = Vector3.up*2;
		
		Destroy(label.gameObject, 4);
		
		addScore(score);
		
		updateStarsBar();
	}
	
	protected override void InitGui ()
	{
		
		base.InitGui ();
	}
	
	public void addScore(int count){
		score += count;
		scoreLabel.text = "x " + score;
	}
	
	private void initUIButtons(){
		
		getButton("PauseBtn").onClick 			= delegate(MButton a) { ShowPause(); };

	}
	
	public static void screenShoote(){
		// Range with ints excludes the upper bound, so names run from screen0 to screen11110 and a
		// repeated number overwrites an earlier file.
		string path = Application.persistentDataPath + "/screen" + UnityEngine.Random.Range(0, 11111) + ".png";
		Debug.Log(path);
		Application.CaptureScreenshot(path);
	}
	
	public void ShowPause(){
		MApplication.instance.pause = true;
		pause.active = true;
		
		DisableSounds();
		
	}
	
	public void HidePause(){
		MApplication.instance.pause = false;
		pause.active = false;
		
		EnableSounds();
		
	}
	
	private void DisableSounds(){
		foreach (GameObject audiSources in sounds) {
			audiSources.audio.mute = true;
		}
	}
	
	private void EnableSounds(){
		foreach (GameObject audiSources in sounds) {
			audiSources.audio.mute = false;
		}
	}
	
	public void RetryClick(){
		Application.LoadLevel("Game");
	}
	
	public void MenuClick(){
		Application.LoadLevel("Menu");
	}
	
	public void NextClick(){
		
		Application.LoadLevel("Menu");
	}
	
	private void ShowFinish(string text){
		finish.active = true;
		finish.GetComponentInChildren<MFinish>().label.text = text;
		
	}

	/// <summary>
	/// Does nothing when no object with that name exists in the scene.
	/// </summary>
	public static void ShowAds(){
		if (GameObject.Find("AdmobVNTISInterstitialObject") != null) {
			GameObject.Find("AdmobVNTISInterstitialObject").GetComponent<AdmobVNTIS_Interstitial>().showInterstitial();
		}
	}
	
	public void Complete(bool complete, int stars){
		if(isCompleated){
			return;
		}

		DisableSounds();

		isCompleated = true;

		MApplication.instance.profile.isFirstTime = false;

		// Shows the ad only when more than 15 seconds were used; with a 40 second limit and 20
		// seconds left, 20 were used and it shows.
		if (timeToFinish - Utils.dateTimeToSeconds(timeLeft) > 15) {
			Debug.Log("Show ad.");
			ShowAds();
		}

		MApplication.instance.pause = true;
		
		// Clamps stars to 0..3 before they are shown and saved.
		if (stars < 0) {
			stars = 0;
		} else if (stars > 3) {
			stars = 3;
		}
		
		ShowFinish(Localization.getText(complete ? "win" : "lose"));
		
		if(complete){
			finish.GetComponentInChildren<MFinish>().label.color = new Color(0f, 1f, 0f);
			finish.GetComponentInChildren<MFinish>().showStars(stars,complete);
		}else{
			finish.GetComponentInChildren<MFinish>().label.color = new Color(1f, 0f, 0f);
		}
		
		if(complete){
			// profile.levels counts unlocked levels; winning level index 0 raises it to at least
			// 2, so indices 0 and 1 can be chosen.
			MApplication.instance.profile.setStars(MApplication.instance.currentLevel, stars);
			// Unlocks the next level; replaying an earlier level locks none again.
			MApplication.instance.profile.levels = Math.Max(MApplication.instance.profile.levels, MApplication.instance.currentLevel + 2);
		}


	
	}
	
	UnityEngine.Quaternion turnRotationH;
	UnityEngine.Quaternion turnRotationV;

	bool isTurrelInMove;
	Vector3 turrelDirection;
	Vector3 attackCoords;
	
	void inputClick(UnityEngine.Vector3 clickPosition){
		// A hit on a collider tagged Button under the UI camera is ignored, so pressing a UI
		// button does not aim the turret.
		Ray rayUI = GameObject.Find("UICamera").GetComponent<Camera>().ScreenPointToRay(clickPosition);
		RaycastHit2D hitUI = Physics2D.Raycast (rayUI.origin, rayUI.direction);
		if (hitUI.collider != null) {
			if (hitUI.collider.gameObject.tag == "Button") {
				return;
			}
		}
		Ray ray = Camera.main.ScreenPointToRay(clickPosition);
		
		RaycastHit hit;
		Physics.Raycast(ray, out hit);
		
		
		// Direction runs from the clicked point to the turret and is normalised before building
		// the rotation.
		turrelDirection = horizontTurret.transform.position - hit.point;
		attackCoords = hit.point;
		
		turrelDirection = turrelDirection.normalized;

		turnRotationH = Quaternion.LookRotation(turrelDirection, Vector3.up);
		// Keeping only the y and w components leaves a turn about the vertical axis.
		turnRotationH.z = 0;
		turnRotationH.x = 0;

		isTurrelInMove = true;
	}

	void terrainClick(){
		if (Input.GetMouseButtonDown(0)) {
			inputClick(Input.mousePosition);
		} else if (Input.touchCount > 0) {
			inputClick(Input.touches[0].position);
		}
		
		if(isTurrelInMove){
			Quaternion from = horizontTurret.transform.rotation;
			// Slerp with t = 1 jumps straight to the target, so the next call measures an angle of
			// 0, stops the turn and shoots; while a touch is held it also shoots during the
			// turning call.
			horizontTurret.transform.rotation = Quaternion.Slerp(horizontTurret.transform.rotation, turnRotationH, 1);
			if(Quaternion.Angle(horizontTurret.transform.rotation, from) == 0){
				isTurrelInMove = false;
				player.shoot(attackCoords);
			}else if(Input.touchCount > 0){
				player.shoot(attackCoords);
			}
		}
	}


	
	protected override void OnBackClick ()
	{
		// Once completed, back goes to the menu; otherwise it toggles the pause popup.
		if(isCompleated){
			Application.LoadLevel("Menu");
		}else if(MApplication.instance.pause){
			HidePause();
		}else{
			ShowPause();
		}
	}
	
	public void finishate(){
		// The float star count is truncated toward zero, so 2.9 becomes 2 before Complete clamps
		// it.
		Complete(true, (int) getStarsCount());
	}
	
	public void spotChecked(){
		isSpotChecked = true;
	}
	
	public void loose(){
		Complete(false, 0);
	}
	
	private bool isSpotChecked;
	
	private void updateStarsBar(){
		starsBar.value = getStarsCount() / (3f);
	}

	/// <summary>
	/// Full 3 stars while at least 3/8 of the limit remains; with 40 seconds and 10 left, 8 * 10 /
	/// 40 = 2, then one star is taken per finished enemy.
	/// </summary>
	private float getStarsCount(){

		float secondsLeft    = Utils.dateTimeToSeconds(timeLeft);

		return Mathf.Min(3, 8 * secondsLeft / timeToFinish) - finishedEneimes.Count;
	}
	
	private int getRequreidScore(){
		
		// One tenth of the bonus count, truncated, times the level index: 25 bonuses at level 3
		// give 2 * 3 = 6.
		int scoreStart = (int)(0.1f * maxScore);
		
		return MApplication.instance.currentLevel * scoreStart;
	}
	
	private float avrFps;
	
	private void updateTimeLeft(){
		
		TimeSpan deltaTime = Utils.createTimeSpan(Time.deltaTime);
		// When this frame's delta would reach or pass zero, the level is lost and timeLeft is left
		// as it is, so the DateTime is never subtracted below its minimum.
		if(timeLeft.Ticks <= deltaTime.Ticks){
			Complete(false, 0);
		}else{
			timeLeft = timeLeft - deltaTime;
		}
		
		if(timerLabel != null){
			if(debugMode == false){
				timerLabel.text = timeLeft.ToString("mm:ss.f");
			}else{
				// In debug mode the label shows position and the average fps over 20 frames; the
				// frame that writes the label adds no sample.
				if(frameIndex < framesAvr){
					avrFps += (1 / Time.deltaTime);
					frameIndex++;
				}else{
					frameIndex = 0;
					timerLabel.text = "coords: " + player.transform.position + " \n" + (avrFps / framesAvr).ToString("F1") + " fps";
					avrFps = 0;
				}
			}
		}
	}
	
	public void setTimeLeft(float second){
		timeLeft = Utils.createDateTime(second);
	}
	
	public void enemyFinishiated(GameObject enemy){
		finishedEneimes.Add(enemy);
	}

	public void damagePlayer(float amount, float hpLeft){

		if (isCompleated) {
			return;
		}
		
		// The "-N" label shows the damage truncated to an integer.
		inGameLabel(player.getPosition(), "-" + (int) amount, minusLabel);
		
		hitPointsBar.value = player.getHPRatio();
	}
	
	/// <summary>
	/// Rotates the camera about the player in the horizontal plane by turnAngle degrees, keeps its
	/// height, then turns it toward the player by an amount scaled with the frame time.
	/// </summary>
	private void turnCamera(float turnAngle){
		Vector3 playerCoords = player.getPosition();
		
		Vector3 cPosExcludeVert = new Vector3(Camera.main.transform.position.x, 0, Camera.main.transform.position.z);
		Vector3 pPosExcludeVert = new Vector3(playerCoords.x, 0, playerCoords.z);
		
		Vector3 camDelta = cPosExcludeVert - pPosExcludeVert;
		
		camDelta = Quaternion.Euler(0, turnAngle, 0) * camDelta;
		
		Vector3 newCamPos = pPosExcludeVert + camDelta; 
		
		Camera.main.transform.position = new Vector3(newCamPos.x, Camera.main.transform.position.y, newCamPos.z);
		
		Utils.turnAToB3D(Camera.main.transform, playerCoords, Time.deltaTime);
	}
	
	public void inGameLabel(Vector3 position, string text, tk2dTextMesh labelProto){
		// Same floating behaviour as addScore's label, but starting three units above the
		// position.
		tk2dTextMesh label = (tk2dTextMesh)Instantiate(labelProto, position + Vector3.up*3, Camera.main.transform.rotation);
		label.text = text;
		label.rigidbody.velocity = Vector3.up*2;
		
		Destroy(label.gameObject, 4);
	}
	
	public void inGameLabel(Vector3 position, string text){
		inGameLabel(position, text, plusLabel);
	}
}
