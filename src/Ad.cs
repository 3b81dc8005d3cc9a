/*
 * Loads and shows one Google Mobile Ads interstitial at a time, unless the Purchase_No_Ads
 * preference holds a nonzero value. Each InterstitialAd object is used once. After it closes or
 * fails to load, it is destroyed and the field is set to null, and a close immediately requests a
 * replacement. The ad's open and close events raise and lower the Loading_Manager black screen.
 * Every path in ShowInterstitial_Ad that does not show an ad hides that screen, so callers can
 * leave it up beforehand. Debug lines are appended to T only when EnableLogs is on and T is
 * assigned.
 */
using System;
using UnityEngine;

using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine.UI;

public class Ad : MonoBehaviour {

    [Header ("Interstitial Ad - Free_Coins_Screen")]
    [HideInInspector]
    public  InterstitialAd interstitial_Arcade;
    private string ID_Interstitial_Arcade = "ca-app-pub-0000000000000000/0000000000";

    public Text T;
    public Loading_Manager LM;

	[Header ("Ads - Debugging")]
    public static Ad instance;
    public bool EnableLogs;

    public void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start () 
    {
        RequestInterstitial_Arcade();
    }

    // #############################################   INTERSTITIAL - ARCADE #############################################
    public void RequestInterstitial_Arcade ()
    {
        // A stored 0, which is also the result when the key is missing, means ads are still
        // allowed.
        if (PlayerPrefs.GetInt ("Purchase_No_Ads", 0) == 0)
        {
            // Only one request at a time: an existing object, loaded or still loading, blocks a
            // new one until a close or a failure nulls it.
            if (interstitial_Arcade == null)
            {
                if(EnableLogs && T)
                {
                    T.text += "Requesting interstitial : Arcade\n";
                }

                interstitial_Arcade = new InterstitialAd (ID_Interstitial_Arcade);

                // OnDisable detaches these same four handlers from whichever object is current at
                // that moment.
                this.interstitial_Arcade.OnAdOpening += Interstitial_OnAdOpening_Arcade;
                this.interstitial_Arcade.OnAdClosed  += Interstitial_OnAdClosed_Arcade;
                this.interstitial_Arcade.OnAdLoaded  += Interstitial_OnAdLoaded_Arcade;
                this.interstitial_Arcade.OnAdFailedToLoad += Interstitial_OnAdFailedToLoad_Arcade;

                interstitial_Arcade.LoadAd (createAdRequest ());
            }
            else 
            {
                if(EnableLogs && T)
                {
                    T.text += "Interstitial : Arcade cannot be requested\n";
                }
            }
        }
        else{
            if(EnableLogs && T)
            {
                T.text += "Remove Ads purchased. Interstitial for Arcade will not be requested\n";
            }
        }
    }

    private void Interstitial_OnAdLoaded_Arcade (object sender, EventArgs e)
    {
        if(EnableLogs && T)
        {
            T.text += "Interstitial loaded : Arcade\n";
        }
    }

    /// <summary>
    /// No retry is scheduled here; the next ShowInterstitial_Ad call finds the field null and
    /// requests again.
    /// </summary>
    private void Interstitial_OnAdFailedToLoad_Arcade (object sender, AdFailedToLoadEventArgs e)
    {
        interstitial_Arcade.Destroy ();
        interstitial_Arcade = null;
    }

    /// <summary>
    /// Lowers the black screen raised on opening, then discards the used ad and starts loading the
    /// next one.
    /// </summary>
    private void Interstitial_OnAdClosed_Arcade (object sender, EventArgs e)
    {
        LM.hideBlackScreen();

        interstitial_Arcade.Destroy ();
        interstitial_Arcade = null;
        RequestInterstitial_Arcade ();
    }

    private void Interstitial_OnAdOpening_Arcade(object sender, EventArgs e)
    {
        LM.Black_Screen.SetActive(true);
    }

    private void OnDisable () 
    {
        if (interstitial_Arcade != null) 
        {
            interstitial_Arcade.OnAdOpening -= Interstitial_OnAdOpening_Arcade;
            interstitial_Arcade.OnAdClosed  -= Interstitial_OnAdClosed_Arcade;
            interstitial_Arcade.OnAdLoaded  -= Interstitial_OnAdLoaded_Arcade;
            interstitial_Arcade.OnAdFailedToLoad -= Interstitial_OnAdFailedToLoad_Arcade;
        }
    }

    AdRequest createAdRequest ()
    {
        return new AdRequest.Builder ().Build ();
    }

    // #############################################   SHOW ADS   #############################################
    public void ShowInterstitial_Ad()                   // For ARCADE
    {
        if(EnableLogs && T)
        {
            T.text += "Show Interstitial called\n";
        }

        if (PlayerPrefs.GetInt ("Purchase_No_Ads", 0) == 0)
        {
            if(EnableLogs && T)
            {
                T.text += "Remove ads not purchased\n";
            }

            // Off Android the ad is never shown; the call only prints and hides the black screen.
            if(Application.platform == RuntimePlatform.Android)
            {
                if (interstitial_Arcade != null) 
                {
                    if(EnableLogs && T)
                    {
                        T.text += "Interstitial object is not null : Arcade\n";
                    }

                    if (interstitial_Arcade.IsLoaded()) 
                    {
                        if(EnableLogs && T)
                        {
                            T.text += "Showing interstitial : Arcade\n";
                        }
                        
                        // Raised just before Show; Interstitial_OnAdClosed_Arcade lowers it again.
                        LM.Black_Screen.SetActive(true);
                        interstitial_Arcade.Show ();
                    } 
                    else 
                    {
                        if(EnableLogs && T)
                        {
                            T.text += "Interstitial : Arcade not loaded yet\n";
                        }

                        // Not loaded yet: play continues without an ad while the pending load
                        // keeps going.
                        LM.hideBlackScreen();
                    }
                }
                else 
                {
                    if(EnableLogs && T)
                    {
                        T.text += "Interstitial : Arcade is null\n";
                    }

                    LM.hideBlackScreen();
                    // A null field means the last load failed or nothing was requested, so this
                    // restarts loading for a later call.
                    RequestInterstitial_Arcade ();
                }
            }
            else
            {
                print("Show Interstitial() called : Arcade");
                LM.hideBlackScreen();
            }
        }
        else
        {
            if(EnableLogs && T)
            {
                T.text += "Remove ads purchased\n";
            }

            print("Remove ads purchased. Ads will not be shown");

            LM.hideBlackScreen();
        }
    }
}
