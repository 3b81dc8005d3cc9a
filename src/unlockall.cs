using UnityEngine;
using UnityEngine.UI;

public class unlockall : MonoBehaviour {
	// Use this for initialization
	public static bool unlocked = false;
	void Start () {
	
	}
	public void unlock (string s) {
		if (s == "openall") {
			unlocked = true;
			GetComponent<InputField>().interactable = false;
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
