/*
 * Foreground Android service that runs SyncClient and mirrors its status in a single notification.
 * Start uses the static isStarting flag to skip repeat launches. OnStartCommand creates the
 * notification channel, goes foreground showing "Connecting...", subscribes to the client's events
 * and starts the client. The status handler maps each client status to a status or progress
 * notification, takes two-minute wake locks during heavy commands, and on disconnect-type statuses
 * clears the static flags and stops the service. Stop halts the client and clears both flags so
 * that a later Start can run.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Warehouse.Business;
using Warehouse.Data;
using Warehouse.Sync;

namespace LanviTia.Sync
{
	[Service]
	internal class SyncAndroidService : Service
	{
		/// <summary>
		/// Every builder in this class passes this channel id. On API 26 and later a notification
		/// is only shown if its channel exists, so EnsureNotificationChannel runs before the first
		/// notification is posted.
		/// </summary>
		const string NOTIFICATION_CHANNEL_ID = "SeldaNex";
		const string NOTIFICATION_CHANNEL_NAME = "SeldaNex";
		const string NOTIFICATION_CHANNEL_DESCRIPTION = "SeldaNex";
		const string NOTIFICATION_TITLE = "SeldaNex";
		/// <summary>
		/// Status and progress notifications share this id, so each one replaces the previous
		/// notification, including the foreground one, instead of stacking.
		/// </summary>
		const int NOTIFICATION_ID_SERVICE = 1;

		/// <summary>
		/// Set to true on the first Connected-type status and back to false on disconnect or error,
		/// so "Connected" is shown only on that transition.
		/// </summary>
		private bool isConnected;
		/// <summary>
		/// These flags are static and so outlive any single service instance. Start sets
		/// isStarting, OnStartCommand sets isStarted, and Stop or a disconnect status clears both.
		/// </summary>
		private static bool isStarting;
		private static bool isStarted;
        /// <summary>
        /// The last posted text and progress are cached so that identical updates are skipped.
        /// </summary>
        private string lastStatusNotificationText;
		private bool progressNotificationDisplayed;
		private double lastProgressNotificationProgress;
		private string lastProgressNotificationText;

        #region Service

        /// <summary>
        /// Returning null means the service cannot be bound and runs only when started.
        /// </summary>
        public override IBinder OnBind(Intent intent)
		{
			return null;
		}

		public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
		{
			EnsureNotificationChannel(this);
			StartForeground(NOTIFICATION_ID_SERVICE, GetStatusNotification(Translator.GetString("Connecting...")));

			// Each handler is removed before it is added, so repeated OnStartCommand calls leave
			// only one subscription per handler on the static events.
			SyncClient.StatusChanged -= OnSyncClientOnStatusChanged;
			SyncClient.StatusChanged += OnSyncClientOnStatusChanged;

			SyncClient.ExceptionOccurred -= SyncClientOnExceptionOccurred;
			SyncClient.ExceptionOccurred += SyncClientOnExceptionOccurred;

			SyncClient.ProlongedCommandWait -= SyncClientOnProlongedCommandWait;
			SyncClient.ProlongedCommandWait += SyncClientOnProlongedCommandWait;

			SyncClient.Start();

			isStarted = true;

			// Sticky asks Android to recreate the service after the system kills it.
			return StartCommandResult.Sticky;
		}

		private void SyncClientOnExceptionOccurred(object sender, ExceptionEventArgs args)
		{
			// Only exceptions containing a DbConnectionLostException trigger a Wi-Fi reconnect;
			// any other exception is ignored here.
			if (args.Exception != null && DataHelper.HasException<DbConnectionLostException>(args.Exception))
			{
				ApplicationDomain.TryReconnectWiFi();
			}
		}

		private void SyncClientOnProlongedCommandWait(object sender1, EventArgs eventArgs)
		{
			// The wake lock lasts 120000 ms, which is two minutes, and is taken without waiting
			// for it.
			DataHelper.FireAndForget(() => ApplicationDomain.AcquireWakeLock(120000));
		}

		private void OnSyncClientOnStatusChanged(object o, EventArgs args)
		{
			switch (SyncClient.Status)
			{
				case SyncClientStatus.Disconnected:
				case SyncClientStatus.ReplicaIdNotSet:
				case SyncClientStatus.NotProvisioned:
				case SyncClientStatus.DbDisconnected:
					isConnected = false;

                    // This runs only while isStarted is true, so repeated disconnect events do not
                    // post "Disconnected" again or call StopSelf twice.
                    if (isStarted)
					{
						isStarting = false;
					    isStarted = false;

					    StatusNotification(Translator.GetString("Disconnected"));
					    StopSelf();
                    }
					break;
				case SyncClientStatus.Connecting:
					StatusNotification(Translator.GetString("Connecting..."));
					break;
				case SyncClientStatus.Upgrading:
					StatusNotification(Translator.GetString("Upgrading..."));
					break;
				case SyncClientStatus.Connected:
				case SyncClientStatus.WaitingForCommand:
				case SyncClientStatus.ExecutingCommand:
					string commandName = (SyncClient.StatusArgument ?? string.Empty).ToString();
					// "Connected" is posted on the first connection and again on every
					// SetLastSyncTickCount command. Because StatusNotification always reposts
					// after a progress notification, this also replaces any progress bar.
					if (!isConnected || commandName == "SetLastSyncTickCount")
					{
						StatusNotification(Translator.GetString("Connected"));
						isConnected = true;
					}
					// Only these named commands take the two-minute wake lock.
					if (SyncClient.Status == SyncClientStatus.ExecutingCommand && (commandName == "GetEntities" || commandName == "GetAllEntities" || commandName == "SaveEntities" || commandName == "WipeAllData" || commandName == "GetAllLocationsManagment" || commandName == "FinalizeRestore"))
					{
						DataHelper.FireAndForget(() => ApplicationDomain.AcquireWakeLock(120000));
					}
					break;
				case SyncClientStatus.UploadProgressChanged:
				case SyncClientStatus.DownloadProgressChanged:
				    object o1 = SyncClient.StatusArgument;
				    // A non-double argument returns without posting anything.
				    if (!(o1 is double))
					{
						return;
					}
				    double progress = Math.Min((double) o1, 100);
				    // For example, 42.456 is rounded to "42.46" using the invariant culture. A
				    // progress of 0 shows the text without a percentage.
				    string progressText = Math.Round(progress, 2).ToString(CultureInfo.InvariantCulture);
				    ProgressNotification(progress, SyncClient.Status == SyncClientStatus.DownloadProgressChanged ? progress > 0 ? string.Format(Translator.GetString("Downloading database {0}%..."), progressText) : Translator.GetString("Downloading database...") : progress > 0 ? string.Format(Translator.GetString("Uploading database {0}%..."), progressText) : Translator.GetString("Uploading database..."));
                    break;
				case SyncClientStatus.WorkProgressChanged:
				    object o2 = SyncClient.StatusArgument;
				    if (!(o2 is double))
				    {
				        return;
				    }
				    ProgressNotification(Math.Min((double) o2, 100), Translator.GetString("Working..."));
                    break;
				case SyncClientStatus.WaitingForReconnect:
				case SyncClientStatus.NoSessionToken:
					// Both reconnect statuses try to reconnect Wi-Fi before showing
					// "Reconnecting...".
					ApplicationDomain.TryReconnectWiFi();
					StatusNotification(Translator.GetString("Reconnecting..."));
					break;
				case SyncClientStatus.LicenseLimitationReached:
					ApplicationDomain.TryReconnectWiFi();
					StatusNotification(Translator.GetString("License limit reached"));
					break;
				case SyncClientStatus.ErrorReceived:
					StatusNotification(Translator.GetString("Error!"));
					// Clearing isConnected makes the next Connected-type status post "Connected"
					// again.
					isConnected = false;
					break;
			}
		}

		private Notification GetStatusNotification(string status)
		{
			return new NotificationCompat.Builder(this, NOTIFICATION_CHANNEL_ID)
			   .SetContentTitle(NOTIFICATION_TITLE)
			   .SetContentText(status)
			   .SetSmallIcon(Resource.Drawable.notification)
			   .Build();
		}

		private void StatusNotification(string status)
		{
			// A notification with the same text is skipped only while no progress notification is
			// showing. After a progress notification, the status text is always reposted so the
			// progress bar is replaced.
			if (!progressNotificationDisplayed && lastStatusNotificationText == status)
			{
				return;
			}

			var notificationManager = (NotificationManager) GetSystemService(NotificationService);
			// If no notification manager is available, nothing is posted, but the cache below is
			// still updated.
			notificationManager?.Notify(NOTIFICATION_ID_SERVICE, GetStatusNotification(status));

			progressNotificationDisplayed = false;
			lastStatusNotificationText = status;
		}

		private void ProgressNotification(double progress, string text)
		{
			if (progressNotificationDisplayed && lastProgressNotificationProgress == progress && lastProgressNotificationText == text)
			{
				return;
			}

			var notificationManager = (NotificationManager) GetSystemService(NotificationService);
			if (notificationManager != null)
			{
				// SetDefaults(0) turns off the default sound, vibration and lights for these
				// frequent updates. The progress value is truncated by the int cast, so 42.9 is
				// shown as 42.
				var notificationBuilder = new NotificationCompat.Builder(this, NOTIFICATION_CHANNEL_ID)
					.SetDefaults(0)
					.SetSmallIcon(Resource.Drawable.notification)
					.SetContentTitle(NOTIFICATION_TITLE)
					.SetContentText(text)
					.SetProgress(100, (int) progress, false);
				notificationManager.Notify(NOTIFICATION_ID_SERVICE, notificationBuilder.Build());
			}

			progressNotificationDisplayed = true;
			lastProgressNotificationProgress = progress;
			lastProgressNotificationText = text;
		}

		private static void EnsureNotificationChannel(Context context)
		{
			var notificationManager = (NotificationManager) context.GetSystemService(NotificationService);
			// Notification channels exist only from API 26, so on older versions this method does
			// nothing.
			if ((int) Build.VERSION.SdkInt < 26 || notificationManager == null)
			{
				return;
			}
			var notificationChannel = new NotificationChannel(NOTIFICATION_CHANNEL_ID, NOTIFICATION_CHANNEL_NAME, NotificationImportance.Max)
			{
				Description = NOTIFICATION_CHANNEL_DESCRIPTION
			};
			notificationChannel.EnableLights(true);
			notificationChannel.LightColor = (int)Color.Blue;
			notificationManager.CreateNotificationChannel(notificationChannel);
		}

		#endregion Service

		public static void Start(Context context)
		{
			// While isStarting is set, further calls do nothing until Stop or a disconnect status
			// clears it.
			if (isStarting)
			{
				return;
			}
			isStarting = true;

			ComponentHelper.StartForegroundServiceCompat<SyncAndroidService>(context);
		}

		public static void Stop()
		{
			SyncClient.Stop();
			// With isStarted cleared, a disconnect status that arrives later does not post
			// "Disconnected" or call StopSelf from the status handler.
			isStarted = false;
			isStarting = false;
		}
	}
}
