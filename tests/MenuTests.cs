/*
 * Drives the menu, level-select and settings scenes with scripted clicks, key presses, waits and
 * resizes, then checks the loaded scene, profile fields, opened URL and logged output. Profile
 * values set before start shape the level grid.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : EngineTest {

	[Fact]
	public void MenuPlaysSettingsAndQuitsWithOneMusic() {
		start("Menu");
		// Checked again after returning from Levels, so a round trip must not add a second Music
		// object.
		Assert.Single(named("Music"));
		Rect view = MApplication.instance.worldViewArea;
		MSprite back = find<MSprite>("Back");
		Assert.True(back.width >= view.width && back.height >= view.height);

		run("click PlayBtn");
		Assert.Equal("Levels", Application.loadedLevelName);
		run("key Escape");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Single(named("Music"));
		run("click SettingsBtn");
		Assert.Equal("Settings", Application.loadedLevelName);
		run("key Escape");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.False(Application.isQuitting);
		// Escape on Menu itself quits, while Escape in Levels and Settings returns to Menu.
		run("key Escape");
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void LockedTileIgnoresATapWhileAnUnlockedOneStartsItsLevel() {
		MApplication.instance.profile.levels = 2;
		MApplication.instance.profile.setStars(0, 2);
		start("Levels");
		GameObject[] tiles = named("Tile(Clone)");
		Assert.Equal(new[] { "1", "2", "3", "4", "5" }, tiles.Select(t => t.GetComponentInChildren<tk2dTextMesh>().text));
		// The first tile's renderers minus one give 2, matching the two stars set for level 0
		// above.
		Assert.Equal(2, tiles[0].GetComponentsInChildren<SpriteRenderer>().Length - 1);
		Assert.Empty(named("Tile"));

		float x = tiles[0].transform.position.x;
		run("resize 1200 480");
		Assert.True(tiles[0].transform.position.x < x);

		// Tile 3 leaves the scene on Levels. Tile 2 below sets currentLevel to 1, so the tile
		// argument is one-based and the level index zero-based.
		run("click Tile(Clone) 3");
		Assert.Equal("Levels", Application.loadedLevelName);
		run("click Tile(Clone) 2");
		Assert.Equal(1, MApplication.instance.currentLevel);
		Assert.Contains("interstitial", output.ToString());
		Assert.Contains("scene LoadingScreen", output.ToString());
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Fact]
	public void BackButtonLeavesLevels() {
		start("Levels", "click BackBtn");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ChosenControlsSurviveANewProfile() {
		start("Settings", "click SlideBtn");
		// A fresh BaseProfile after the reset still reads the chosen controls.
		Engine.Reset();
		Assert.Equal(BaseProfile.Controls.SLIDE, new BaseProfile().controls);
		start("Settings", "click AccelBtn");
		Assert.Equal(BaseProfile.Controls.ACCELEROMETR, new BaseProfile().controls);
	}

	[Fact]
	public void LitRatingStarIgnoresATapAndFiveStarsOpenTheStore() {
		start("Settings", "wait 0.2", "click Star3");
		Assert.Equal(3, MApplication.instance.profile.rating);
		bool[] lit = Enumerable.Range(1, 5).Select(i => find("Star" + i).transform.GetChild(0).GetComponent<SpriteRenderer>().enabled).ToArray();
		Assert.Equal(new[] { true, true, true, false, false }, lit);
		// Star2 is already lit under rating 3, so this tap changes nothing and opens no URL.
		run("click Star2");
		Assert.Equal(3, MApplication.instance.profile.rating);
		Assert.Null(Application.openedURL);

		run("click Star5");
		Assert.Equal(5, MApplication.instance.profile.rating);
		Assert.Equal("Your Rating:", find<MLabel>("RateLabel").text);
		Assert.Equal(((TextAsset)Resources.Load("AppURL")).text, Application.openedURL);
		Assert.StartsWith("https://", Application.openedURL);
		run("key Escape");
		Assert.Equal("Menu", Application.loadedLevelName);
	}
}
