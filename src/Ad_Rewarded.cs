/*
 * Drives the single shared rewarded video from Google Mobile Ads and pays out the reward the
 * caller chose. Loading starts two seconds after Start and is requested again one second after
 * each close. isRewardedVideoRequested_Overall blocks duplicate requests and is cleared on failure
 * or close. Show_AdMobRewardedVideo_Overall records RewardType, and the rewarded callback maps
 * that string to a GiveReward method that runs 0.2 seconds later. Off Android no ad plays and the
 * reward path runs at once. Delayed calls go through Invoke with method names passed as strings,
 * so renaming those methods silently stops them.
 */
using System;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

public class Ad_Rewarded : MonoBehaviour {

    [Header ("Overall Rewarded Ad")]
    public RewardBasedVideoAd rewardBasedVideo_Overall;
    private string ID_Rewarded_Overall = "ca-app-pub-0000000000000000/0000000000";
    /// <summary>
    /// The shared ad object is reused across loads, so handlers are attached only on the first
    /// request; attaching on every load would fire each callback several times.
    /// </summary>
    private bool rewardBasedEventHandlersSet_Overall;
    public string RewardType;
    /// <summary>
    /// Allows one automatic retry after a failure. Only a successful load clears it, so after two
    /// failures in a row no further retry is scheduled from here.
    /// </summary>
    private bool FailTry_Overall;
    public bool isRewardedVideoRequested_Overall;

    public static Ad_Rewarded instance;

	// Use this for initialization
	public void Start ()
	{
        instance = this;

        Invoke("ReauestRewardedVideoNow_Overall", 2.0f);
	}

    // ############################################## REWARDED AD #####################################################
    public void RequestRewardBasedVideo_Overall () // Call this method to initialize the rewarded video
    {
        // Cleared only by the failure and close callbacks and by the non-Android reward path, so a
        // second call while a load is pending does nothing.
        if(!isRewardedVideoRequested_Overall)
        {
            isRewardedVideoRequested_Overall = true;

            rewardBasedVideo_Overall = RewardBasedVideoAd.Instance;
            AdRequest requestRVideo = new AdRequest.Builder().Build();
            rewardBasedVideo_Overall.LoadAd(requestRVideo, ID_Rewarded_Overall);

            if (!rewardBasedEventHandlersSet_Overall)
            {
                rewardBasedEventHandlersSet_Overall = true;

                rewardBasedVideo_Overall.OnAdLoaded += AdMobRewarded_OnVideoLoaded_Overall;
                rewardBasedVideo_Overall.OnAdFailedToLoad += AdMobRewarded_OnVideoFailedToLoad_Overall;
                rewardBasedVideo_Overall.OnAdOpening += AdMobRewarded_OnVideoOpen_Overall;
                rewardBasedVideo_Overall.OnAdStarted += AdMobRewarded_OnVideoStarted_Overall;
                rewardBasedVideo_Overall.OnAdRewarded += AdMobRewarded_OnVideoComplete_Overall;
                rewardBasedVideo_Overall.OnAdClosed += AdMobRewarded_OnVideoClosed_Overall;
                rewardBasedVideo_Overall.OnAdLeavingApplication += AdMobRewarded_OnLeaveGame_Overall;
            }
        }
    }

    // ############################################## REWARDED AD CALLBACKS #####################################################
    public void AdMobRewarded_OnVideoFailedToLoad_Overall (object sender, AdFailedToLoadEventArgs args)
    {
        isRewardedVideoRequested_Overall = false;
        // With the reference dropped, Show_AdMobRewardedVideo_Overall skips showing until a new
        // request sets it again.
        rewardBasedVideo_Overall = null;

        if(!FailTry_Overall)
        {
            FailTry_Overall = true;
            Invoke("ReauestRewardedVideoNow_Overall", 2.0f);
        }
    }

    public void AdMobRewarded_OnVideoLoaded_Overall (object sender, EventArgs args)
    {
        FailTry_Overall = false;
    }

    public void AdMobRewarded_OnVideoOpen_Overall (object sender, EventArgs args)
    {
        
    }

    public void AdMobRewarded_OnVideoStarted_Overall (object sender, EventArgs args)
    {
        
    }

    public void AdMobRewarded_OnVideoClosed_Overall (object sender, EventArgs args)
    {
        rewardBasedVideo_Overall = null;
        isRewardedVideoRequested_Overall = false;

        Invoke("ReauestRewardedVideoNow_Overall", 1.0f);
    }

    public void AdMobRewarded_OnLeaveGame_Overall (object sender, EventArgs args)
    {
        
    }

    public void AdMobRewarded_OnVideoComplete_Overall(object sender, Reward args)
    {
        // A RewardType that matches no branch gives nothing, but off Android the re-request below
        // still runs.
        if (RewardType == "Extra_Coins")
        {
            // The 0.2-second delay runs the payout on a later frame instead of inside the ad
            // callback.
            Invoke ("GiveReward_ExtraCredits", 0.2f);
        }

        else if (RewardType == "25_Coins")
        {
            Invoke ("GiveReward_25_Coins", 0.2f);
        }

        else if (RewardType == "75_Coins")
        {
            Invoke ("GiveReward_75_Coins", 0.2f);
        }

        else if(RewardType == "Daily_Rewards")
        {
            Invoke ("GiveReward_DailyRewards", 0.2f);
        }
        if (Application.platform == RuntimePlatform.Android)
            return;     // the close event that follows on the device asks for the next video
        rewardBasedVideo_Overall = null;
        isRewardedVideoRequested_Overall = false;

        Invoke("ReauestRewardedVideoNow_Overall", 1.0f);
    }

    private void GiveReward_ExtraCredits()
    {
        // Looks up the first active Video_Ad_Store in the loaded scenes on each payout.
        FindObjectOfType<Video_Ad_Store>().GiveRewardFromVideo();
    }

    private void GiveReward_25_Coins()
    {
        // Adds to the stored balance and saves at once; for example, a stored 40 becomes 65.
        PlayerPrefs.SetInt("Current_Money" , PlayerPrefs.GetInt("Current_Money" , 0) + 25);
        PlayerPrefs.Save ();
    }

    private void GiveReward_75_Coins()
    {
        PlayerPrefs.SetInt("Current_Money" , PlayerPrefs.GetInt("Current_Money" , 0) + 75);
        PlayerPrefs.Save ();
    }
        
    private void GiveReward_DailyRewards()
    {
        FindObjectOfType<DailyRewardManager>().CollectDailyReward(true);
    }

    private void ReauestRewardedVideoNow_Overall()
    {
        RequestRewardBasedVideo_Overall();
    }
    // ##############################################################################

    public void Show_AdMobRewardedVideo_Overall(string Reward_Type)
    {
        RewardType = Reward_Type;

        if(Application.platform == RuntimePlatform.Android)
        {
            if (rewardBasedVideo_Overall != null)
            {
                // When the video is missing or still loading, the call returns with no ad and no
                // reward.
                if (rewardBasedVideo_Overall.IsLoaded())
                {
                    rewardBasedVideo_Overall.Show();
                }
            }
            
        }
        else
        {
            // Calls the reward handler directly with a new, empty Reward, so every non-Android
            // platform grants RewardType without showing an ad.
            AdMobRewarded_OnVideoComplete_Overall(string.Empty, new Reward());
        }
    }
}
