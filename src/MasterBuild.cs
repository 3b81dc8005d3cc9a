/*
 * When isMasterBuild is ticked, Awake writes unlocked progress for worlds 1 to 6 plus
 * Level6Purchase to PlayerPrefs and saves; when unticked, nothing is written.
 */
using UnityEngine;

/// <summary>
/// Master Build script for unlocking all worlds and levels
/// This script has no effect if False in Inspector
/// </summary>
public class MasterBuild : MonoBehaviour
{

    public bool isMasterBuild;

	void Awake() 
	{
        if (isMasterBuild == true)
		{
			PlayerPrefs.SetInt ("World_1_Levels", 0);
			PlayerPrefs.SetInt ("World_2_Levels", 0);
			PlayerPrefs.SetInt ("World_3_Levels", 0);
			PlayerPrefs.SetInt ("World_4_Levels", 0);
			PlayerPrefs.SetInt ("World_5_Levels", 0);
			PlayerPrefs.SetInt ("World_6_Levels", 0);
			
			// Every world key ends at 5, and because Awake runs before Start, scripts that read
			// these keys in Start see the unlocked values.
			PlayerPrefs.SetInt ("World_1_Levels", 5);
			PlayerPrefs.SetInt ("World_2_Levels", 5);
			PlayerPrefs.SetInt ("World_3_Levels", 5);
			PlayerPrefs.SetInt ("World_4_Levels", 5);
			PlayerPrefs.SetInt ("World_5_Levels", 5);
			PlayerPrefs.SetInt ("World_6_Levels", 5);
			
			PlayerPrefs.SetInt ("Level6Purchase", 1);
			
			// Saving writes the values to disk at once instead of waiting for the app to quit.
			PlayerPrefs.Save ();
		}
	}

}
