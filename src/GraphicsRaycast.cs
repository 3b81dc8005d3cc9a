/*
 * Turns touches on UI into driving input: each frame Update zeroes steering and throttle, then
 * raycasts every touch through the GraphicRaycaster on this object and applies the tag of each
 * hit.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GraphicsRaycast : MonoBehaviour {

	private GraphicRaycaster Caster;
	private PointerEventData point = new PointerEventData(null);
	private List<RaycastResult> result = new List<RaycastResult>();
	
	private GameManager manager;
	// Use this for initialization
	void Start () {
		manager = FindObjectOfType<GameManager>();
		Caster = GetComponent<GraphicRaycaster>();
	}
	
	// Update is called once per frame
	void Update () {
		result.Clear();       
		Debug.Log ("Cleared");
		// Zeroing first means input lasts only while a control is touched, and setvertical(0) also
		// clears the manager's brake state; when two hits set the same axis, the later one wins.
		manager.sethorizontal(0);
		manager.setvertical(0);
		if(Input.touchCount > 0)
		{
		
			foreach(Touch touch in Input.touches)
			{
				Raycast(touch.position);
			}
		}
	}

	private void Raycast(Vector2 pos)
	{
		point.position = pos;
		Caster.Raycast(point,result);

		if(result.Count > 0)		//UI HIT
		{
			foreach(RaycastResult hit in result)
			{
				Debug.Log(hit.gameObject.name);
				SetValues(hit.gameObject);
			}
		}
	}

	private void SetValues(GameObject obj)
	{
		switch(obj.tag)
		{
		
		case "Forward":
			manager.setvertical(1);
			break;
		case "Back":
			manager.setvertical(-1);
			break;
		case "Left":
			manager.sethorizontal(-1);

			break;
		case "Right":
			manager.sethorizontal(1);

			break;
		}
		
	}
}
