// Stands in for the Area730 Android notifications plugin here: the device's notifications are a printed pending list.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Area730.Notifications {

/// <summary>
/// Scheduled notifications only go into a printed pending list, and the builder ignores ticker,
/// defaults, alert-once, repeating and auto-cancel, which the real plugin passes on to Android.
/// </summary>
public class Notification {
	internal int id;
	internal string title, body;
	internal long delay, interval;	// milliseconds
}

public class NotificationBuilder {
	Notification n;
	public NotificationBuilder(int id, string title, string body) { n = new Notification { id = id, title = title, body = body }; }
	public NotificationBuilder setTicker(string ticker) { return this; }
	public NotificationBuilder setDefaults(int defaults) { return this; }
	public NotificationBuilder setAlertOnlyOnce(bool flag) { return this; }
	public NotificationBuilder setDelay(long delayMilliseconds) { n.delay = delayMilliseconds; return this; }
	public NotificationBuilder setRepeating(bool isRepeating) { return this; }
	public NotificationBuilder setAutoCancel(bool autoCancel) { return this; }
	public NotificationBuilder setInterval(long intervalMilliseconds) { n.interval = intervalMilliseconds; return this; }
	public Notification build() { return n; }
}

public static class AndroidNotifications {
	static List<Notification> pending = new List<Notification>();
	public static void scheduleNotification(Notification notification)
	{
		pending.RemoveAll(p => p.id == notification.id);
		pending.Add(notification);
		Host.Print("notify: scheduled " + notification.id + " \"" + notification.title + "\" \"" + notification.body + "\" in "
			+ TimeSpan.FromMilliseconds(notification.delay).ToString(@"d\.hh\:mm\:ss")
			+ (notification.interval == 0 ? "" : " every " + TimeSpan.FromMilliseconds(notification.interval).ToString(@"d\.hh\:mm\:ss")));
	}
	public static void cancelNotification(int id)
	{
		if (pending.RemoveAll(p => p.id == id) > 0) Host.Print("notify: cancelled " + id);
	}
	public static void clearAll()
	{
		pending.Clear();
		Host.Print("notify: cleared all");
	}
}

}
