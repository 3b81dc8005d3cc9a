/*
 * Keeps the device screen from dimming or sleeping during this scene.
 */
using UnityEngine;

public class Never_Sleep : MonoBehaviour 
{
	void Start () 
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
}
