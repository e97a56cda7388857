// Stand-in for the Android host (Mono.Android + support library v4): NotificationCompat.Builder, which
// builds an Android.App.Notification (title, text, icon, progress) for the NotificationManager.
using System;
using Android.App;
using Android.Content;
using Android.Runtime;

namespace Android.Support.V4.App;

public class NotificationCompat : Java.Lang.Object
{
	protected NotificationCompat () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
	}

	[Register ("android/support/v4/app/NotificationCompat$Builder", DoNotGenerateAcw = true)]
	public class Builder : Java.Lang.Object
	{
		readonly Notification notification = new Notification ();

		public Builder (Context context) : this (context, null)
		{
		}

		public Builder (Context context, string? channelId) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			Context = context;
			notification.ChannelId = channelId;
		}

		public Context Context { get; }

		public Builder SetContentTitle (string? title)
		{
			notification.Title = title;
			return this;
		}

		public Builder SetContentText (string? text)
		{
			notification.Text = text;
			return this;
		}

		public Builder SetSmallIcon (int icon)
		{
			notification.SmallIcon = icon;
			return this;
		}

		/// <summary>
		/// The defaults are dropped here; the support library sets them on the built Notification.
		/// </summary>
		public Builder SetDefaults (int defaults) => this;

		public Builder SetProgress (int max, int progress, bool indeterminate)
		{
			notification.ProgressMax = max;
			notification.Progress = progress;
			notification.ProgressIndeterminate = indeterminate;
			return this;
		}

		public Notification Build () => new Notification {
			ChannelId = notification.ChannelId,
			Title = notification.Title,
			Text = notification.Text,
			SmallIcon = notification.SmallIcon,
			ProgressMax = notification.ProgressMax,
			Progress = notification.Progress,
			ProgressIndeterminate = notification.ProgressIndeterminate,
			Ongoing = notification.Ongoing,
		};
	}
}
