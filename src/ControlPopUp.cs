/*
 * Saves the chosen control scheme to GameManager and preferences (0 for default, 1 otherwise),
 * hides this popup, then refreshes the controls.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlPopUp : MonoBehaviour {


	void Start () {



	}

	public void SelectControl(bool a)
	{
		GameManager.DefaultControls = a;
		if (a) {
			PlayerPrefs.SetInt ("ControlSetting", 0);
		} else {
			PlayerPrefs.SetInt ("ControlSetting", 1);
		}


		this.gameObject.SetActive (false);	
		GameManager.gamemanager.UpdateControls ();

	}
}
