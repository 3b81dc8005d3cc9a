using UnityEngine;
using UnityEngine.UI;

public class ShineScript : MonoBehaviour 
{
	/**
	*This scripts updates the shining position on the Video_Get_Buttons
	*/
	public RectTransform PosLeft; //The left limmit
	public RectTransform PosRight; //The right limit
	public RectTransform ImShine; // Thew white image

	public bool IsRewardedButton;

	private Vector3 CurrentPos;
	public float Speed = 10.0f;

	private void Awake()
	{
		if(gameObject.name.Contains("Video_") && !GetComponent<Check_RewardedVideo>())
		{
			gameObject.AddComponent<CanvasGroup>();
			gameObject.AddComponent<Check_RewardedVideo>();
		}
	}

	private void Start()
	{
		//Put the shine in the left
		ImShine.position = PosLeft.position;

		if(!IsRewardedButton)
		{
			this.enabled = true;
		}
		else
		{
			this.enabled = false;
		}
	}

	private void Update ()
	{
		//Move the shining until it's in the right position
		CurrentPos = ImShine.position;
		CurrentPos.x = Mathf.MoveTowards(CurrentPos.x,PosRight.position.x,Speed * Time.deltaTime);
		ImShine.position = CurrentPos;
		//Set the position back to the initial
		if(CurrentPos.x > PosRight.position.x - 0.2f)
		{
			ImShine.position = PosLeft.position;
		}
	}

	//Reset the position to prevent wrong positions
	private void OnDisable()
	{
		if (ImShine)
		{
			ImShine.position = PosLeft.position;
		}
	}
}
