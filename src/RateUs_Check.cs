/*
 * Finds the scene's RateUsManager each time CheckNow is called and asks it to check for the rating
 * prompt; does nothing if none exists.
 */
using UnityEngine;

public class RateUs_Check : MonoBehaviour {

    RateUsManager RM;

	public void CheckNow () {
        RM = FindObjectOfType<RateUsManager>();

        if (RM) {
            RM.CheckForRateUs();
        }

    }
}
