/*
 * Shows a cookie notice chosen by the player's location, then moves to the next scene. It reads a
 * country code from an IP lookup and downloads that country's notice text. On a 404 it falls back
 * to the continent's file, and other failures skip straight to the next level. The shown text is
 * word-wrapped with its link highlighted for OnMouseUp. A GUI button records acceptance in
 * PlayerPrefs and loads the next level.
 */
using UnityEngine;
using System.Collections;
using System;

public class cookiePopup : MonoBehaviour
{
	#region public
	/// <summary>
	/// When set, an acceptance stored in an earlier run skips the notice.
	/// </summary>
	public bool OneTimeOnly;
	public GUITexture background;
	public Texture2D buttonTexture;
    /// <summary>
    /// Specify URL of the folder holding all the country related data. Each country has a txt file
    /// named by its 2 letter country code.
    /// hyper-link should be formatted like http://www.example.com/ - it needs to end with /
    /// always have XX.txt and the 7 continent txt files such as SA.txt, NA.txt etc. for fallback country data
    /// </summary>
    /// 
    public string DataUrl = "http://games.example/CookieTest/";
	
	/// <summary>
	/// Base size for a 480-pixel-high screen; showText scales it by Screen.height / 480.
	/// </summary>
	public int fontSize = 25;
	public int Margin = 10;
    public float buttonSize = 0.75f;
    #endregion

    #region hidden public
    [HideInInspector]
	public string countryName = string.Empty;
    [HideInInspector]
    public string continentName = string.Empty;

    [HideInInspector]
    public string countryCode;
    [HideInInspector]
    public float lng = 0f;
    [HideInInspector]
    public float lat = 0f;
    public string debugUseThisIP;
    #endregion

    #region private        
    /// <summary>
    /// Used to turn the country code into the continent and country names; the continent name picks
    /// the fallback file.
    /// </summary>
    private CountryData cd = new CountryData();
	/// <summary>
	/// Set by wrapString to the link found in the notice; while empty, clicks do nothing.
	/// </summary>
	private string hyperlink = string.Empty;
    /// <summary>
    /// Set by showText, so the accept button appears only once a notice is displayed.
    /// </summary>
    private bool showed = false;
	#endregion
	
	void Start()
	{
        // Any value other than -1 means an earlier acceptance; otherwise the flag resets to -1, so
        // acceptance must happen again.
        if (PlayerPrefs.GetInt("cookieAccepted", -1) != -1 && OneTimeOnly)
        {
            Application.LoadLevel(Application.loadedLevel + 1);
        }
        else
        {
            PlayerPrefs.SetInt("cookieAccepted", -1);
        }
        StartCoroutine(GetCountryCodeViaIP());
    }

    void OnGUI()
    {
        // Sized from screen height: on 800 by 480 with buttonSize 0.75, the rect is x 310, y 408,
        // width 180, height 56.25, centred horizontally near the bottom.
        if(showed && GUI.Button(new Rect((Screen.width / 2) - (Screen.height / 4) * buttonSize,
            Screen.height - (Screen.height / 5) * buttonSize,
            ((Screen.height / 2) * buttonSize),
            ((Screen.height / 2) / 3.2f) * buttonSize), buttonTexture, GUIStyle.none))
        {
            PlayerPrefs.SetInt("cookieAccepted", 1);
            Application.LoadLevel(Application.loadedLevel + 1);
        }
    }

    void OnMouseUp()
    {
        if(hyperlink != string.Empty)
            Application.OpenURL(hyperlink);
    }

    void Update()
	{
		
	}
	
	void showText(string text)
	{
        showed = true;
        // The larger size including Margin is used only to get the wrap width. With fontSize 25,
        // Margin 10 and height 480 it is 35, giving 800 / 17 = 47 characters on an 800-wide
        // screen. The size is then set back to 25 scaled by height.
        GetComponent<GUIText>().fontSize = Mathf.RoundToInt(fontSize + (Margin * Screen.height / 480));
        GetComponent<GUIText>().text = wrapString(text, (Screen.width / (GetComponent<GUIText>().fontSize / 2)));
        GetComponent<GUIText>().fontSize = Mathf.RoundToInt(fontSize * Screen.height / 480);
        background.color = new Color(.5f, .5f, .5f, .5f);
        // The first child's font scales with screen width, giving 30 at 720 pixels.
        transform.GetChild(0).GetComponent<GUIText>().fontSize = Mathf.RoundToInt(30 * Screen.width / 720);
        // Turns on the GUILayer so the GUIText and GUITexture elements render.
        FindObjectOfType<GUILayer>().enabled = true;
    }

    public IEnumerator GetCountryCodeViaIP()
    {
        string url = "http://www.geoplugin.net/json.gp";
        WWW www = new WWW(url);

        // Each request is polled every 0.2 seconds and abandoned on error or after 8 seconds; a
        // timed-out request still has isDone false and lands in the else branch below.
        float startTime = Time.time;
        while (!www.isDone)
        {
            if (www.error != null || (Time.time - startTime) > 8)
                break;
            yield return new WaitForSeconds(0.2f);
        }

        if (www.error != null)
        {
            Application.LoadLevel(Application.loadedLevel + 1);
            Debug.Log(www.error);
        }

        if (www.isDone && www.error == null && www.text != null)
        {
            // Takes the two characters that start 14 past "countryCode": the 11-letter key plus
            // three more, so "countryCode":"FR" yields FR.
            countryCode = www.text.Substring(www.text.IndexOf("countryCode") + 11 + 3, 2);
            Debug.Log("CountryCode from IP: " + countryCode);
            // For "longitude":"12.5", the start lands on 1, and the end is one before the next
            // comma, dropping the closing quote to give 12.5; a failed parse leaves 0.
            int strIndexStart = www.text.IndexOf("longitude") + 9 + 3;
            int strIndexLength = www.text.IndexOf(',', strIndexStart) - 1;
            if (!float.TryParse(www.text.Substring(strIndexStart, strIndexLength - strIndexStart),
                System.Globalization.NumberStyles.Any,
                System.Globalization.CultureInfo.InvariantCulture, out lng))
                lng = 0f;

            // Same scheme with the 8-letter key "latitude".
            strIndexStart = www.text.IndexOf("latitude") + 8 + 3;
            strIndexLength = www.text.IndexOf(',', strIndexStart) - 1;
            string t = www.text.Substring(strIndexStart, strIndexLength - strIndexStart);
            if (!float.TryParse(t, System.Globalization.NumberStyles.Any,
                System.Globalization.CultureInfo.InvariantCulture, out lat))
                lat = 0f;
        }
        else
        {
            // A failed or timed-out lookup uses XX, so the request below asks for XX.txt.
            countryCode = "XX";
        }

        // The 8-second limit restarts here and is shared by the country request and any continent
        // fallback.
        startTime = Time.time;
        continentName = cd.GetContinentName(countryCode);
        countryName = cd.GetCountryName(countryCode);


        WWW s = new WWW(DataUrl + countryCode + ".txt");
        while (!s.isDone)
        {
            if (s.error != null || (Time.time - startTime) > 8)
                break;
            yield return new WaitForSeconds(0.2f);
        }
        // A country request that times out without an error loads the next level; errors are
        // handled below.
        if (s.isDone && s.error == null && s.text != null)
        {
            showText(s.text);
        }
        else if (s.error == null)
            Application.LoadLevel(Application.loadedLevel + 1);

        if (s.error != null)
        {           
            // Only a 404 on the country file tries the continent file; other errors are logged
            // with the URL and skip ahead.
            if (s.error.Contains("404"))
            { 
                WWW nc = new WWW(DataUrl + continentName + ".txt");
                while (!nc.isDone)
                {
                    if (nc.error != null || (Time.time - startTime) > 8)
                        break;
                    yield return new WaitForSeconds(0.2f);
                }
                if (nc.isDone && nc.error == null && nc.text != null)
                {
                    showText(nc.text);
                }
                else if (nc.error == null)
                    Application.LoadLevel(Application.loadedLevel + 1);

                if (nc.error != null)
                {
                    if (nc.error.Contains("404"))
                    {
                        // Recorded only when neither the country nor the continent file exists.
                        PlayerPrefs.SetInt("noCookie", 1);
                    }
                    else
                    {
                        Debug.Log(nc.error);
                    }
                    Application.LoadLevel(Application.loadedLevel + 1);
                }
            }
            else
            {
                Debug.Log(s.error + s.url);
                Application.LoadLevel(Application.loadedLevel + 1);
            }
        }

    }

	
	/// <summary>
	/// Greedy word wrap to width characters. tmpLine tracks the current line, and each word joins
	/// it if the combined length, spaces not counted, fits; otherwise it starts a new line. For
	/// width 10, "hello" then "world" share a line because 5 + 5 = 10. Each word runs in its own
	/// try, so a word that throws is dropped and the rest continue.
	/// </summary>
	private string wrapString(string msg, int width)
	{
        string[] words;

        string outMsg = string.Empty;
        string tmpLine = string.Empty;

        // Splits on single spaces, so newlines already in the text stay inside words.
        words = msg.Split(" "[0]);

        for (int i = 0; i < words.Length; ++i)
        {

            try
            {
                string str = words[i].Trim();

                // Wraps the link in bold cyan from "http" through its last slash. hyperlink keeps
                // the text from http up to the inserted closing tag. Link words are not added to
                // tmpLine, so they do not count toward line width.
                if (words[i].Contains("http"))
                {
                    //make hyperlinks blue
                    words[i] = words[i].Insert(words[i].IndexOf("http"), "<b><color=cyan>");
                    words[i] = words[i].Insert(words[i].LastIndexOf("/") + 1, "</color></b>");
                    str = words[i].Trim();
                    outMsg += " " + words[i];
                    hyperlink = words[i].Substring(words[i].IndexOf("http"));
                    hyperlink = hyperlink.Substring(0, hyperlink.IndexOf("<"));
                }
                else
                    if (words[i].Length >= width + 2)//if a single word was too long, split it
                {
                    // Five slots hold the pieces. With width 10, a 25-character word becomes 10 +
                    // newline, 10 + newline, then 5, and that last 5 becomes tmpLine. A word
                    // needing more than five pieces throws, and the catch drops it.
                    string[] s = new string[5];
                    int j = 0;
                    while (words[i].Length > width)
                    {
                        s[j] = words[i].Substring(0, width) + "\n";
                        words[i] = words[i].Substring(width);
                        ++j;
                        if (words[i].Length <= width)
                        {
                            s[j] = words[i];
                            tmpLine = s[j];
                        }
                    }
                    outMsg += "\n";//since it was too long, we need a new line now since this is a new sentance
                    for (int k = 0; k < j + 1; ++k)
                    {
                        outMsg += s[k];
                    }
                }
                else
                if (i == 0)//make sure we dont add a space to the beginning
                {
                    // The first word starts the line with no leading space.
                    outMsg = words[0];
                    tmpLine = outMsg;
                }
                else
                if (i > 0)//since its not the first word then check to see if there is room.
                {
                    // Fits when the current line plus the word is at most width; a word of exactly
                    // width + 1 characters also arrives here rather than being split.
                    if ((tmpLine.Length + words[i].Length) <= width)
                    {//if there is room then add the word
                        outMsg += " " + words[i];
                        tmpLine += " " + words[i];
                    }
                    else
                    if ((tmpLine.Length + words[i].Length) > width)
                    {//if there is not enough room add a new line
                        outMsg += "\n" + words[i];
                        tmpLine = words[i];
                    }
                }
            }
            catch
            {
            }
        }
        return outMsg;
	}
	
	
}
