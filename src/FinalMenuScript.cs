/*
 * Drives the end-of-race menu. OnWin and OnLose swap which buttons are visible, and both relabel
 * the coin-pack buttons that share a parent with ButtonUnlockAll. The remaining buttons forward
 * clicks to the UI_Manager found in Start, to the rewarded-ad singleton with a reward key, or to
 * the Unity_IAP component looked up at click time. Start disables the unlock-all button when the
 * saved UnlockAll flag is 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalMenuScript : MonoBehaviour {


	public Text T_Final;
	public Text T_Reward;
	public Text T_Total;

	public GameObject ButtonNext;
	public GameObject ButtonRestart;
	public GameObject Button25;
	public GameObject Button75;

	public GameObject ButtonUnlockAll;

	public UI_Manager UM;

	// Use this for initialization
	private Transform ChildTransform;
	private int Counts;
	/// <summary>
	/// Runs in Awake so labels are set before any OnWin or OnLose call; ButtonUnlockAll must
	/// already be assigned here.
	/// </summary>
	void Awake () {
		UpdateCosts();
	}

	void Start () {	
		UM = FindObjectOfType<UI_Manager>();
		if(ButtonUnlockAll)
			ButtonUnlockAll.GetComponentInChildren<Text>().text = "Unlock\nAll Items";
		if(PlayerPrefs.GetInt("UnlockAll",0) == 1)
		{
			ButtonUnlockAll.GetComponent<Button>().interactable = false;
		}

	}

	public void OnWin()
	{
		ButtonNext.SetActive(true);
		ButtonRestart.SetActive(false);
		Button25.SetActive(false);
		Button75.SetActive(true);
		UpdateCosts();
	}

	public void OnLose()
	{
		ButtonNext.SetActive(false);
		ButtonRestart.SetActive(true);
		Button25.SetActive(true);
		Button75.SetActive(false);
		UpdateCosts();

	}

	void UpdateCosts()
	{
		ChildTransform = ButtonUnlockAll.transform.parent;
		Counts = ChildTransform.childCount;
		print(ChildTransform.name);
		for (int i = 0; i < Counts; i++)
		{
			print(ChildTransform.GetChild(i).gameObject.name);
			// Matches on a substring of each sibling's name, so a child whose name contains 500
			// gets the 500-coin label and names with neither number keep their text.
			if(ChildTransform.GetChild(i).gameObject.name.Contains("500"))
			{
				ChildTransform.GetChild(i).GetComponentInChildren<Text>().text = "500 Coins\n $1.99";
			}
			else if(ChildTransform.GetChild(i).gameObject.name.Contains("1000"))
			{
				ChildTransform.GetChild(i).GetComponentInChildren<Text>().text = "1000 Coins\n $2.49";
			}
		}
	}

	public void OnClick_25_Coins()
	{
		Ad_Rewarded.instance.Show_AdMobRewardedVideo_Overall("25_Coins");
	}

	public void OnClick_75_Coins()
	{
		Ad_Rewarded.instance.Show_AdMobRewardedVideo_Overall("75_Coins");
	}

	public void OnClick_Store()
	{
		UM.On_Store();
	}

	public void OnClick_Next()
	{
		UM.On_Next();
	}

	public void OnClick_Restart()
	{
		UM.On_Restart();
	}

	public void OnClick_500_Coins()
	{
		FindObjectOfType<Unity_IAP>().BuyNow_Coins_500();
	}

	public void OnClick_1000_Coins()
	{
		FindObjectOfType<Unity_IAP>().BuyNow_Coins_1000();
	}

	public void OnClick_SpecialDeal()
	{
		FindObjectOfType<Unity_IAP>().BuyNow_UnlockAll();

	}
	void Update()
	{
		// Releasing Space shows the win layout without finishing a race.
		if(Input.GetKeyUp(KeyCode.Space))
		{
			OnWin();
		}
	}
}
