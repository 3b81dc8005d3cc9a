/*
 * Shows a progress bar while a scene loads asynchronously, then either starts the game and offers
 * an interstitial or, on menu loads, may ask for a rating. Load_Level stores the target and mode,
 * and a short Invoke starts the coroutine so the opening bar state draws first. The black screen
 * is shared with Ad, which raises it while an ad is open and lowers it through hideBlackScreen.
 * Update also plays a click sound for pressed interactable UI buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading_Manager : MonoBehaviour {

    [Header ("Level Loading Well")]
    public AsyncOperation async;
    public GameObject Loading_Screen;
    public GameObject Black_Screen;
    public GameObject Button_Screen;

    [Header("For Ads Display")]
    public bool isGameScene;
    public int LvlToLoad;
    int PlayNumber;

    [Header("Rate Game")]
    [SerializeField]  private GameObject RateGamePanel;
    /// <summary>
    /// Counts game-scene loads since this component's Awake; any nonzero count lets a menu load
    /// show the rating panel until RatedGame is set.
    /// </summary>
    private int LevelsPlayed;

    AudioSource Audio;

    // Use this for initialization
    void Awake()
    {
        Audio = GetComponent<AudioSource>();

        Loading_Screen.SetActive (false);
        Button_Screen.SetActive (false);

        LevelsPlayed = 0;

        // Resets static state held by Store and MainMenu each time this object wakes.
        Store.PlayReady = false;
        MainMenu.SelectedLevel = 0;
    }

    [Header ("Loading UI")]
    [SerializeField]  private Text StatusText;
    [SerializeField]  private Image FillBar;

    // ####################################### SOUND #########################
    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            if (EventSystem.current.IsPointerOverGameObject ())
            {
                // A click on UI with no selected object, or with a selected object that has no
                // Button, plays nothing.
                if (EventSystem.current.currentSelectedGameObject == null)
                {
                    return;
                }

                if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>() == null)
                {
                    return;
                }

                Button CurrentButton = EventSystem.current.currentSelectedGameObject.GetComponent<Button>();

                if (CurrentButton != null)
                    if(CurrentButton.interactable)
                {
                    Audio.Play();
                }
            }
        }    
    }

    public void Load_Level(int LevelNumber , float Delay , bool ShowBlack = false)
    {
        isGameScene = ShowBlack;

        Loading_Screen.SetActive (true);
        LvlToLoad = LevelNumber;

        FillBar.fillAmount = 0.01f; // for the first frame
        // The format "## '%'" gives whole percents, so 0.01 displays as "1 %".
        StatusText.text = ((FillBar.fillAmount * 100.0f).ToString("##" + " '%'"));
        Invoke ("Load_Now" , 0.01f);
    }

    void Load_Now()
    {
        StartCoroutine(Load_Level_Dynamically (LvlToLoad));
    }

    IEnumerator Load_Level_Dynamically (int LevelToLoad)
    {
        // ################################# COMPETED PLAYING LEVEL ######################
        if (isGameScene)
            LevelsPlayed += 1;

        async = SceneManager.LoadSceneAsync (LevelToLoad);

        // While activation is held, Unity's reported progress stops at 0.9. That is why the first
        // loop ends there and the scene appears only once this flag is set.
        async.allowSceneActivation = false;
        var waitForSeconds = new WaitForSecondsRealtime(0.01f);

        while (FillBar.fillAmount < 0.9f)
        {
            yield return null;
        
            // The bar gains 0.005 per frame but never passes the real progress, so reaching 0.9
            // takes at least about 180 frames.
            if (FillBar.fillAmount < async.progress)
            {
                FillBar.fillAmount += 0.005f;
                StatusText.text = ((FillBar.fillAmount * 100.0f).ToString("##" + " '%'"));
            }
        }

       // The last tenth is paced by time: 0.001 per wait of at least 0.01 real seconds, which is
       // 100 steps and at least one second.
       while (FillBar.fillAmount < 1.0f)
        {
           yield return waitForSeconds;
               
           FillBar.fillAmount += 0.001f;
           StatusText.text = ((FillBar.fillAmount * 100.0f).ToString("##" + " '%'"));
        }
        

        // Clamps any small float overshoot left by the repeated additions before activating.
        FillBar.fillAmount = 1.0f;
        async.allowSceneActivation = true;
        StatusText.text = "Finished!";

        yield return new WaitForSeconds (0.1f);
        FinishedLoading ();
    }

    void FinishedLoading()
    {
        if (isGameScene)
        {
            BeginGame ();
            // BeginGame clears the black screen first; an ad shown here raises it again.
            Show_Skippable_Video_Ad ();
        }

        else
        {
            Loading_Screen.SetActive (false);
            Button_Screen.SetActive (false);
            if (LevelsPlayed > 0 && PlayerPrefs.GetInt ("RatedGame", 0) == 0) RateGamePanel.SetActive (true);
        }
    }

    public void BeginGame()
    {
        GameManager.isStarted = true;
        PlayNumber += 1;

        Black_Screen.SetActive (false);
        Loading_Screen.SetActive (false);
        Button_Screen.SetActive (false);
    }

    private void Show_Skippable_Video_Ad()
    {
        // Call the function which shows a Skippable Ad
        if(PlayerPrefs.GetInt("Purchase_No_Ads" , 0) == 0)
        {
            Ad.instance.ShowInterstitial_Ad();
        }

        else
        {
            hideBlackScreen();
        }
    }

    public void hideBlackScreen()
    {
        Black_Screen.SetActive (false);
    }

    public void RateGame()
    {
        PlayerPrefs.SetInt("RatedGame", 1);

        RateGamePanel.SetActive(false);

        // Appends the package name to the store listing address.
        Application.OpenURL("http://play.google.com/store/apps/details?id="+ GetVersionName());
    }

    public void CloseRateGame()
    {
        RateGamePanel.SetActive(false);
    }

    public string GetVersionName()
    {
        // Calls into the Android runtime through the Unity player class to read the current
        // activity's package name.
        AndroidJavaClass Version = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = Version.GetStatic<AndroidJavaObject> ("currentActivity");
        string PackageName = activity.Call<string> ("getPackageName");

        return PackageName;
    }
}
