/*
 * Plays whole levels through menu clicks, trigger entries and key presses, and checks level setup,
 * the timer, score, stars, the win and lose rules, pausing and the result popup. game() sets slide
 * controls before loading; with them set, the timer runs from the start, whereas the first test
 * shows it held at 00:40.0 while the controls dialog is open. Scene changes are checked through
 * Application.loadedLevelName and Time.timeScale.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : EngineTest {

	void game(params string[] commands) {
		MApplication.instance.profile.controls = BaseProfile.Controls.SLIDE;
		start("Game", commands);
	}

	static string text(string name) {
		return find<tk2dTextMesh>(name).text;
	}

	static bool shown(string name) {
		// Uses activeInHierarchy, so an object counts as hidden if any parent is inactive.
		return find(name).activeInHierarchy;
	}

	[Fact]
	public void LevelStartSetsUpTheChosenLevelAndWaitsForTheControls() {
		// Tile(Clone) 1 is the first tile, which loads level 0: player at the origin facing +x, AI
		// waypoints at 20, 40 and 60.
		start("Menu", "click PlayBtn", "click Tile(Clone) 1", "wait 1");
		Assert.Equal(Vector3.zero, find("Player").transform.position);
		Assert.Equal(1, find("Player").transform.forward.x, 4);
		Assert.Equal(new[] { 20f, 40f, 60f }, find<SmartAICar2_3>("AICar").waypoints.Select(w => w.position.x));
		Assert.False(shown("Level2") || shown("PausePopup") || shown("FinishPopup"));
		Assert.True(shown("ControlsDialog"));
		Assert.Equal("00:40.0", text("Timer"));
		run("click SlideBtn", "wait 1");
		Assert.False(shown("ControlsDialog"));
		Assert.Equal("00:38.9", text("Timer"));
		Assert.Equal("x 0", text("Score"));

		// Level 1 is set directly before loading; the player and waypoints shift 100 on x, the
		// player faces -z, and the timer reads 20 s more than level 0.
		MApplication.instance.currentLevel = 1;
		start("Game", "wait 1");
		// The controls were already chosen by the SlideBtn click above, so the dialog does not
		// open.
		Assert.False(shown("ControlsDialog") || shown("Level1"));
		Assert.Equal(new Vector3(100, 0, 0), find("Player").transform.position);
		Assert.Equal(-1, find("Player").transform.forward.z, 4);
		Assert.Equal(new[] { 120f, 140f, 160f }, find<SmartAICar2_3>("AICar").waypoints.Select(w => w.position.x));
		Assert.Equal("00:58.9", text("Timer"));
	}

	[Fact]
	public void OnlyThePlayerCollectsABonusAndTheStarsBarFollowsTimeLeft() {
		// The AI car entering the bonus does nothing; the player takes it for 20 points and the
		// bonus is destroyed.
		game("enter Bonus2 AICar", "enter Bonus2 Player");
		Assert.Equal("x 20", text("Score"));
		Assert.Equal("+20", text("PlusLabel(Clone)"));
		Assert.True(GameObject.Find("Bonus2") == null);
		Assert.Equal(1, find<MSlider>("StarsBar").value, 3);
		run("wait 4");
		Assert.True(GameObject.Find("PlusLabel(Clone)") == null);
		run("wait 26");
		// Over 30 s the stars bar falls from 1 to 0.66.
		Assert.Equal(0.66f, find<MSlider>("StarsBar").value, 2);
	}

	[Fact]
	public void FinishWinsOnlyAfterEveryCheckpointAndOpensTheNextLevel() {
		start("Menu", "click PlayBtn", "click Tile(Clone) 1", "click SlideBtn",
			"enter Checkpoint1 Player", "enter Checkpoint1 Player", "enter Finish Player");
		Assert.False(shown("FinishPopup"));
		// The AI car at the finish is ignored too; after 16 s the player wins with a green label
		// and an ad.
		run("enter Checkpoint2 Player", "enter Finish AICar", "wait 16", "enter Finish Player");
		Assert.Equal("You win!", text("FinishLabel"));
		Assert.Equal(new Color(0, 1, 0), find<tk2dTextMesh>("FinishLabel").color);
		Assert.Contains("Show ad.", output.ToString());
		// Stars fill over time: after 2.1 s two are shown, and time stops only after a further
		// second.
		run("wait 2.1");
		Assert.True(shown("FinishStarFill2") && !shown("FinishStarFill3"));
		Assert.Equal(1, Time.timeScale);
		run("wait 1");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(2, MApplication.instance.profile.getStars(0));
		// FinishResumeBtn leads to the level tiles; tile 2 sets currentLevel to 1 and loads Game.
		run("click FinishResumeBtn", "click Tile(Clone) 2");
		Assert.Equal(1, MApplication.instance.currentLevel);
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Fact]
	public void WinningAnEarlierLevelFastLocksNothingAndShowsNoAd() {
		MApplication.instance.profile.levels = 4;
		MApplication.instance.currentLevel = 1;
		// Finishing an already unlocked level leaves levels at 4, gives 3 stars with no wait and
		// shows no ad; the later LoseZone entry does not turn it into a loss.
		game("enter Checkpoint1 Player", "enter Checkpoint2 Player", "enter Finish Player", "enter LoseZone Player");
		Assert.Equal("You win!", text("FinishLabel"));
		Assert.Equal(4, MApplication.instance.profile.levels);
		Assert.Equal(3, MApplication.instance.profile.getStars(1));
		Assert.DoesNotContain("Show ad.", output.ToString());
	}

	[Fact]
	public void LoseZoneOrTimeOutLosesAndALaterFinishIsIgnored() {
		// Only the Player counts in the lose zone.
		game("enter LoseZone Bonus1", "enter LoseZone Finish");
		Assert.False(shown("FinishPopup"));
		// After a loss, reaching every checkpoint and the finish changes nothing: no stars, time
		// stops within 4 s, and levels stay at 1.
		run("enter LoseZone Player", "enter Checkpoint1 Player", "enter Checkpoint2 Player", "enter Finish Player", "wait 4");
		Assert.Equal("You lose!", text("FinishLabel"));
		Assert.Equal(new Color(1, 0, 0), find<tk2dTextMesh>("FinishLabel").color);
		Assert.False(shown("FinishStarFill1"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, MApplication.instance.profile.levels);

		// Running the timer past 40 s loses and leaves it at 00:00.0.
		game("wait 40.1");
		Assert.Equal("You lose!", text("FinishLabel"));
		Assert.Equal("00:00.0", text("Timer"));
	}

	[Fact]
	public void HitsShowUntilTheLevelEndsAndNoneCountUnderOneHp() {
		game("enter Mine Player");
		Assert.Equal("-10", text("MinusLabel(Clone)"));
		Assert.Equal(0.9f, find<MSlider>("HPBar").value, 3);
		run("wait 4");
		Assert.DoesNotContain(Engine.sceneObjects, o => o.name == "MinusLabel(Clone)");
		find<MineController>("Mine").impactDamage = 90;
		// After the loss, mine hits show no label and leave the bar at 0.9, though getHP reports
		// 0.
		run("enter LoseZone Player", "enter Mine Player", "enter Mine Player");
		Assert.DoesNotContain(Engine.sceneObjects, o => o.name == "MinusLabel(Clone)");
		Assert.Equal(0.9f, find<MSlider>("HPBar").value, 3);
		Assert.Equal(0, find<PlayerController>("Player").getHP());
	}

	[Fact]
	public void PauseByButtonOrBackKeyMutesAndStopsTheTimer() {
		// Escape pauses and mutes; the timer reads 39.9 after the paused second.
		game("key Escape");
		Assert.Equal("Pause", text("PauseLabel"));
		Assert.True(find<AudioSource>("Ambience").mute);
		run("wait 1");
		Assert.Equal("00:39.9", text("Timer"));
		run("click PauseResumeBtn", "wait 1");
		Assert.False(shown("PausePopup") || find<AudioSource>("Ambience").mute);
		Assert.Equal("00:38.9", text("Timer"));
		// Escape while paused resumes, like the resume button.
		run("click PauseBtn", "key Escape", "wait 1");
		Assert.False(shown("PausePopup") || find<AudioSource>("Ambience").mute);
		Assert.Equal("00:37.9", text("Timer"));
		// Replay from the pause popup reloads Game with time running again.
		run("click PauseBtn", "click PauseReplayBtn");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		run("click PauseBtn", "click PauseMenuBtn");
		Assert.Equal("Menu", Application.loadedLevelName);
		// Escape on the result popup goes to the menu.
		game("enter LoseZone Player", "key Escape");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ResultPopupLeadsToMenuLevelsOrAReplay() {
		game("enter LoseZone Player", "click FinishMenuBtn");
		Assert.Equal("Menu", Application.loadedLevelName);
		// Replay restarts the timer from 40 s; resume goes to the level list with time running.
		game("enter LoseZone Player", "click FinishReplayBtn", "wait 1");
		Assert.Equal("00:38.9", text("Timer"));
		run("enter LoseZone Player", "click FinishResumeBtn");
		Assert.Equal("Levels", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void SpaceSavesTheScreenshotItLogs() {
		game("key Space");
		// The screenshot path is found by the "/screen" line it logs and must lie inside the
		// test's temporary data folder.
		string path = output.ToString().Split('\n').Single(l => l.Contains("/screen")).Trim();
		Assert.StartsWith(Application.persistentDataPath, path);
		Assert.True(File.Exists(path));
	}

	[Fact]
	public void DebugModeShowsCoordinatesAndFpsOverTwentyFrames() {
		game();
		find<Game>("Game").debugMode = true;
		// 0.4 s is twenty steps of 0.02 s; one more step switches the timer label to coordinates
		// and 50 fps, which is 1/0.02.
		run("wait 0.4");
		Assert.StartsWith("00:39", text("Timer"));
		run("wait 0.02");
		Assert.Equal("coords: (0.0, 0.0, 0.0) \n50.0 fps", text("Timer"));
	}
}
