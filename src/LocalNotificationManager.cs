/*
 * On launch, logs an analytics event at most once per process if the app was opened from a
 * notification callback. It then cancels every pending notification and schedules a single,
 * non-repeating reminder. Because Start cancels first, each new instance replaces the reminder
 * instead of adding another.
 */
using UnityEngine;
using Assets.SimpleAndroidNotifications;

/// <summary>
/// Schedules a local notifications 24 hours later
/// </summary>
public class LocalNotificationManager : MonoBehaviour
{
    /// <summary>
    /// Static so the event stays logged once even when the component is created again on later
    /// scene loads.
    /// </summary>
    private static bool isEventSent = false;

    void Awake()
    {
        if (NotificationManager.GetNotificationCallback() != null && !isEventSent)
        {
            isEventSent = true;
            AnalyticsManager.LogEvent_GA("Local_Notification", "App_Launch_Using_LN", "Cheers");
        }
    }

    void Start()
    {
        NotificationManager.CancelAll();

        // The 87000-second delay works out to 24 hours 10 minutes.
        NotificationParams notificationParams = new NotificationParams
        {
            Id = NotificationIdHandler.GetNotificationId(),
            Delay = System.TimeSpan.FromSeconds(87000),
            Title = "Hello Racer!",
            Message = "Your kart is waiting for you.",
            Ticker = "Rush Kart Racing",
            Sound = true,
            Vibrate = true,
            Vibration = new int[] {500, 500, 500, 500, 500, 500},
            Light = true,
            LightOnMs = 1000,
            LightOffMs = 1000,
            LightColor = Color.white,
            SmallIcon = NotificationIcon.Message,
            SmallIconColor = new Color(0, 0.5f, 0),
            LargeIcon = "app_icon",
            ExecuteMode = NotificationExecuteMode.Inexact,
            Repeat = false,
            RepeatInterval = System.TimeSpan.FromSeconds(90000),
            CallbackData = "Notification is set"
        };
        NotificationManager.SendCustom(notificationParams);
    }
}
