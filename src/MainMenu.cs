/*
 * Drives the main menu and level-selection screens. Awake gathers five buttons per world from six
 * holders. Start then reads saved progress from PlayerPrefs to enable buttons, paint star ratings
 * and pick which world the slider shows, and restores panel, control and purchase state. Picking a
 * level either loads that scene directly, when the menu was reached from the store, or records the
 * choice in Store statics and loads the last scene in the build. ResetData rewrites the same
 * progress keys that Set_Levels reads, then refreshes the buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour 
{
	public GameObject Panel_Main_Menu, Panel_Level_Selection;

	public Transform Level1Holder, Level2Holder, Level3Holder, Level4Holder, Level5Holder, Level6Holder;
	/// <summary>
	/// Buttons for each world in child order, where index a is that world's level a+1. They are
	/// filled in Awake, so Set_Levels must not run before it.
	/// </summary>
	List<Button> Level1 = new List<Button>(), Level2 = new List<Button>(), Level3 = new List<Button>(), Level4 = new List<Button>(), Level5 = new List<Button>(), Level6 = new List<Button>();
	/// <summary>
	/// Saved index of the last unlocked level in each world, where -1 means none are unlocked. A
	/// button is enabled when its index a is no greater than this value.
	/// </summary>
	int Completed1, Completed2, Completed3, Completed4, Completed5, Completed6;
	public GameObject LevelSlider;
	public Transform LevelOn;
	/// <summary>
	/// Static, so the highlighted index survives scene reloads. ChangeLevel wraps it into 0 to the
	/// slider child count minus 1.
	/// </summary>
	public static int SelectedLevel;
	public GameObject Level6Lock;
	public Sprite YellowStar, SilverStar;
	public GameObject ControlsPanel;
	public MoreGames_Manager MGM;
	/// <summary>
	/// When true, Start opens straight on level selection and OnClick_Levels loads the level
	/// itself.
	/// </summary>
	public static bool FromStore;
	public GameObject ButtonUnlockAll;
	/// <summary>
	/// latestLevel is the 1-based global number of the highest unlocked level, with 5 levels per
	/// world. CurrentWorld runs 0 to 5 and indexes Pos.
	/// </summary>
	public int latestLevel, CurrentWorld;
	public Transform[] Pos;
	void Awake()
	{
		for ( int a=0; a<5; a++)
		{
			// Expects each holder's first child to hold at least five level buttons in order.
			Level1.Add(Level1Holder.GetChild(0).GetChild(a).GetComponent<Button>());
			Level2.Add(Level2Holder.GetChild(0).GetChild(a).GetComponent<Button>());
			Level3.Add(Level3Holder.GetChild(0).GetChild(a).GetComponent<Button>());
			Level4.Add(Level4Holder.GetChild(0).GetChild(a).GetComponent<Button>());
			Level5.Add(Level5Holder.GetChild(0).GetChild(a).GetComponent<Button>());
			Level6.Add(Level6Holder.GetChild(0).GetChild(a).GetComponent<Button>());
		}
	}

	void SetControls()
	{

	}
	void Start () 
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Runs before SetSliderPos below because it sets CurrentWorld.
		Set_Levels();
		if ( FromStore )
		{
			Panel_Main_Menu.SetActive(false);
			Panel_Level_Selection.SetActive(true);
		}
		else
		{
			Panel_Main_Menu.SetActive(true);
			Panel_Level_Selection.SetActive(false);
		}

		// Hides every highlight so that ChangeLevel(0) leaves exactly one shown.
		for ( int a=0; a<LevelOn.childCount; a++)
		{
			LevelOn.GetChild(a).GetChild(0).gameObject.SetActive(false);
		}
		// World 6 stays locked until the purchase key is 1.
		Level6Lock.SetActive( PlayerPrefs.GetInt("Level6Purchase", 0) == 0 ? true : false );

		// A saved choice skips the controls panel, and 0 means default controls. With no key, the
		// panel is shown and SelectControl saves the answer.
		if ( PlayerPrefs.HasKey("ControlSetting") )
		{
			GameManager.DefaultControls = PlayerPrefs.GetInt("ControlSetting") == 0 ? true : false;
			ControlsPanel.SetActive(false);
		}
		else
			ControlsPanel.SetActive(true);

		if ( PlayerPrefs.GetInt("UnlockAll", 0) == 1 )
		{
			// Once everything is unlocked, the unlock-all button is disabled.
			ButtonUnlockAll.GetComponent<Button>().interactable = false;
		}

		// A zero step only re-highlights the current SelectedLevel, wrapping it if it is out of
		// range.
		ChangeLevel(0);
		SetSliderPos();
	}

	public void SelectControl( bool a )
	{
		GameManager.DefaultControls = a;
		if ( a )
		{
			PlayerPrefs.SetInt("ControlSetting", 0);
		}
		else
		{
			PlayerPrefs.SetInt("ControlSetting", 1);
		}
		ControlsPanel.SetActive(false);
	}

	public void PurchaseLevel6()
	{
		Unity_IAP iap = FindObjectOfType<Unity_IAP>();

		// Does nothing if no Unity_IAP object is found in the scene.
		if ( iap )
		{
			iap.BuyNow_World_6();
		}
	}
	public void Level6PurchaseCallback()
	{
		PlayerPrefs.SetInt("Level6Purchase", 1);
		// Setting world 6 progress to 0 unlocks its first level, matching the button enabled
		// below.
		PlayerPrefs.SetInt("World_6_Levels", 0);
		PlayerPrefs.Save();

		Level6[0].interactable = true;

		Level6Lock.SetActive(false);
	}
	void ChangeLevel(int x)
	{
		// The old highlight is hidden before the index moves. With 6 slider children,
		// SelectedLevel 5 plus 1 gives 6, which wraps to 0, and 0 minus 1 wraps to 5.
		LevelOn.GetChild(SelectedLevel).GetChild(0).gameObject.SetActive(false);
		SelectedLevel += x;
		if ( SelectedLevel >= LevelSlider.transform.childCount )
		{
			SelectedLevel = 0;
		}
		else if ( SelectedLevel < 0 )
		{
			SelectedLevel = LevelSlider.transform.childCount-1;
		}
		LevelOn.GetChild(SelectedLevel).GetChild(0).gameObject.SetActive(true);
	}

	public void NextButton()
	{
		// Cycles through the six worlds, so Pos needs six entries.
		CurrentWorld++;
		if ( CurrentWorld > 5)
			CurrentWorld = 0;
		SetSliderPos();
	}
	public void PreviousButton()
	{
		CurrentWorld--;
		if ( CurrentWorld < 0)
			CurrentWorld = 5;
		SetSliderPos();
	}

	void SetSliderPos()
	{
		LevelSlider.transform.position = Pos[CurrentWorld].position;
	}
	void SetPosition()
	{
		LeanTween.cancel(LevelSlider);
		// Each step moves 400 local units left. Cancelling first stops a new tween from fighting a
		// running one.
		LeanTween.moveLocalX(LevelSlider, -400*SelectedLevel, 0.5f);
	}

	void Set_Levels()
	{
		latestLevel = 0;
		Completed1 = PlayerPrefs.GetInt("World_1_Levels", 0);
		Completed2 = PlayerPrefs.GetInt("World_2_Levels", -1);
		Completed3 = PlayerPrefs.GetInt("World_3_Levels", -1);
		Completed4 = PlayerPrefs.GetInt("World_4_Levels", -1);
		Completed5 = PlayerPrefs.GetInt("World_5_Levels", -1);
		Completed6 = PlayerPrefs.GetInt("World_6_Levels", -1);

		// check is the saved finishing place for a level, and pos is the number of gold stars it
		// earns.
		int check = 0, pos = 0;
		for ( int a=0; a<5; a++)
		{
			if ( a <= Completed1 )
			{
				Level1[a].interactable = true;
				if ( a+1 > latestLevel )
				{
					latestLevel = (a+1);
				}
			}
			else
				Level1[a].interactable = false;

			// The star key joins world and level number, so world 1 level 3 reads World_13. A
			// missing key gives 6, which CheckPosition maps to no stars.
			check = PlayerPrefs.GetInt ("World_1" + (a+1).ToString(), 6);
			pos = CheckPosition(check);
			// Each button's second child holds three star images. The first pos of them turn gold
			// and the rest silver.
			for ( int n=0; n<3; n++)
			{
				if ( n < pos )
					Level1[a].transform.GetChild(1).GetChild(n).GetComponent<Image>().sprite = YellowStar;
				else
					Level1[a].transform.GetChild(1).GetChild(n).GetComponent<Image>().sprite = SilverStar;
			}
			if ( a <= Completed2 )
			{
				Level2[a].interactable = true;
				// Each world adds 5 to the level number, so world 2 level 1 is global level 6.
				if ( 5 + (a+1) > latestLevel )
				{
					latestLevel = 5 + (a+1);
				}
			}
			else
				Level2[a].interactable = false;

			check = PlayerPrefs.GetInt ("World_2" + (a+1).ToString(), 6);
			pos = CheckPosition(check);
			for ( int n=0; n<3; n++)
			{
				if ( n < pos )
					Level2[a].transform.GetChild(1).GetChild(n).GetComponent<Image>().sprite = YellowStar;
				else
					Level2[a].transform.GetChild(1).GetChild(n).GetComponent<Image>().sprite = SilverStar;
			}
			if ( a <= Completed3 )
			{
				Level3[a].interactable = true;
				if ( 10 + (a+1) > latestLevel )
				{
					latestLevel = 10 + (a+1);
				}
			}
			else
				Level3[a].interactable = false;

			check = PlayerPrefs.GetInt ("World_3" + (a+1).ToString(), 6);
			pos = CheckPosition(check);
			for ( int n=0; n<3; n++)
			{
				if ( n < pos )
					Level3[a].transform.GetChild(1).GetChild(n).GetComponent<Image>().sprite = YellowStar;
				else
					Level3[a].transform.GetChild(1).GetChild(n).GetComponent<Image>().sprite = SilverStar;
			}

			if ( a <= Completed4 )
			{
				Level4[a].interactable = true;
				if ( 15 + (a+1) > latestLevel )
				{
					latestLevel = 15 + (a+1);
				}
			}
			else
				Level4[a].interactable = false;
			
			check = PlayerPrefs.GetInt ("World_4" + (a+1).ToString(), 6);
			pos = CheckPosition(check);
			for ( int n=0; n<3; n++)
			{
				if ( n < pos )
					Level4[a].transform.GetChild(1).GetChild(n).GetComponent<Image>().sprite = YellowStar;
				else
					Level4[a].transform.GetChild(1).GetChild(n).GetComponent<Image>().sprite = SilverStar;
			}
			if ( a <= Completed5 )
			{
				Level5[a].interactable = true;
				if ( 20 + (a+1) > latestLevel )
				{
					latestLevel = 20 + (a+1);
				}
			}
			else
				Level5[a].interactable = false;

			check = PlayerPrefs.GetInt ("World_5" + (a+1).ToString(), 6);
			pos = CheckPosition(check);
			for ( int n=0; n<3; n++)
			{
				if ( n < pos )
					Level5[a].transform.GetChild(1).GetChild(n).GetComponent<Image>().sprite = YellowStar;
				else
					Level5[a].transform.GetChild(1).GetChild(n).GetComponent<Image>().sprite = SilverStar;
			}

			if ( a <= Completed6 )
			{
				Level6[a].interactable = true;
				if ( 25 + (a+1) > latestLevel )
				{
					latestLevel = 25 + (a+1);
				}
			}
			else
				Level6[a].interactable = false;
			
			check = PlayerPrefs.GetInt ("World_6" + (a+1).ToString(), 6);
			pos = CheckPosition(check);
			for ( int n=0; n<3; n++)
			{
				if ( n < pos )
					Level6[a].transform.GetChild(1).GetChild(n).GetComponent<Image>().sprite = YellowStar;
				else
					Level6[a].transform.GetChild(1).GetChild(n).GetComponent<Image>().sprite = SilverStar;
			}
		}
		print(latestLevel);
		// Opens the slider on the world of the highest unlocked level. For example, Completed2 = 2
		// unlocks global levels 6 to 8, so latestLevel 8 gives (8-1)/5 = 1, the second world. If
		// latestLevel is 0, integer division gives 0.
		CurrentWorld = (latestLevel-1) / 5;
	}

	int CheckPosition(int Place)
	{
		int a = 0;
		// Maps finishing place to stars: 1st gives 3, 2nd gives 2 and 3rd gives 1. Anything else,
		// including the default 6, gives 0.
		switch ( Place )
		{
		case 1:
			a = 3;break;
		case 2:
			a = 2;break;
		case 3:
			a = 1;break;
		default:
			a = 0;break;
		}
		return a;
	}

	public void MoreGamesClick()
	{
	}

	public void On_Store()
	{
		Store.PlayReady = false;
		// Loads the last scene in the build with Store.PlayReady cleared.
		FindObjectOfType<Loading_Manager>().Load_Level(Application.levelCount-1, 0.1f, false);
	}
	public void OnClick_Levels(int lvlNumber)
	{
		// Coming from the store, the flag is cleared and the level scene loads at once. Otherwise
		// the choice goes into Store statics and the last scene in the build loads first.
		if ( FromStore )
		{
			FromStore = false;
			FindObjectOfType<Loading_Manager>().Load_Level(lvlNumber, 1.5f, true);
		}
		else
		{
			Store.PlayReady = true;
			Store.LevelToLoad = lvlNumber;
			FindObjectOfType<Loading_Manager>().Load_Level(Application.levelCount-1, 0.1f, false);
		}

	}

	public void OnClick_DirectPlay()
	{
		// Passes the scene number after latestLevel, so latestLevel 8 requests 9.
		OnClick_Levels( latestLevel+1);
	}

	public void Twitter()
	{
		Application.OpenURL("https://twitter.com/ExampleStudio");
	}
	public void Facebook()
	{
		Application.OpenURL("https://www.facebook.com/ExampleStudio/");
	}
	public void Instagram()
	{
		Application.OpenURL("https://www.instagram.com/examplestudio/");
	}
	public void Youtube()
	{
		Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
	}

	public void On_Play()
	{
		// Cleared so that the next Start opens on the main menu unless it is set again.
		FromStore = false;
		Panel_Main_Menu.SetActive(false);
		Panel_Level_Selection.SetActive(true);
	}

	public void On_Back()
	{
		Panel_Main_Menu.SetActive(true);
		Panel_Level_Selection.SetActive(false);
	}

	public void On_Exit()
	{
		Application.Quit();
	}

	public void ResetData()
	{
		PlayerPrefs.SetInt("Selected_Player_Skin", 0);
		PlayerPrefs.SetInt("Selected_ATV_Skin", 0);
		PlayerPrefs.SetInt ("World_1_Levels", 0);
		PlayerPrefs.SetInt ("World_2_Levels", -1);
		PlayerPrefs.SetInt ("World_3_Levels", -1);
		PlayerPrefs.SetInt ("World_4_Levels", -1);
		PlayerPrefs.SetInt ("World_5_Levels", -1);
		// World 6 restarts at its first level only if it was bought; otherwise it goes back to
		// locked.
		PlayerPrefs.SetInt ("World_6_Levels", PlayerPrefs.GetInt("Level6Purchase", 0) == 1 ? 0 : -1);
		// Deleting the star keys makes Set_Levels read the default 6 and show no stars.
		for ( int w=1; w<=6; w++)
			for ( int n=1; n<=5; n++)
				PlayerPrefs.DeleteKey ("World_" + w + n);
		PlayerPrefs.Save ();
		// Refreshes buttons, stars and CurrentWorld from the reset values.
		Set_Levels();
	}

	public void OnClick_500_Coins()
	{
		FindObjectOfType<Unity_IAP> ().BuyNow_Coins_500 ();
	}

	public void OnClick_1000_Coins()
	{
		FindObjectOfType<Unity_IAP> ().BuyNow_Coins_1000 ();
	}

	public void OnClick_SpecialDeal()
	{
		FindObjectOfType<Unity_IAP> ().BuyNow_UnlockAll ();
	}
}
