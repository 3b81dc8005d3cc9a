/*
 * Destroys its object when anything enters its trigger, with no filtering.
 */
using UnityEngine;

public class moneda : MonoBehaviour
{
	void Start ()
    {
		
	}
    void OnTriggerEnter()
    {
        Destroy(this.gameObject);
    }
	void Update ()
    {
		
	}
}
