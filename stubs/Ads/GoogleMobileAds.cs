// Stand-in for the ad service's SDK (GoogleMobileAds, GoogleMobileAds.Api, GoogleMobileAds.Common): a test-ad
// service that always fills. A load answers on the next frame with OnAdLoaded, or with OnAdFailedToLoad
// when the setting GAME_ADS_FAIL is 1. Show raises the opening, start, reward and close events in order,
// and the ad is then used up until the next load.
using System;
using UnityEngine;

namespace GoogleMobileAds { static class Sdk { } }
namespace GoogleMobileAds.Common { static class Sdk { } }

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs { }
	public class Reward : EventArgs { }

	static class TestAds
	{
		internal static bool Fails => Environment.GetEnvironmentVariable("GAME_ADS_FAIL") == "1";
		internal static void Later(Action a) => Engine.later.Add(a);
	}

	public class InterstitialAd
	{
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public InterstitialAd(string adUnitId) { }
		public bool IsLoaded() => loaded;
		public void Destroy() => loaded = false;
		public void LoadAd(AdRequest request) => TestAds.Later(() =>
		{
			if (TestAds.Fails)
			{
				OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
				return;
			}
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		});
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Debug.Log("Ad: interstitial shown");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class RewardBasedVideoAd
	{
		bool loaded;
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;
		public bool IsLoaded() => loaded;
		public void LoadAd(AdRequest request, string adUnitId) => TestAds.Later(() =>
		{
			if (TestAds.Fails)
			{
				loaded = false;
				OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
				return;
			}
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		});
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Debug.Log("Ad: rewarded video shown");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			OnAdRewarded?.Invoke(this, new Reward());
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
