/*
 * Checks the main menu through clicks. The level map opens one level past each world's stored
 * count and shows stars from stored places, and the six worlds wrap around both ways. The panels,
 * the store route and the rate panel follow the expected path, and the controls choice and the
 * sound switch are stored and restored. Links and Exit reach Engine.opened and Engine.quit, reset
 * and erase clear progress, a master start unlocks every world, and the loading screen fills
 * before the next scene comes in.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
	/// <summary>
	/// The button's second child holds its three star images, read in order by sprite name.
	/// </summary>
	static string[] Stars(string button) =>
		Enumerable.Range(1, 3).Select(i => Find(button).transform.GetChild(1).GetChild(i - 1).GetComponent<Image>().sprite.name).ToArray();

	[Fact]
	public void LevelMapFollowsStoredProgressAndPlaces()
	{
		// World_1_Levels=2 opens levels 1 to 3 of world 1, World_2_Levels=0 opens only world 2's
		// first level, and world 3 has no count, so it stays shut. World_11, World_12 and World_13
		// set to 1, 2 and 3 give three, two and one yellow stars, and World_21=4 gives none.
		Start("1", new[] { "World_1_Levels=2", "World_2_Levels=0", "World_11=1", "World_12=2", "World_13=3", "World_21=4" });
		Do("wait 0.1", "click Play");
		Assert.True(Interactable("W1L3"));
		Assert.False(Interactable("W1L4"));
		Assert.True(Interactable("W2L1"));
		Assert.False(Interactable("W2L2"));
		Assert.False(Interactable("W3L1"));
		Assert.Equal(new[] { "YellowStar", "YellowStar", "YellowStar" }, Stars("W1L1"));
		Assert.Equal(new[] { "YellowStar", "YellowStar", "SilverStar" }, Stars("W1L2"));
		Assert.Equal(new[] { "YellowStar", "SilverStar", "SilverStar" }, Stars("W1L3"));
		Assert.Equal(new[] { "SilverStar", "SilverStar", "SilverStar" }, Stars("W2L1"));
		// The latest unlocked level (world 2, level 1) picks the world shown.
		Assert.Equal(Find("Pos2").transform.position, Find("LevelSlider").transform.position);
		Assert.True(Shown("Level6Lock"));
		// W1L4 is locked, so clicking it stays in the menu without the loading screen.
		Do("click W1L4");
		Assert.Equal("menu", Scene);
		Assert.False(Shown("Loading_Screen"));
	}

	[Fact]
	public void WorldsWrapAroundBothWays()
	{
		Start("1");
		// With no stored progress the map starts on world 1, so Previous wraps to world 6, and two
		// clicks of Next go 6, 1, 2.
		Do("wait 0.1", "click Play", "click PreviousButton");
		Assert.Equal(Find("Pos6").transform.position, Find("LevelSlider").transform.position);
		Do("click NextButton", "click NextButton");
		Assert.Equal(Find("Pos2").transform.position, Find("LevelSlider").transform.position);
	}

	[Fact]
	public void PanelsSwitchAndTheStoreOpensLevelSelection()
	{
		Start("1");
		Do("wait 0.1", "click Play");
		Assert.True(Shown("Panel_Level_Selection") && !Shown("Panel_Main_Menu"));
		Do("click Back");
		Assert.True(Shown("Panel_Main_Menu") && !Shown("Panel_Level_Selection"));
	}

	[Fact]
	public void TheStoreShowsRaceForAChosenLevelAndPlayOtherwise()
	{
		Start("1", new[] { "World_1_Levels=1" });
		RaceByTheStore("W1L2");
		Assert.False(Shown("PlayButton"));
		// With W1L2 chosen from the map, the store offers Race instead of Play and loads
		// Level_1_2.
		Assert.True(Until(() => Scene == "Level_1_2", 8));
		// The finish menu's Next: the store, Race, the next level.
		Do("wait 1");
		GameManager.gamemanager.FinishMenu.SetActive(true);
		Do("click Next", "wait 6");
		Assert.Equal("store", Scene);
		Do("click RaceButton", "wait 6");
		Assert.Equal("Level_1_3", Scene);
		// From the menu's Store: Play, the level map, whose click loads the level straight away.
		Start("1", new[] { "World_1_Levels=1" });
		Do("wait 0.1", "click StoreButton", "wait 6");
		Assert.False(Shown("RaceButton"));
		Do("click PlayButton", "wait 6");
		Assert.Equal("menu", Scene);
		Assert.True(Shown("Panel_Level_Selection"));
		Do("click W1L2", "wait 6");
		Assert.Equal("Level_1_2", Scene);
		// l[18..] cuts off the 18-character "Analytics: screen " prefix, leaving the screen names
		// in the order they were reported.
		Assert.Equal("menu store menu Level_1_2", string.Join(" ", Engine.output.Where(l => l.StartsWith("Analytics: screen ")).Select(l => l[18..])));
		Start("1", new[] { "World_1_Levels=1" });
		Do("wait 0.1", "click DirectPlay", "wait 6");
		Assert.Equal(3, Store.LevelToLoad);
		Assert.True(Shown("RaceButton"));
	}

	[Fact]
	public void TheRateGamePanelFollowsAPlayedLevelUntilRated()
	{
		Start("1");
		RaceByTheStore();
		Do("wait 6", "click PauseButton", "click PauseStore", "wait 6");
		Assert.Equal("store", Scene);
		Assert.True(Shown("RateGamePanel"));
		Do("click CloseRateGame");
		Assert.False(Shown("RateGamePanel"));
		Do("click PlayButton", "wait 6");
		Do("click RateGame");
		// Rating stores RatedGame=1 and opens the store page for the fixed identifier; after that,
		// a later store visit shows no panel.
		Assert.Equal(1, Pref("RatedGame"));
		Assert.Contains("http://play.google.com/store/apps/details?id=com.example.kart", Engine.opened);
		Assert.False(Shown("RateGamePanel"));
		Do("click W1L1", "wait 6", "click PauseButton", "click PauseStore", "wait 6");
		Assert.Equal("store", Scene);
		Assert.False(Shown("RateGamePanel"));
	}

	[Fact]
	public void TheControlsChoiceIsAskedOnceAndKept()
	{
		Start("1");
		Do("wait 0.1");
		Assert.True(Shown("ControlsPanel"));
		Do("click SteerControls");
		// Choosing steering stores 1 and clears DefaultControls, while a stored 0 keeps the
		// default controls and skips the panel.
		Assert.Equal(1, Pref("ControlSetting"));
		Assert.False(GameManager.DefaultControls);
		Assert.False(Shown("ControlsPanel"));
		Start("1", new[] { "ControlSetting=0" });
		Do("wait 0.1");
		Assert.True(GameManager.DefaultControls);
		Assert.False(Shown("ControlsPanel"));
	}

	[Fact]
	public void SoundSwitchFlipsVolumeKeyAndSprite()
	{
		Start("1", new[] { "Audio_Status=0" });
		Do("wait 0.1");
		// Audio_Status=0 starts muted, and the switch stores 1 and swaps the sprite.
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("Audio_OFF", Find("Sound").GetComponent<Image>().sprite.name);
		Do("click Sound");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(1, Pref("Audio_Status"));
		Assert.Equal("Audio_ON", Find("Sound").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void LinksOpenAndExitQuits()
	{
		Start("1");
		Do("wait 0.1", "click Twitter", "click Facebook", "click Instagram", "click Youtube");
		Assert.Equal(4, Engine.opened.Count);
		Assert.Contains("https://twitter.com/ExampleStudio", Engine.opened);
		Do("click Exit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void ResetAndEraseClearProgress()
	{
		Start("1", new[] { "World_1_Levels=4", "World_2_Levels=3", "World_4_Levels=2", "World_31=1", "Selected_ATV_Skin=5" });
		// ResetData zeroes the level counts and the skin and locks the maps. World_31 reads -999
		// afterwards, as does World_1_Levels once Erase has run and the menu has reloaded.
		Do("wait 0.1", "click ResetData");
		Assert.Equal(0, Pref("World_1_Levels"));
		Assert.Equal(0, Pref("Selected_ATV_Skin"));
		Assert.False(Interactable("W1L2"));
		Assert.False(Interactable("W2L1"));
		Assert.False(Interactable("W4L1"));
		Assert.Equal(-999, Pref("World_31"));
		Do("click Erase", "wait 0.1");
		Assert.Equal(-999, Pref("World_1_Levels"));
		Assert.Equal("menu", Scene);
	}

	[Fact]
	public void MasterBuildUnlocksEveryWorldOnlyWhenTicked()
	{
		// The "1 master" start opens all five levels of world 6 and sets its purchase, while a
		// plain start leaves World_6_Levels at -999.
		Start("1 master");
		Do("wait 0.1");
		Assert.Equal(5, Pref("World_6_Levels"));
		Assert.Equal(1, Pref("Level6Purchase"));
		Assert.True(Interactable("W6L5"));
		Assert.False(Shown("Level6Lock"));
		Start("1");
		Do("wait 0.1");
		Assert.Equal(-999, Pref("World_6_Levels"));
	}

	[Fact]
	public void LoadingScreenFillsThenTheSceneComesIn()
	{
		Start("1");
		Do("wait 0.1");
		Assert.False(Find("Loading_Manager").GetComponent<AudioSource>().isPlaying);
		// The click starts the loading sound at once. A second later the bar is partly filled and
		// the status shows the fill as a rounded percentage, so 0.46 shows "46 %".
		Do("click StoreButton");
		Assert.True(Find("Loading_Manager").GetComponent<AudioSource>().isPlaying);
		Do("wait 1");
		Assert.True(Shown("Loading_Screen"));
		float fill = Find("FillBar").GetComponent<Image>().fillAmount;
		Assert.InRange(fill, 0.1f, 0.9f);
		Assert.Equal(Mathf.Round(fill * 100) + " %", Text("Status"));
		// "Finished!" appears while the menu is still the scene, and the store arrives 0.1 s
		// later.
		Assert.True(Until(() => Text("Status") == "Finished!"));
		Assert.Equal("menu", Scene);
		Do("wait 0.1");
		Assert.Equal("store", Scene);
		Assert.False(Shown("RateGamePanel"));
	}
}
