/*
 * Drives scenes through Play's Start and Do commands and checks the ad scripts' state. The
 * rewarded video should turn ready between one and two and a half seconds after a scene starts,
 * and the coin buttons stay dimmed to alpha 0.6 and unclickable until then. A failed load gets one
 * retry and then stops, and watched videos credit their coins a moment after the click on both
 * Android and the Linux player. The interstitial that follows starting a level is shown only on
 * Android, and not at all once no-ads has been bought.
 */
using UnityEngine;
using Xunit;
using static Play;

public class AdTests
{
	/// <summary>
	/// rewardBasedVideo_Overall is tested for null first, so asking before any request exists gives
	/// false instead of throwing.
	/// </summary>
	static bool VideoReady => Ad_Rewarded.instance.rewardBasedVideo_Overall != null && Ad_Rewarded.instance.rewardBasedVideo_Overall.IsLoaded();
	static CanvasGroup Group(string name) => Find(name).GetComponent<CanvasGroup>();

	[Fact]
	public void RewardedVideoLoadsAfterTwoSecondsAndButtonsWait()
	{
		Start("2");
		GameManager.gamemanager.FinishMenu.SetActive(true);
		Do("wait 1");
		Assert.False(VideoReady);
		Assert.False(Group("Video_25_Coins").interactable);
		Assert.Equal(0.6f, Group("Video_25_Coins").alpha);
		Do("wait 1.5");
		Assert.True(VideoReady);
		Assert.True(Group("Video_25_Coins").interactable);
		Start("32");
		Do("wait 1");
		Assert.False(Group("VideoForCoins").interactable);
		Do("wait 1.5");
		Assert.Equal(1, Group("VideoForCoins").alpha);
	}

	/// <summary>
	/// Passing null deletes the variable, so switching it mid-test affects only the load attempts
	/// that come after.
	/// </summary>
	static void AdsFail(bool fail) => System.Environment.SetEnvironmentVariable("GAME_ADS_FAIL", fail ? "1" : null);

	[Fact]
	public void AFailedLoadIsRetriedOnce()
	{
		Start("32", null, "GAME_ADS_FAIL=1");
		// With loads failing from the start, no request is outstanding after 2.1 s; once loads
		// work, the video is ready within two more seconds.
		Do("wait 2.1");
		Assert.False(Ad_Rewarded.instance.isRewardedVideoRequested_Overall);
		AdsFail(false);
		Do("wait 2");
		Assert.True(VideoReady);
		AdsFail(true);
		Do("click VideoForCoins", "wait 1.1");
		Assert.False(Ad_Rewarded.instance.isRewardedVideoRequested_Overall);
		AdsFail(false);
		Do("wait 2");
		Assert.True(VideoReady);
		AdsFail(true);
		Do("click VideoForCoins", "wait 3.1");
		Assert.False(Ad_Rewarded.instance.isRewardedVideoRequested_Overall);
		AdsFail(false);
		// The wait after this click was 3.1 s rather than 1.1 s, so its retry has also failed by
		// now, and five seconds of working loads bring no new request.
		Do("wait 5");
		Assert.False(Ad_Rewarded.instance.isRewardedVideoRequested_Overall);
	}

	[Fact]
	public void VideoForCoinsInTheStoreOnAndOffTheDevice()
	{
		foreach (var platform in new[] { "GAME_PLATFORM=Android", "GAME_PLATFORM=LinuxPlayer" })
		{
			Start("32", new[] { "Current_Money=10" }, platform);
			// At 0.1 s after the click the 25 coins have not arrived yet; by 0.3 s the stored
			// money and the Store's own Money both read 35.
			Do("wait 2.5", "click VideoForCoins", "wait 0.1");
			Assert.Equal(10, Pref("Current_Money"));
			Do("wait 0.2");
			Assert.Equal(35, Pref("Current_Money"));
			Assert.Equal(35, Camera.main.GetComponent<Store>().Money);
			Assert.True(Shown("RewardPanel"));
			Do("click RewardOK");
			Assert.False(Shown("RewardPanel"));
			Assert.False(VideoReady);
			Do("wait 1.1");
			Assert.True(VideoReady);
			// Only the Android run logs the ad being shown, but the Linux player still credits the
			// coins.
			Assert.Equal(platform.EndsWith("Android"), Logged("Ad: rewarded video shown"));
		}
	}

	[Fact]
	public void FinishMenuVideosAddTheirCoins()
	{
		Start("2", null, "GAME_PLATFORM=Android");
		// send calls the named method on FinishMenu. The 1.2 s wait lets a fresh video load before
		// the 75-coin one, so the total is 25 + 75 = 100.
		Do("wait 2.5", "send FinishMenu OnClick_25_Coins", "wait 0.3");
		Assert.Equal(25, Pref("Current_Money"));
		Do("wait 1.2", "send FinishMenu OnClick_75_Coins", "wait 0.3");
		Assert.Equal(100, Pref("Current_Money"));
	}

	[Fact]
	public void StartingALevelShowsTheInterstitial()
	{
		Start("1", null, "GAME_PLATFORM=Android");
		RaceByTheStore();
		Assert.True(Until(() => Logged("Ad: interstitial shown"), 8));
		Assert.False(Shown("Black_Screen"));
		Assert.Contains("Showing interstitial : Arcade", Text("AdLog"));
		// Loads fail at the start here; once they work, ShowInterstitial_Ad is called twice 0.1 s
		// apart, and the shown log is checked after the second call.
		Start("1", null, "GAME_PLATFORM=Android", "GAME_ADS_FAIL=1");
		Do("wait 0.1");
		AdsFail(false);
		Ad.instance.ShowInterstitial_Ad();
		Do("wait 0.1");
		Ad.instance.ShowInterstitial_Ad();
		Assert.True(Logged("Ad: interstitial shown"));
		// Without GAME_PLATFORM the show request is logged, but no ad is shown.
		Start("1");
		RaceByTheStore();
		Assert.True(Until(() => Logged("Show Interstitial() called : Arcade"), 8));
		Assert.False(Logged("Ad: interstitial shown"));
	}

	[Fact]
	public void NoAdsBoughtShowsNoInterstitial()
	{
		Start("1", new[] { "Purchase_No_Ads=1" }, "GAME_PLATFORM=Android");
		RaceByTheStore();
		Assert.True(Until(() => Scene == "Level_1_1", 8));
		Do("wait 0.1");
		Assert.False(Logged("Ad: interstitial shown"));
		Assert.Contains("Remove Ads purchased. Interstitial for Arcade will not be requested", Text("AdLog"));
		// Black_Screen is switched on by hand to check that the call still hides it when no
		// interstitial may be shown.
		Ad.instance.LM.Black_Screen.SetActive(true);
		Ad.instance.ShowInterstitial_Ad();
		Assert.False(Shown("Black_Screen"));
	}
}
