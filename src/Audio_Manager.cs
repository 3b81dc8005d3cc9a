/*
 * Mutes or unmutes all game audio through the global AudioListener volume and keeps that choice in
 * the Audio_Status preference, where 1 means on and is also the first-run default. Start applies
 * the stored state, and Switch_Audio_Status flips it, saves it and swaps the button sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class Audio_Manager : MonoBehaviour {

    [Header("Audio Status")]
    public bool Audio_Enabled;
    public Image Image_Button;
    public Sprite Audio_ON;
    public Sprite Audio_OFF;

	// Use this for initialization
	void Start () 
    {
        if (PlayerPrefs.GetInt("Audio_Status" , 1) == 1)
        {
            Audio_Enabled = true;
            AudioListener.volume = 1.0f;
            Image_Button.sprite = Audio_ON;
        }

        else
        {
            Audio_Enabled = false;
            AudioListener.volume = 0.0f;
            Image_Button.sprite = Audio_OFF;
        }
	}

    // ####################################### SWITCH BUTTON ANIM #################################
	public void Switch_Audio_Status()
    {
        // Toggles from the in-memory flag, which Start has already synced to the stored value.
        if(Audio_Enabled)
        {
            Audio_Enabled = false;
            AudioListener.volume = 0.0f;
            PlayerPrefs.SetInt("Audio_Status" , 0);
            PlayerPrefs.Save();
            Image_Button.sprite = Audio_OFF;
        }
        else
        {
            Audio_Enabled = true;
            AudioListener.volume = 1.0f;
            PlayerPrefs.SetInt("Audio_Status"  , 1);
            PlayerPrefs.Save();
            Image_Button.sprite = Audio_ON;
        }
    }
}
