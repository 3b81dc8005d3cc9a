/*
 * Checks the daily reward, the timed offer and the reminder notification against stored dates. The
 * last collection is preset as separate day, month and year values. The streak goes on from
 * yesterday, restarts at zero after a longer gap, and keeps its count with the timer shown when
 * today's reward is already taken. The panel shows days in blocks of five, the first block pays 50
 * to 150 coins in steps of 25, and the video doubles a day's coins. The offer counts down from 24
 * hours and hides once its end has passed, and a reminder is scheduled a little over a day ahead.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class DailyTests
{
	/// <summary>
	/// Writes the three date parts unpadded, under the keys the game reads for the last collection.
	/// </summary>
	static string[] LastReward(DateTime d) => new[] { "RewardDay=" + d.Day, "RewardMonth=" + d.Month, "RewardYear=" + d.Year };
	/// <summary>
	/// Each of the five slots as "DayTextN DayStateN", for example "Day 1 UNLOCKED".
	/// </summary>
	static string[] Days => Enumerable.Range(1, 5).Select(i => Text("DayText" + i) + " " + Text("DayState" + i)).ToArray();

	[Fact]
	public void FirstRewardIsCollectedThenTheButtonWaits()
	{
		Start("1");
		Do("wait 0.1");
		Assert.True(Find("DailyReward").GetComponent<CanvasGroup>().interactable);
		Assert.False(Shown("Timer"));
		Do("click DailyReward");
		Assert.Equal(new[] { "Day 1 UNLOCKED", "Day 2 Locked", "Day 3 Locked", "Day 4 Locked", "Day 5 Locked" }, Days);
		Assert.Equal(new[] { "50\n Coins", "75\n Coins", "100\n Coins", "125\n Coins", "150\n Coins" }, Enumerable.Range(1, 5).Select(i => Text("DayReward" + i)));
		Do("click CollectReward");
		Assert.Equal(50, Pref("Current_Money"));
		Assert.Equal(1, Pref("CollectedRewards"));
		Assert.Equal(DateTime.Now.Day, Pref("RewardDay"));
		Assert.False(Shown("DailyRewardPopup"));
		Assert.True(Logged("Analytics: event DailyRewards / Collected / Day_01"));
		Assert.False(Find("DailyReward").GetComponent<CanvasGroup>().interactable);
		Assert.Matches(@"^\d\d <color=black>:</color> \d\d <color=black>:</color> \d\d$", Text("TimeLeft"));
	}

	[Fact]
	public void TheStreakGoesOnFromYesterdayAndShowsItsBlockOfFive()
	{
		// With seven rewards collected and the last one yesterday, the eighth is unlocked and the
		// panel shows the block that holds it, days 6 to 10.
		Start("1", LastReward(DateTime.Now.AddDays(-1)).Append("CollectedRewards=7").ToArray());
		Do("wait 0.1", "click DailyReward");
		Assert.Equal(new[] { "Day 6 COLLECTED", "Day 7 COLLECTED", "Day 8 UNLOCKED", "Day 9 Locked", "Day 10 Locked" }, Days);
		Do("click CollectReward");
		Assert.Equal(150, Pref("Current_Money"));
		Assert.Equal(8, Pref("CollectedRewards"));
	}

	[Fact]
	public void AnOldStreakStartsAgain()
	{
		// Five days since the last collection resets CollectedRewards to 0, while a collection
		// today keeps 3 and shows the timer.
		Start("1", LastReward(DateTime.Now.AddDays(-5)).Append("CollectedRewards=3").ToArray());
		Do("wait 0.1");
		Assert.Equal(0, Pref("CollectedRewards"));
		Start("1", LastReward(DateTime.Now).Append("CollectedRewards=3").ToArray());
		Do("wait 0.1");
		Assert.Equal(3, Pref("CollectedRewards"));
		Assert.True(Shown("Timer"));
	}

	[Fact]
	public void TheDoubledRewardGivesTwice()
	{
		Start("1", LastReward(DateTime.Now.AddDays(-1)).Append("CollectedRewards=1").ToArray());
		// One reward so far makes this day 2, worth 75 coins, and the doubled video gives 150.
		Do("wait 2.5", "click DailyReward", "click Video_DoubleReward", "wait 0.3");
		Assert.Equal(150, Pref("Current_Money"));
		Assert.True(Logged("Analytics: event DailyRewards / Doubled / Day_02"));
	}

	[Fact]
	public void NumbersGetTwoDigits()
	{
		Assert.Equal("07", SimplifyNumber.Simplify(7));
		Assert.Equal("23", SimplifyNumber.Simplify(23));
	}

	[Fact]
	public void TheOfferCountsDownAndHidesOnceEnded()
	{
		Start("1");
		Do("wait 0.1");
		var end = DateTime.Now.AddHours(24);
		// The offer end is stored as the day and hour 24 hours ahead. The countdown then reads 23
		// or 24 hours, depending on how much time has passed since Start.
		Assert.Equal((end.Day, end.Hour), (Pref("Offer1_Day"), Pref("Offer1_Hour")));
		Assert.Matches(@"^00 : 2[34] : \d\d : \d\d$", Text("OfferTimeLeft"));
		var past = DateTime.Now.AddHours(-2);
		// An end two hours in the past hides Canvas_C.
		Start("1", new[] { "Offer1_Day=" + past.Day, "Offer1_Month=" + past.Month, "Offer1_Year=" + past.Year, "Offer1_Hour=" + past.Hour, "Offer1_Minute=" + past.Minute });
		Do("wait 0.1");
		Assert.False(Shown("Canvas_C"));
	}

	[Fact]
	public void ReminderIsScheduledAndALaunchFromItLoggedOnce()
	{
		Start("1");
		Do("wait 0.1");
		var pending = Assets.SimpleAndroidNotifications.NotificationManager.Pending.Single();
		// 87000 s is 24 h and 10 min (86400 + 600).
		Assert.Equal(87000, pending.Delay.TotalSeconds);
		Assert.Equal("Hello Racer!", pending.Title);
		Assert.False(Logged("App_Launch_Using_LN"));
		// With GAME_NOTIFICATION set the launch is logged, and erasing progress and reloading the
		// menu must not log it a second time.
		Start("1", null, "GAME_NOTIFICATION=Notification is set");
		Do("wait 0.1", "click Erase", "wait 0.1");
		Assert.Single(Engine.output, l => l.Contains("event Local_Notification / App_Launch_Using_LN / Cheers"));
		Assert.True(Logged("Analytics: screen menu"));
	}
}
