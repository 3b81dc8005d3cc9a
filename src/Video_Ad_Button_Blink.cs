using UnityEngine;

public class Video_Ad_Button_Blink : MonoBehaviour
{
    public Video_Ad_Store VAS;
    public bool Should_Show;
    public Transform Button_Ad;
    public float Max_Scale;
    public float Interval;
    public float Speed;

    private Vector3 Target_Scale;

    // Use this for initialization
    void Start()
    {
        Target_Scale = Vector3.one;
        Should_Show = true;
    }

    private void Change_Target()
    {
        if (Target_Scale == Vector3.one)
        {
            Target_Scale = Vector3.one * Max_Scale;
        }
        else
        {
            Target_Scale = Vector3.one;
        }

        Invoke("Change_Target", Interval);
    }

    // When Need To Show For Reward Money
    private void Enable_Button()
    {
        Button_Ad.gameObject.SetActive(true);
    }

    // When Need TO Hide 
    private void Disable_Button()
    {
        Button_Ad.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Should_Show)
        {
        }
        else
        {
            Disable_Button();
        }
    }
}
