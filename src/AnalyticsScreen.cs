/*
 * Reports the active scene's name as a screen view once, on start, and prints it to the console.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnalyticsScreen : MonoBehaviour {
	// Use this for initialization
	void Start () {
        AnalyticsManager.LogScreen_GA(SceneManager.GetActiveScene().name);
        print(SceneManager.GetActiveScene().name);
	}	
}
