/*
 * Moves the object to 3 units above the first collider straight below it, or else straight above
 * it. ExecuteInEditMode makes this run in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Editor_SetSplineY : MonoBehaviour {

    RaycastHit RH;
	// Use this for initialization
	void Start ()
	{
        if (Physics.Raycast (transform.position , Vector3.down , out RH))
        {
            transform.position = new Vector3 (transform.position.x , RH.point.y + 3.0f , transform.position.z);
        }
        else if (Physics.Raycast (transform.position , Vector3.up , out RH))
        {
            transform.position = new Vector3 (transform.position.x , RH.point.y + 3.0f , transform.position.z);
        }
	}
}
