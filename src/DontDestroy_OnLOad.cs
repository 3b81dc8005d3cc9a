using UnityEngine;

public class DontDestroy_OnLOad : MonoBehaviour {

	// Use this for initialization
	void Start () {
        DontDestroyOnLoad (transform.gameObject);
	}
}
