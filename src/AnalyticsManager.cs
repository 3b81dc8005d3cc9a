using UnityEngine;

public class AnalyticsManager : MonoBehaviour {

    #region Google Analytics

    void Start()
    {

    }

    public static void LogScreen_GA(string ScreenName)
    {
    }

    public static void LogEvent_GA(string EventCategory, string EventName,string EventValue)
    {
    }
    #endregion
}
