/*
 * Hides the update panel and, when offline, loads level 1 at once; otherwise it downloads a
 * version string and shows the panel only when that version is newer than the app's.
 */
using UnityEngine;
using System.Collections;

public class changeScene : MonoBehaviour {
	 public GameObject UpdateGamePanel;


	void Start()
	{
		UpdateGamePanel.SetActive (false);
			if(Application.internetReachability == NetworkReachability.NotReachable) 
			{
				Debug.Log("error checking version");
				Debug.Log("Load Game");
				FindObjectOfType<Loading_Manager>().Load_Level(1,1.0f,false);
			}
		else
		{
			string URL = "http://updates.example/kart/version.txt";
			StartCoroutine(CheckVersion(URL));
		}
	}

	IEnumerator CheckVersion(string URL)
	{
		WWW message = new WWW(URL);
		yield return message;

		if (string.IsNullOrEmpty(message.error)) 
		{
			// System.Version compares each dotted component as a number, so 1.10 counts as newer
			// than 1.9.
			if(new System.Version(message.text.Trim()) > new System.Version(Application.version))
			{
				UpdateGamePanel.SetActive (true);
				
			}
			else
			{
				FindObjectOfType<Loading_Manager>().Load_Level(1,1.0f,false);
			}
		}
		else
		{
			// A download error falls back to loading level 1, just as being offline does.
			Debug.Log("Error With text file");
			FindObjectOfType<Loading_Manager>().Load_Level(1,1.0f,false);
		}
	}


	public void GoToStore()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
	}

	public void ClosePopup()
	{
		// Declining the update still goes on into level 1.
		UpdateGamePanel.SetActive (false);
		FindObjectOfType<Loading_Manager>().Load_Level(1,1.0f,false);

	}
}
