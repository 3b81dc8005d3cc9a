/*
 * Spins its object about the local vertical axis, speed degrees per second.
 */
using UnityEngine;

public class Obj_Rotate : MonoBehaviour 
{
	public float speed;

	void Update () 
	{
		transform.Rotate(0f, speed*Time.deltaTime, 0f);
	}
}
