using UnityEngine;

//Erase the record data for resetting the game for new players
public  class EraseData : MonoBehaviour {
	// Use this for initialization
	void  Start () {
	
	}

	public void erasedata(){
		PlayerPrefs.DeleteAll();
		 Application.LoadLevel(Application.loadedLevelName);
        
	}

	// Update is called once per frame
	void Update () {

	}

}
