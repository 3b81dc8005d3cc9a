/*
 * Drives the pause menu: its buttons forward resume, store, controls and restart to the UI_Manager
 * on the GameManager object, and its purchase buttons call the Unity_IAP component found at click
 * time.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPause : MonoBehaviour
{
    public GameObject ButtonUnlockAll;
    public UI_Manager UM;
    private int Counts;

    void Awake ()
    {
        // Requires a GameManager in the scene that carries a UI_Manager.
        UM = FindObjectOfType<GameManager>().gameObject.GetComponent<UI_Manager>();

        if (ButtonUnlockAll)
        {
            ButtonUnlockAll.GetComponentInChildren<Text>().text = "Unlock\nAll Items";
            ButtonUnlockAll.GetComponentInChildren<Text>().fontSize = 60;
        }

        // A stored UnlockAll of 1 disables the button; any other or missing value leaves it
        // active.
        if(ButtonUnlockAll && PlayerPrefs.GetInt("UnlockAll",0)==1)
        {
            ButtonUnlockAll.GetComponent<Button>().interactable=false;
        }
	}

	public void UpdateCosts()
	{
		Counts = transform.childCount;
		for (int i = 0; i < Counts; i++)
		{
			print(transform.GetChild(i).gameObject.name);
			// Children are matched by name, checking 500 first; a child whose name contains
			// neither keeps its label.
			if (transform.GetChild(i).gameObject.name.Contains("500"))
			{
				transform.GetChild(i).GetComponentInChildren<Text>().text = "500 Coins\n $1.99";
			}
			else if (transform.GetChild(i).gameObject.name.Contains("1000"))
			{
				transform.GetChild(i).GetComponentInChildren<Text>().text = "1000 Coins\n $2.49";
			}
		}
	}

	public void OnClick_500_Coins ()
    {
        FindObjectOfType<Unity_IAP>().BuyNow_Coins_500();
	}

    public void OnClick_1000_Coins()
    {
        FindObjectOfType<Unity_IAP>().BuyNow_Coins_1000();
    }

    public void OnClick_SpecialDeal ()
    {
       FindObjectOfType<Unity_IAP>().BuyNow_UnlockAll();
	}

    public void On_Resume ()
    {
        // The menu hides itself before UI_Manager handles the resume.
        gameObject.SetActive(false);
        UM.On_Resume();
    }

    public void On_Store()
    {
        UM.On_Store();
    }

    public void On_Controls() {
        UM.ShowControls();
    }

    public void On_Restart()
    {
        UM.On_Restart();
    }
}
