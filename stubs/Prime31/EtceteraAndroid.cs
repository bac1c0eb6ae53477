// Stand-in for the Prime31 Etcetera plugin's local notifications: scheduled ones are kept in a list a host can read and logged with their times.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid
{
	public class Notification
	{
		public DateTime fireTime;
		public string subtitle;
		public int requestCode;
	}

	public static readonly List<Notification> scheduledNotifications = new List<Notification>();

	// As on the device, a new notification with a pending request code replaces the old one.
	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
	{
		cancelNotification(requestCode);
		DateTime fireTime = DateTime.Now.AddSeconds(secondsFromNow);
		scheduledNotifications.Add(new Notification
		{
			fireTime = fireTime,
			subtitle = subtitle,
			requestCode = requestCode
		});
		Debug.Log("EtceteraAndroid notification " + requestCode + " scheduled at " + fireTime.ToString("yyyy-MM-dd HH:mm:ss") + ": " + subtitle);
		return requestCode;
	}

	public static void cancelNotification(int requestCode)
	{
		scheduledNotifications.RemoveAll(n => n.requestCode == requestCode);
	}

	// The game was not opened from a notification, so there is nothing to report.
	public static void checkForNotifications()
	{
		Debug.Log("EtceteraAndroid.checkForNotifications: " + scheduledNotifications.Count + " scheduled");
	}
}
