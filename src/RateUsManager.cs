/*
 * Shows a rating prompt on every second call to CheckForRateUs, keeping the count in PlayerPrefs
 * so it survives restarts, until the player answers Yes or No.
 */
using UnityEngine;

public class RateUsManager : MonoBehaviour {

    public GameObject Panel;

    public void CheckForRateUs() {

        // A missing RateUs key reads as 0, so new players are counted; Yes and No store 1 and stop
        // all further counting.
        if (PlayerPrefs.GetInt("RateUs") == 0) {
            PlayerPrefs.SetInt("TotalOver", PlayerPrefs.GetInt("TotalOver", 0) + 1);
            PlayerPrefs.Save();

            // The first call leaves TotalOver at 1; the second raises it to 2, resets it to 0 and
            // shows the panel.
            if (PlayerPrefs.GetInt("TotalOver") > 1) {
                PlayerPrefs.SetInt("TotalOver", 0);
                PlayerPrefs.Save();
                Panel.GetComponent<Canvas>().enabled = true;
                Panel.GetComponent<GraphicsRaycast>().enabled = true;
            }

        }
    }

    public void OnRateUs_Yes() {
        PlayerPrefs.SetInt("RateUs", 1);
        PlayerPrefs.Save();
        Panel.GetComponent<Canvas>().enabled = false;
        Panel.GetComponent<GraphicsRaycast>().enabled = false;
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app"); 

    }

    public void OnRateUs_No() {
        PlayerPrefs.SetInt("RateUs", 1);
        PlayerPrefs.Save();
        Panel.GetComponent<Canvas>().enabled = false;
        Panel.GetComponent<GraphicsRaycast>().enabled = false;
    }

    public void OnRateUs_Later() {
        // Later keeps RateUs at 0, so counting starts again from the reset total.
        PlayerPrefs.SetInt("RateUs", 0);
        PlayerPrefs.Save();
        Panel.GetComponent<Canvas>().enabled = false;
        Panel.GetComponent<GraphicsRaycast>().enabled = false;
    }

     
}
