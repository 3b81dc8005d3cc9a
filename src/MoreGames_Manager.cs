/*
 * Drives the more-games panel. It links itself to MoreGames_Data, copies the loaded games into UI
 * slots, and opens a game's URL when clicked. It stays disabled while the panel is hidden, so the
 * Escape check in Update only runs while the panel is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoreGames_Manager : MonoBehaviour {


    public MoreGames_Data MGD;

    public Canvas Canvas_MoreGames;
    public GraphicRaycaster RaycastMG;
    public List<RawImage> Img_Icons;
    public List<Text> T_GameNames;
    public List<Text> T_GameDesc;
    public List<GameObject> GameStrip;
    private int i;


    void Start()
    {
        MGD = FindObjectOfType<MoreGames_Data>();
        if (MGD)
        {
            MGD.MGM = this;
        }
        this.enabled = false;
    }   

    public void OnMG_Click()
    {
        Canvas_MoreGames.enabled = true;
        RaycastMG.enabled = true;
        Show_Games_Data();
        this.enabled = true;
    }

    public void Show_Games_Data()
    {
        // Fills only the first TotalIconsLoaded entries, so each UI list needs at least that many
        // slots.
        for (int i = 0; i < MGD.TotalIconsLoaded; i++)
        {
            Img_Icons[i].texture = MGD.Icon_Images[i];
            T_GameNames[i].text = MGD.GameNames[i];
            T_GameDesc[i].text = MGD.Game_Descriptions[i];
            GameStrip[i].SetActive(true);
        }
    }

    public void On_MoreGames_Close()
    {
        Canvas_MoreGames.enabled = false;
        RaycastMG.enabled = false;
        this.enabled = false;
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            On_MoreGames_Close();
        }
    }

    public void OnGameClick(int index)
    {
        // The label is 1-based, so index 0 is logged as Game_1.
        AnalyticsManager.LogEvent_GA("MoreGames_List", "Game_" + (index + 1), "Clicked");
        Application.OpenURL(MGD.URLs_Game[index]);
    }
}
