/*
 * Checks pieces that work outside any race: pausing time, the saved profile, the Utils time and
 * turning helpers, and MButton callbacks. Only the pausing test loads a scene; the others build
 * objects directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FoundationTests : EngineTest {

	[Fact]
	public void PausingStopsTimeAndTheLevelTimer() {
		MApplication.instance.profile.controls = BaseProfile.Controls.SLIDE;
		start("Game", "wait 1");
		Assert.Equal("00:38.9", find<tk2dTextMesh>("Timer").text);
		// Pausing drops Time.timeScale to 0, so the timer holds 38.9 through a one-second wait;
		// resuming for 0.5 s takes it to 38.4.
		MApplication.instance.pause = true;
		run("wait 1");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("00:38.9", find<tk2dTextMesh>("Timer").text);
		MApplication.instance.pause = false;
		run("wait 0.5");
		Assert.Equal("00:38.4", find<tk2dTextMesh>("Timer").text);
	}

	[Fact]
	public void ProgressSurvivesARestart() {
		BaseProfile profile = new BaseProfile();
		Assert.Equal(BaseProfile.Controls.ACCELEROMETR, profile.controls);
		Assert.Equal(1, profile.levels);
		Assert.True(profile.isFirstTime);
		profile.controls = BaseProfile.Controls.SLIDE;
		profile.levels = 3;
		profile.rating = 4;
		profile.isFirstTime = false;
		profile.setStars(1, 2);
		// Engine.Reset clears the engine but not the stored profile, so a new BaseProfile reads
		// back every value; a level with no stars saved returns 0.
		Engine.Reset();
		BaseProfile again = new BaseProfile();
		Assert.Equal(BaseProfile.Controls.SLIDE, again.controls);
		Assert.Equal(3, again.levels);
		Assert.Equal(4, again.rating);
		Assert.False(again.isFirstTime);
		Assert.Equal(2, again.getStars(1));
		Assert.Equal(0, again.getStars(0));
	}

	[Fact]
	public void TimerSecondsRoundTripAndTurningAboutTheVerticalAxis() {
		Assert.Equal(61.5f, Utils.dateTimeToSeconds(Utils.createDateTime(61.5f)), 4);
		Assert.Equal("01:01.5", Utils.createDateTime(61.5f).ToString("mm:ss.f"));
		// 0.02 s is 200000 ticks of 100 ns each.
		Assert.Equal(200000, Utils.createTimeSpan(0.02f).Ticks);

		Transform turned = new GameObject("Turned").transform;
		// turnAToB turns only about the vertical axis, so facing (10,10,0) gives forward (1,0,0);
		// turnAToB3D follows the height as well, giving forward y 0.7071, the sine of 45 degrees.
		Utils.turnAToB(turned, new Vector3(10, 10, 0), 1);
		Assert.Equal(1, turned.forward.x, 4);
		Assert.Equal(0, turned.forward.y, 4);
		Utils.turnAToB3D(turned, new Vector3(10, 10, 0), 1);
		Assert.Equal(0.7071f, turned.forward.y, 3);
	}

	[Fact]
	public void ButtonFiresDownClickAndCancelUnlessDisabled() {
		MButton button = new GameObject("Button").AddComponent<MButton>();
		List<string> fired = new List<string>();
		button.onDown = delegate(MButton b) { fired.Add("down"); };
		button.onClick = delegate(MButton b) { fired.Add("click"); };
		button.onCancel = delegate(MButton b) { fired.Add("cancel"); };
		button.gameObject.SendMessage("OnMouseDown");
		button.gameObject.SendMessage("OnMouseUpAsButton");
		button.gameObject.SendMessage("OnMouseExit");
		Assert.Equal(new[] { "down", "click", "cancel" }, fired);

		// When disabled, none of the three messages fires, so the count stays at 3.
		button.enable = false;
		button.gameObject.SendMessage("OnMouseDown");
		button.gameObject.SendMessage("OnMouseUpAsButton");
		button.gameObject.SendMessage("OnMouseExit");
		Assert.Equal(3, fired.Count);
	}
}
