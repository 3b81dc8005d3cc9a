using UnityEngine;
using System.Collections.Generic;

public class GetTouchesFromDevice : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public List<Touch> AllTouches = new List<Touch>();
	// Update is called once per frame
	void Update () {
		if(Input.touchCount > 0)
		{
		}
	}
}
