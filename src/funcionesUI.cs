/*
 * Menu helper. Start picks moregamesUrl from the Android, iOS or web field by platform, falling
 * back to the web field when the platform's field is empty. Levels load at once by name, through
 * the loading scene with the number kept in GameManager.levelnum, or deferred: LevelLoadNumber
 * sets a flag and Update loads once WebGL streaming reports the level ready, scaling the
 * loadingbar meanwhile. Mode buttons set the static GameManager.Mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class funcionesUI : MonoBehaviour {
    public string moregamesIOS = string.Empty;
    public string moregamesAndroid = string.Empty;
    public string moregamesWEB = string.Empty;
    public static string moregamesUrl;

    // Use this for initialization
    void Start()
    {
        // When no field applies, moregamesUrl keeps whatever static value it already held.
        if (Application.platform == RuntimePlatform.Android && moregamesAndroid != string.Empty)
        {
            moregamesUrl = moregamesAndroid;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer && moregamesIOS != string.Empty)
        {
            moregamesUrl = moregamesIOS;
        }
        else if (moregamesWEB != string.Empty)
        {
            moregamesUrl = moregamesWEB;
        }
    }

    public void LevelLoadName(string name)
    {
        Application.LoadLevel(name);
    }

    public void LevelLoadNumber(int numero)
    {
        // Deferred: Update performs the load once streaming allows it.
        leveltoload = numero;
        loadlevel = true;
    }
    public void LevelLoadNumberLoading(int numero)
    {

        leveltoload = numero;
        GameManager.levelnum = numero;
        Application.LoadLevel("loading");
    }

    public void Career()
    {
        GameManager.Mode = GameManager.gameMode.career;
    }

    public void TimeTrial()
    {
        GameManager.Mode = GameManager.gameMode.timetrial;
    }

    public void singleRace()
    {
        GameManager.Mode = GameManager.gameMode.singlerace;
    }

    public void moreGames(string url)
    {
        Application.OpenURL(moregamesUrl);

    }


    private bool levelloading;
    private int leveltoload;
    private bool loadlevel;
    private GameObject loadingbar;
    void Update()
    {
        if (loadlevel)
        {
            if (WebGLLevelStreaming.CanStreamedLevelBeLoaded(leveltoload))
            {
                Application.LoadLevel(leveltoload);
                loadlevel = false;
            }
            else
            {
                // Looks up loadingbar and makes its parent Image fully opaque on each frame until
                // the level can load.
                if (!levelloading)
                {
                    loadingbar = GameObject.Find("loadingbar");
                    if (loadingbar != null)
                    {
                        Color tmp = loadingbar.transform.parent.GetComponent<Image>().color;
                        tmp.a = 1;
                        loadingbar.transform.parent.GetComponent<Image>().color = tmp;
                    }
                }
                if (loadingbar != null)
                    loadingbar.transform.localScale = new Vector3(WebGLLevelStreaming.GetStreamProgressForLevel(leveltoload), 1, 1);
            }
        }
    }
}
