// Stand-in for the Android host (Mono.Android): android.app.Notification, NotificationChannel and
// NotificationManager. Notifications are kept (by id) in NotificationManager.Active for the host to
// show; nothing reaches a status bar.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;

namespace Android.App;

[Register ("android/app/Notification", DoNotGenerateAcw = true)]
public class Notification : Java.Lang.Object
{
	public Notification () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
	}

	public string? ChannelId { get; set; }
	public string? Title { get; set; }
	public string? Text { get; set; }
	public int SmallIcon { get; set; }
	public int ProgressMax { get; set; }
	public int Progress { get; set; }
	public bool ProgressIndeterminate { get; set; }
	public bool Ongoing { get; set; }

	public override string ToString () => Title + ": " + Text + (ProgressMax > 0 ? $" [{Progress}/{ProgressMax}]" : "");
}

[Register ("android/app/NotificationChannel", DoNotGenerateAcw = true)]
public class NotificationChannel : Java.Lang.Object
{
	public NotificationChannel (string id, string? name, [GeneratedEnum] NotificationImportance importance) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		Id = id;
		Name = name;
		Importance = importance;
	}

	public string Id { get; }
	public string? Name { get; set; }
	public NotificationImportance Importance { get; set; }
	public string? Description { get; set; }
	public int LightColor { get; set; }
	public bool LightsEnabled { get; private set; }

	public void EnableLights (bool lights)
	{
		LightsEnabled = lights;
	}
}

public enum NotificationImportance
{
	Unspecified = -1000,
	None = 0,
	Min = 1,
	Low = 2,
	Default = 3,
	High = 4,
	Max = 5,
}

[Register ("android/app/NotificationManager", DoNotGenerateAcw = true)]
public class NotificationManager : Java.Lang.Object
{
	static readonly object gate = new object ();
	static readonly Dictionary<int, Notification> active = new Dictionary<int, Notification> ();
	static readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel> ();
	static NotificationManager? instance;

	NotificationManager () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
	}

	/// <summary>The one manager (Context.GetSystemService (NotificationService)).</summary>
	public static NotificationManager Instance {
		get {
			lock (gate)
				return instance ??= new NotificationManager ();
		}
	}

	/// <summary>Stand-in: the notifications posted and not cancelled, by id.</summary>
	public static IReadOnlyDictionary<int, Notification> Active {
		get {
			lock (gate)
				return new Dictionary<int, Notification> (active);
		}
	}

	internal static void Posted (int id, Notification notification)
	{
		lock (gate)
			active [id] = notification;
	}

	internal static void Removed (int id)
	{
		lock (gate)
			active.Remove (id);
	}

	public void CreateNotificationChannel (NotificationChannel channel)
	{
		lock (gate)
			channels [channel.Id] = channel;
	}

	public void Notify (int id, Notification? notification)
	{
		// The channel is not checked; from Android 8.0, a notification whose channel was never
		// created is not shown.
		if (notification != null)
			Posted (id, notification);
	}

	public void Cancel (int id)
	{
		Removed (id);
	}
}
