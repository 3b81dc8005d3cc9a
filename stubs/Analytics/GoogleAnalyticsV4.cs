// Stand-in for the analytics plug-in (GoogleAnalyticsV4): it records each screen and event and prints it.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4
{
	public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();
	public readonly List<string> hits = new List<string>();

	public void LogScreen(string title) => Hit("screen " + title);

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) =>
		Hit("event " + eventCategory + " / " + eventAction + " / " + eventLabel);

	void Hit(string hit)
	{
		hits.Add(hit);
		Debug.Log("Analytics: " + hit);
	}
}
