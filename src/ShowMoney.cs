using UnityEngine;
using UnityEngine.UI;

public class ShowMoney : MonoBehaviour {

	public Text T;

	// Update is called once per frame
	void Update () {

		T.text = PlayerPrefs.GetInt("Current_Money",0).ToString () + " Coins";
	}
}
