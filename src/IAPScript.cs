using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class IAPScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
