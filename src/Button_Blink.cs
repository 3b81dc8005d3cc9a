/*
 * Makes an object pulse by easing its local scale toward a target that flips between uniform
 * Max_Scale and 1 every Interval seconds.
 */
using UnityEngine;

public class Button_Blink : MonoBehaviour {

    public float Max_Scale;
    public float Interval;
    public float Speed;

    private Vector3 Target_Scale;

	// Use this for initialization
	void Start () 
    {
        Invoke ("Change_Target" , Interval);
        Target_Scale = new Vector3 (Max_Scale , Max_Scale , Max_Scale);
	}

    private void Change_Target()
    {
        if (Target_Scale == Vector3.one)
        {
            Target_Scale = new Vector3 (Max_Scale , Max_Scale , Max_Scale);
        }
        else
        {
            Target_Scale = Vector3.one;
        }

        Invoke("Change_Target" , Interval);
    }

    private void Update()
    {
        // The blend factor is Speed times frame time: at Speed 6 and 60 fps, each frame closes a
        // tenth of the remaining gap.
        transform.localScale = Vector3.Lerp(transform.localScale , Target_Scale , Speed * Time.deltaTime);
    }
}
