/*
 * Drives the level-select and editor scenes through the Play helpers and checks the state they
 * leave behind. The level-select tests start the "levels" scene with chosen prefs or settings,
 * then send clicks, typed text and messages. They read button interactability, the active scene
 * and GameManager's static fields. The editor tests run inside InTempFolder because the point
 * recorder writes under the working directory.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class OlderSelectTests
{
	/// <summary>Runs TEST in a fresh working folder, as the recorder writes under it; quits, removes it and puts the culture back at the end.</summary>
	static void InTempFolder(Action test)
	{
		var was = Environment.CurrentDirectory;
		var culture = CultureInfo.CurrentCulture;
		var dir = Directory.CreateTempSubdirectory("kart-editor").FullName;
		Environment.CurrentDirectory = dir;
		try { test(); }
		finally
		{
			// Quit runs while the working directory is still the temp one; the recursive Delete
			// afterwards removes the folder and everything the game wrote into it.
			Application.Quit();
			Environment.CurrentDirectory = was;
			CultureInfo.CurrentCulture = culture;
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void TheCodeUnlocksALockedLevelWhichLoadsThroughLoading()
	{
		// With fresh prefs only the first level's button is interactable.
		Start("levels");
		Do("wait 0.1");
		Assert.True(Interactable("W1L1"));
		Assert.False(Interactable("W1L2"));
		// Typing "open" shows the UnlockAll field but does not unlock anything; "openall" hides it
		// and opens every level up to W6L5.
		Do("type UnlockAll open");
		Assert.True(Shown("UnlockAll"));
		Assert.False(Interactable("W1L2"));
		Do("type UnlockAll openall", "wait 0.1");
		Assert.False(Shown("UnlockAll"));
		Assert.True(Interactable("W1L2") && Interactable("W6L5"));
		// Clicking a level goes through the "loading" scene first and reaches the level about 1.5
		// s later.
		Do("click W1L2", "wait 7.5");
		Assert.Equal("loading", Scene);
		Do("wait 1.5");
		Assert.Equal("Level_1_2", Scene);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void APlaceUnderTheMinimumUnlocksAndLevelsCountFromTheFirstLevelsIndex()
	{
		// A stored 2 for Level_1_1 opens W1L2, while a stored 3 for Level_1_2 leaves W1L3 locked.
		Start("levels", new[] { "Level_1_1=2", "Level_1_2=3", "Level_1_5=1" });
		Do("wait 0.1");
		Assert.True(Interactable("W1L2"));
		Assert.False(Interactable("W1L3"));
		// Levels count from Level_1_1's scene index 2 at five per world, so W2L1 is 2 + 5 = 7.
		Do("click W2L1");
		Assert.Equal("Level_2_1", GameManager.level);
		Assert.Equal(7, GameManager.levelnum);
	}

	[Fact]
	public void UiFunctionsSetTheModeLoadLevelsAndOpenThePlatformsMoreGames()
	{
		Start("levels", null, "GAME_PLATFORM=Android");
		// An index of 40 loads nothing: the scene stays "levels", with the loading backdrop opaque
		// and the bar at zero width.
		Do("wait 0.1", "click TimeTrial", "click MoreGames", "send LevelSelect LevelLoadNumber 40", "wait 1");
		Assert.Equal(GameManager.gameMode.timetrial, GameManager.Mode);
		Assert.Equal("levels", Scene);
		Assert.Equal(1, Find("LoadingBack").GetComponent<Image>().color.a);
		Assert.Equal(0, Find("loadingbar").transform.localScale.x);
		// Index 2 loads Level_1_1, and GameManager's moregames opens the same Android link, so two
		// equal entries are expected.
		Do("send LevelSelect LevelLoadNumber 2", "wait 0.1", "send GameManager moregames");
		Assert.Equal("Level_1_1", Scene);
		Assert.Equal(new[] { "https://example.com/more/android", "https://example.com/more/android" }, Engine.opened);
		Start("levels");
		Do("wait 0.1", "send LevelSelect LevelLoadNumberLoading 4", "wait 0.1");
		Assert.Equal("loading", Scene);
		Assert.Equal(4, GameManager.levelnum);
		Start("levels");
		Do("wait 0.1", "send LevelSelect LevelLoadName store", "wait 0.1");
		Assert.Equal("store", Scene);
	}

	[Fact]
	public void RecorderWritesAPointLineEvery50UnitsDriven() => InTempFolder(() =>
	{
		// German culture would write decimal commas, yet each value must parse with the invariant
		// culture.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Start("2 editor");
		Do("key Space", "wait 20");
		Application.Quit();
		var lines = File.ReadAllText("Assets/Resources/Level_1_1_Puntos.txt").Split('\n');
		Assert.True(lines.Length > 5);
		// Every line must hold exactly three comma-separated numbers, one point each.
		var points = lines.Select(l => l.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray()).ToList();
		Assert.All(points, c => Assert.Equal(3, c.Length));
		var p = points.Select(c => new Vector3(c[0], c[1], c[2])).ToList();
		Assert.True(Logged("INIZIALIZADO" + p[0]));
		// Each recorded point is more than 50 units from the one before it.
		for (int i = 1; i < p.Count; i++) Assert.True(Vector3.Distance(p[i - 1], p[i]) > 50);
	});

	[Fact]
	public void EditorHelpersSnapToTheGroundMarkRailsStaticAndMoveACharacter() => InTempFolder(() =>
	{
		Start("2 editor");
		Do("wait 0.1");
		// The editor snaps SplinePoint to height 3 and marks Rail0 to Rail2 static on start.
		Assert.Equal(3, Find("SplinePoint").transform.position.y);
		Assert.True(Enumerable.Range(0, 3).All(i => Find("Rail" + i).isStatic));
		// A 3 s touch at the bottom centre moves Character forward past z -15, and a touch at the
		// right edge turns it.
		Do("touch 960 1080 3");
		Assert.True(Find("Character").transform.position.z > -15);
		Assert.Null(Find("Coin"));
		Do("touch 1920 540 1");
		Assert.NotEqual(Quaternion.identity, Find("Character").transform.rotation);
		Assert.Empty(Engine.errors);
	});
}
