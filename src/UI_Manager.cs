/*
 * Handles in-race menu buttons. Pausing sets the time scale to 0 and shows the pause canvas.
 * Leaving restores time scale 1 and has Loading_Manager load scene 1 or the last build index,
 * after setting Store's static flags. Start removes this component from any object without a
 * GameManager.
 */
using UnityEngine;

public class UI_Manager : MonoBehaviour
{
    public GameObject Canvas_Pause;
    public GameObject PauseButton;
    
    public GameObject ControlsPopUp;

    // Use this for initialization
    void Start()
    {
        Instantiate(Resources.Load("Canvas_MoreGames"));
        if (gameObject.GetComponent<GameManager>() == null)
        {
            Destroy(this);
            return;
        }
        // GameObject.Find only returns active objects, so a scene without an active object named
        // ControlPanel makes the next line throw.
        ControlsPopUp = GameObject.Find("ControlPanel");
        ControlsPopUp.SetActive(false);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        PauseButton.SetActive(true);

        Canvas_Pause.SetActive(false);

    }

    public void On_Pause()
    {
        Time.timeScale = 0;

        Canvas_Pause.SetActive(true);
        PauseButton.SetActive(false);

        // Refreshes the pause menu's costs each time it opens.
        Canvas_Pause.GetComponent<MenuPause>().UpdateCosts();
    }

    public void On_Resume()
    {
        Canvas_Pause.SetActive(false);

        PauseButton.SetActive(true);

        Time.timeScale = 1;
    }

    public void ShowControls()
    {
        ControlsPopUp.SetActive(true);
    }
    // When Win Panel Come Up
    public void On_Win()
    {

    }

    // When Game Lose
    public void On_Lose()
    {

    }

    public void MoreGamesClick()
    {
    }

    // When Click on Reset
    public void On_Restart()
    {
        Time.timeScale = 1;
        // Reloads the current scene by its build index.
        FindObjectOfType<Loading_Manager>().Load_Level(Application.loadedLevel, 1.5f, true);
    }


    // When Click For Main Menu
    public void On_Main_Menu()
    {
        Time.timeScale = 1;

        FindObjectOfType<Loading_Manager>().Load_Level(1, .1f, false);
    }

    // When Click On Win Button
    public void On_Next()
    {
        GameManager gm = FindObjectOfType<GameManager>();
        // After level 5 of World_5 without the Level6Purchase key, the player goes to the main
        // menu with level 5 preselected instead of continuing; otherwise the next build index is
        // stored for the store's race button.
        if (gm.LevelNumber == 5 
            && gm.envType == GameManager.EnvironmentType.World_5 
            && PlayerPrefs.GetInt("Level6Purchase", 0) == 0)
        {
            MainMenu.SelectedLevel = 5;
            Store.isPlay = true;
            FindObjectOfType<Loading_Manager>().Load_Level(1, .1f, false);
        }
        else
        {
            Time.timeScale = 1;

            Store.LevelToLoad = Application.loadedLevel + 1;
            Store.PlayReady = true;

            FindObjectOfType<Loading_Manager>().Load_Level(Application.levelCount - 1, .1f, false);
        }
    }

    // When Click on Store
    public void On_Store()
    {
        Time.timeScale = 1;

        Store.PlayReady = false;

        FindObjectOfType<Loading_Manager>().Load_Level(Application.levelCount - 1, .1f, false);
    }
}
