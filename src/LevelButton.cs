/*
 * Sets a level-select button's interactable state from a saved placing and the global unlock flag,
 * and on click records the chosen level in GameManager before opening the loading scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    bool unl;
    public string OpenLevel = "";
    public string RequiredLevel = "";
    public int numeroDeNivel=1;
    public int posicionMinima = 3;
    void Start()
    {
        if (RequiredLevel != "" && !unlockall.unlocked)
        {
            // A missing key reads as 1000, which locks the button; with posicionMinima 3, a saved
            // 2 unlocks it and a saved 3 does not.
            if (PlayerPrefs.GetInt(RequiredLevel, 1000) < posicionMinima)
            {
                GetComponent<Button>().interactable = true;
            }
            else {
                GetComponent<Button>().interactable = false;
            }
           
        }
        else
        {
            GetComponent<Button>().interactable = true;

        }
        unl = unlockall.unlocked;
    }

    public void openLevel()
    {
        GameManager.level = OpenLevel;
        // With numeroDeNivel 1 this yields numeroLevel1S itself.
        GameManager.levelnum = numeroDeNivel+ComienzoDeNiveles.numeroLevel1S-1;
        Application.LoadLevel("loading");
    }


	// Update is called once per frame
	void Update ()
    {
	    if(unlockall.unlocked != unl)
        {
            GetComponent<Button>().interactable = true;
            unl = unlockall.unlocked;
        }
	}
}
