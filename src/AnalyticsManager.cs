/*
 * Static wrappers let any script report screen views and events to the analytics singleton without
 * holding a reference; events always send 0 as their numeric value.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour {

    #region Google Analytics

    void Start()
    {

    }

    public static void LogScreen_GA(string ScreenName)
    {
        GoogleAnalyticsV4.instance.LogScreen(ScreenName);
    }

    public static void LogEvent_GA(string EventCategory, string EventName,string EventValue)
    {
        GoogleAnalyticsV4.instance.LogEvent(EventCategory, EventName, EventValue, 0);
    }
    #endregion
}
