/*
 * Steers a CharacterController: horizontal input turns it and vertical input accelerates it.
 */
using UnityEngine;

public class movimiento : MonoBehaviour
{
    private CharacterController cc;
    private float velocity;
    void Start ()
    {
        cc = GetComponent<CharacterController>();
    }
	void Update () {
        transform.Rotate(new Vector3(0, Input.GetAxis("Horizontal") * 2, 0));
        // Moves at last frame's speed; speed is capped above at 8, has no lower bound, and decays
        // 1% per frame without vertical input.
        cc.SimpleMove(transform.forward*velocity);
        velocity += (Input.GetAxis("Vertical")*0.025f);
        velocity = Mathf.Min(velocity, 8);
        if(Input.GetAxis("Vertical")==0)
        {
            velocity *= 0.99f;
        }
    }
}
