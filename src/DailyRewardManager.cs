/*
 * Keeps a five-day daily coin streak in PlayerPrefs. Start rebuilds the last collection date and
 * resets the streak after a long gap. CompareDates then either enables the claim button or runs a
 * per-second countdown until the next day. ShowPopup fills the five buttons, and
 * CollectDailyReward pays out the amount chosen there.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class DailyRewardManager : MonoBehaviour
{
	private int RewardDay;
	private int RewardMonth;
	private int RewardYear;
	private int CollectedRewards;

	public GameObject DailyRewardPoup;

	public List<DailyRewardButton> RewardButtons;
	public int RewardToGive;

	int RewardCollectDay;

	[Header("Timer Section")]
	private DateTime DT_Current;
	public Text T1;

	int DiffHours;
	int DiffMinutes;
	int DiffSeconds;

	public GameObject Timer;
	public CanvasGroup CG;

    private DateTime DT_LastReward;
    private DateTime DT_Dummy;

    void Start()
	{        
		RewardDay = PlayerPrefs.GetInt("RewardDay", 1);
		RewardMonth = PlayerPrefs.GetInt("RewardMonth", 1);
		RewardYear = PlayerPrefs.GetInt("RewardYear", 2018);

		// The date is rebuilt from DateTime's default, 0001-01-01. For day 15, month 3 and year
		// 2024, adding 14 days gives Jan 15, adding 2 months gives Mar 15, and adding 2023 years
		// gives 2024-03-15 at midnight.
		DT_LastReward = DT_LastReward.AddDays(RewardDay - 1);
		DT_LastReward = DT_LastReward.AddMonths(RewardMonth - 1);
		DT_LastReward = DT_LastReward.AddYears(RewardYear - 1);
		                
		// The streak count is reset once more than two days have passed since midnight of the last
		// collection day.
		if ((DateTime.Now - DT_LastReward).TotalDays > 2)
		{
			PlayerPrefs.SetInt("CollectedRewards", 0);
			PlayerPrefs.Save();
		}
        
		CompareDates();
	}

	void CompareDates()
	{
		if (IsDailyBonus())
		{
			Timer.SetActive(false);
			CG.interactable = true;
			CG.alpha = 1;
		}
		else
		{
			Timer.SetActive(true);
			CG.interactable = false;
			CG.alpha = 0.7f;

			CheckRemainingTime();
		}
	}

	bool IsDailyBonus()
	{
        // The stored date is midnight of the collection day. A reward taken on Mar 15 makes the
        // next one available after Mar 16 00:00, which is the next calendar day.
        if( (DateTime.Now - DT_LastReward).TotalDays > 1 )
            return true;

        return false;
	}

	void CheckRemainingTime()
	{
        DT_Current = DateTime.Now;

        // Counts down to midnight: at 22:15:40 it shows 1, 44 and 20.
        DiffHours = 23 - DT_Current.Hour;
        DiffMinutes = 59 - DT_Current.Minute;
        DiffSeconds = 60 - DT_Current.Second;

		T1.text = SimplifyNumber.Simplify(DiffHours) + " <color=black>:</color> " +
			SimplifyNumber.Simplify(DiffMinutes) + " <color=black>:</color> " +
			SimplifyNumber.Simplify(DiffSeconds);

		if (!IsDailyBonus())
		{
			Timer.SetActive(true);
			// Reschedules itself each second until the bonus opens, then hands back to
			// CompareDates to unlock the button.
			Invoke("CheckRemainingTime", 1);
		}
		else
		{
			CompareDates();
		}
	}

	public void ShowPopup()
	{
		CalculateBonus();
		UpdateDailyRewardPopup();

		DailyRewardPoup.SetActive(true);
	}

	void CalculateBonus()
	{
		CollectedRewards = PlayerPrefs.GetInt("CollectedRewards", 0);

		int DailyStreaks = 0;

		// Rounds the count down to a block of five. With 7 collected this gives 6, so the buttons
		// show days 6 to 10.
		DailyStreaks = ((CollectedRewards / 5) * 5) + 1;


		for (int i = 0; i < 5; i++)
		{
			RewardButtons[i].DayValue = DailyStreaks + i;
			RewardButtons[i].T_Day.text = "Day " + RewardButtons[i].DayValue.ToString();

			// Days 1–4 pay 50, 75, 100 and 125. Every later day pays 150, and both is5thDay
			// branches set the same value.
			if (RewardButtons[i].DayValue <= 4)
            {
				if (RewardButtons[i].DayValue == 1)
                    RewardButtons[i].RewardValue = 50;

				else if (RewardButtons[i].DayValue == 2)
					RewardButtons[i].RewardValue = 75;

				else if (RewardButtons[i].DayValue == 3)
					RewardButtons[i].RewardValue = 100;

				else if (RewardButtons[i].DayValue == 4)
                    RewardButtons[i].RewardValue = 125;
			}

		else
			{
				if (RewardButtons[i].is5thDay)
                    RewardButtons[i].RewardValue = 150;
	            else
                    RewardButtons[i].RewardValue = 150;
	        }



		}
	}

	void UpdateDailyRewardPopup()
	{
        
		for (int i = 0; i < RewardButtons.Count; i++)
		{
			// With 7 collected, days 6 and 7 show as collected, day 8 is current and sets the
			// payout, and days 9 and 10 are locked.
			if (RewardButtons[i].DayValue <= CollectedRewards)
				RewardButtons[i].CollectedReward();
			else if (RewardButtons[i].DayValue == CollectedRewards + 1)
			{
				RewardButtons[i].CurrentReward();
				RewardToGive = RewardButtons[i].RewardValue;
				RewardCollectDay = RewardButtons[i].DayValue;
                
			}
			else if (RewardButtons[i].DayValue > CollectedRewards + 1)
				RewardButtons[i].NextReward();
		}
	}

	public void CollectDailyReward(bool FromDoubled)
	{
		CollectedRewards++;
		PlayerPrefs.SetInt("CollectedRewards", CollectedRewards);
        
		PlayerPrefs.SetInt("RewardDay", DateTime.Now.Day);
		PlayerPrefs.SetInt("RewardMonth", DateTime.Now.Month);
		PlayerPrefs.SetInt("RewardYear", DateTime.Now.Year);

        RewardDay = PlayerPrefs.GetInt("RewardDay", 1);
        RewardMonth = PlayerPrefs.GetInt("RewardMonth", 1);
        RewardYear = PlayerPrefs.GetInt("RewardYear", 2018);

        // The date is reset to the default before rebuilding it, so the additions start from
        // 0001-01-01 and not from the previous date.
        DT_LastReward = DT_Dummy;
        DT_LastReward = DT_LastReward.AddDays(RewardDay - 1);
        DT_LastReward = DT_LastReward.AddMonths(RewardMonth - 1);
        DT_LastReward = DT_LastReward.AddYears(RewardYear - 1);


		DailyRewardPoup.SetActive(false);

		// RewardToGive comes from the last UpdateDailyRewardPopup, so ShowPopup must run before
		// this.
		if (FromDoubled)
		{
			PlayerPrefs.SetInt("Current_Money", PlayerPrefs.GetInt("Current_Money", 0) + (RewardToGive * 2));
			PlayerPrefs.Save();

			AnalyticsManager.LogEvent_GA("DailyRewards", "Doubled", "Day_" + SimplifyNumber.Simplify(CollectedRewards));
		}
		else
		{
			PlayerPrefs.SetInt("Current_Money", PlayerPrefs.GetInt("Current_Money", 0) + RewardToGive);
			PlayerPrefs.Save();

			AnalyticsManager.LogEvent_GA("DailyRewards", "Collected", "Day_" + SimplifyNumber.Simplify(CollectedRewards));
		}
        
		CompareDates();
	}

	public void OnClick_DoubleRewards()
	{
		// Does nothing unless the rewarded video exists and is loaded. Otherwise it hides the
		// popup and starts the ad with the "Daily_Rewards" placement.
		if (Ad_Rewarded.instance.rewardBasedVideo_Overall != null && Ad_Rewarded.instance.rewardBasedVideo_Overall.IsLoaded())
		{
			DailyRewardPoup.SetActive(false);
			Ad_Rewarded.instance.Show_AdMobRewardedVideo_Overall("Daily_Rewards");
		}
	}
}
