/*
 * Plays this object's "Default Take" animation clip at double speed from start.
 */
using UnityEngine;

public class AnimacionSpeed : MonoBehaviour {
	
	void Start () {
		GetComponent<Animation>()["Default Take"].speed = 2;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
