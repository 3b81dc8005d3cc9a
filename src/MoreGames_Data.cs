/*
 * Downloads a text listing of other games and parses it into parallel lists of names, icon URLs,
 * game URLs and descriptions. It then fetches the icons one at a time. After each icon arrives,
 * the linked MoreGames_Manager redraws, so the panel fills in as textures load. Failed requests
 * retry every half second through Invoke, with no limit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoreGames_Data : MonoBehaviour {

    private string MGData;
    private int TempCount;
    public int MaxCapacity;

    private int TotalToLoad;

    public List<string> GameNames = new List<string>();
    public List<string> URLs_Icon = new List<string>();
    public List<string> URLs_Game = new List<string>();
    public List<string> Game_Descriptions = new List<string>();

    public List<Texture2D> Icon_Images = new List<Texture2D>();

    private int CurrentIcon;
    private string CurrentIconUrl;
    public int TotalIconsLoaded;
    public MoreGames_Manager MGM;

    /// <summary>
    /// Holds the lines of one block and is cleared after that block is read.
    /// </summary>
    List<string> DataTemp = new List<string>();

    void Start()
    {
        StartGettingData();
    }

    void StartGettingData()
    {
        StartCoroutine(GetMoreGamesData());
    }


    IEnumerator GetMoreGamesData()
    {
        WWW w = new WWW("http://games.example/MoreGamesFiles/RushKartRacing.txt");

        yield return w;
        if (string.IsNullOrEmpty(w.error))
        {
            MGData = w.text;
            
            string[] _BlockSplitter = MGData.Split('|');

            foreach(string s in _BlockSplitter)
            {
                // Blocks of 10 characters or fewer are skipped.
                if (s.Length > 10)
                {
                    string[] _New = s.Split('\n');            
                    foreach(string t in _New)
                    {
                        DataTemp.Add(t );  
                    }

                    for (int i = 0; i < DataTemp.Count; i++)
                    {
                        // Lines under 3 characters are dropped, and i steps back so the element
                        // that shifts into slot i is checked too.
                        if (DataTemp[i].Length < 3)
                        {
                            DataTemp.RemoveAt(i);
                            i--;
                        }
                    }

                    // The first four remaining lines are, in order, the name, icon URL, game URL
                    // and description.
                    GameNames.Add(DataTemp[0]);
                    URLs_Icon.Add(DataTemp[1]);
                    URLs_Game.Add(DataTemp[2]);
                    Game_Descriptions.Add(DataTemp[3]);
                    DataTemp.Clear();
                }
            }


            DetermineTotalGames();
            GetNextIcon();

        }
        else
        {
            Invoke("StartGettingData", 0.5f);
        }
    }


    /// <summary>
    /// For example, 12 games with MaxCapacity 8 gives 8, and 5 games gives 5.
    /// </summary>
    void DetermineTotalGames()
    {
        if (GameNames.Count > MaxCapacity)
        {
            TotalToLoad = MaxCapacity;
        }
        else
        {
            TotalToLoad = GameNames.Count;
        }        
    }


    void GetNextIcon()
    {
            CurrentIconUrl = URLs_Icon[CurrentIcon];
            StartCoroutine(GetCurrentIcon());    
    }

    IEnumerator GetCurrentIcon()
    {
        WWW w = new WWW(CurrentIconUrl);

        yield return w;
        if (string.IsNullOrEmpty(w.error))
        {
            Icon_Images.Add(w.texture);
            TotalIconsLoaded++;
            CurrentIcon++;
            // MGM is set only when MoreGames_Manager starts, so the redraw waits for that link.
            if (MGM)
            {
                MGM.Show_Games_Data();
            }            
            if (CurrentIcon < TotalToLoad)
            {
                GetNextIcon();
            }            
        }
        else
        {
            // CurrentIcon advances only on success, so the same icon is requested again.
            Invoke("GetNextIcon", 0.5f);
        }
    }
}
