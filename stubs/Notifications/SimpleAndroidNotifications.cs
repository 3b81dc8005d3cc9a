// Stand-in for the notification device's plug-in (Assets.SimpleAndroidNotifications): it keeps the pending
// notifications and prints what is scheduled or cancelled. The setting GAME_NOTIFICATION, when set, is the
// data of the notification that opened the app.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon { Message }
	public enum NotificationExecuteMode { Inexact }

	public class NotificationParams
	{
		public int Id;
		public TimeSpan Delay;
		public string Title, Message, Ticker, LargeIcon, CallbackData;
		public bool Sound, Vibrate, Light, Repeat;
		public int[] Vibration;
		public int LightOnMs, LightOffMs;
		public Color LightColor, SmallIconColor;
		public NotificationIcon SmallIcon;
		public NotificationExecuteMode ExecuteMode;
		public TimeSpan RepeatInterval;
	}

	public class NotificationCallback
	{
		public string Data;
	}

	public static class NotificationIdHandler
	{
		static int last;
		public static int GetNotificationId() => ++last;
	}

	public static class NotificationManager
	{
		public static readonly List<NotificationParams> Pending = new List<NotificationParams>();

		public static int SendCustom(NotificationParams p)
		{
			Pending.Add(p);
			Debug.Log("Notification " + p.Id + " scheduled in " + p.Delay.TotalSeconds + " s: " + p.Title + " - " + p.Message);
			return p.Id;
		}

		public static void CancelAll()
		{
			Debug.Log("Notifications cancelled: " + Pending.Count);
			Pending.Clear();
		}

		public static NotificationCallback GetNotificationCallback()
		{
			var data = Environment.GetEnvironmentVariable("GAME_NOTIFICATION");
			return string.IsNullOrEmpty(data) ? null : new NotificationCallback { Data = data };
		}
	}
}
