// Stand-in for the Android host (Mono.Android): android.app.Service, a background component without a
// screen. ActivityThread.StartService creates it (OnCreate) and gives it each start command on the
// UI thread; StopSelf ends it (OnDestroy). A foreground notification is kept, not shown.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App;

[Register ("android/app/Service", DoNotGenerateAcw = true)]
public abstract class Service : ContextWrapper
{
	int lastStartId;

	protected Service ()
	{
	}

	protected Service (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public Application? Application { get; private set; }

	/// <summary>Stand-in: the notification given to StartForeground (null when not in the foreground).</summary>
	public Notification? ForegroundNotification { get; private set; }

	public int ForegroundNotificationId { get; private set; }

	internal void Attach (Application? application)
	{
		Application = application;
	}

	public virtual void OnCreate ()
	{
	}

	[return: GeneratedEnum]
	public virtual StartCommandResult OnStartCommand (Intent? intent, [GeneratedEnum] StartCommandFlags flags, int startId)
	{
		return StartCommandResult.Sticky;
	}

	public abstract IBinder? OnBind (Intent? intent);

	public virtual void OnDestroy ()
	{
	}

	internal void PerformStartCommand (Intent intent)
	{
		OnStartCommand (intent, 0, ++lastStartId);
	}

	public void StartForeground (int id, Notification? notification)
	{
		ForegroundNotificationId = id;
		ForegroundNotification = notification;
		if (notification != null)
			NotificationManager.Posted (id, notification);
	}

	public void StopSelf ()
	{
		ActivityThread.StopService (this);
	}

	public void StopSelf (int startId)
	{
		if (startId == lastStartId)
			ActivityThread.StopService (this);
	}
}

public enum StartCommandResult
{
	StickyCompatibility = 0,
	Sticky = 1,
	NotSticky = 2,
	RedeliverIntent = 3,
}

[Flags]
public enum StartCommandFlags
{
	Redelivery = 1,
	Retry = 2,
}
