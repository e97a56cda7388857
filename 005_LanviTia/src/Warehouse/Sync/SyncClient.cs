/*
 * Runs the sync connection on a single background worker thread and exposes its status, replica id
 * and a server-corrected clock as static state. Start launches Worker, which waits for a database
 * connection, checks provisioning and the replica id, then creates and connects the REST proxy
 * server and blocks on stopEvent until Stop sets it. Each data command that is not read-only, runs
 * outside a transaction and is not raised while the proxy is handling a command triggers an
 * immediate ReSync(false) and a signal to the debouncer. Status changes from the worker and the
 * proxy are raised through StatusChanged.
 */
using System;
using System.Globalization;
using System.Threading;
using Warehouse.Business;
using Warehouse.Data;
using Warehouse.Sync.Common;
using Warehouse.Sync.ManageService;

namespace Warehouse.Sync
{
	internal static class SyncClient
	{
		private const int DB_RECONNECT_WAIT = 1000;
		private const int DB_SYNC_WAIT = 500;

		private static Thread worker;
		/// <summary>
		/// Set by Stop to release the worker from its WaitOne; it is also handed to the proxy
		/// server.
		/// </summary>
		private static readonly AutoResetEvent stopEvent = new AutoResetEvent(false);

		/// <summary>
		/// True once the worker has ended or has been asked to stop; Start uses it to tell a live
		/// worker from a finished one.
		/// </summary>
		private static bool stopFlag;

		public static event EventHandler StatusChanged;
		public static event EventHandler<ExceptionEventArgs> ExceptionOccurred;
		public static event EventHandler ProlongedCommandWait;

		private static SyncClientStatus status = SyncClientStatus.Disconnected;
		private static object statusArgument;

		private static Warehouse.Data.DataProvider dataProvider;
		private static AdapterProxyServerRest proxyServer;
		/// <summary>
		/// Built in the static constructor with ReSync and DB_SYNC_WAIT, and signalled after each
		/// tracked data command; WaitBeforeResync reads and changes its wait.
		/// </summary>
		private static readonly DebounceHelper commandDebouncer;

		private static Guid? replicaId;

		public static SyncClientStatus Status => status;
		public static object StatusArgument => statusArgument;

		public static Guid? CurrentReplicaId => replicaId;

		public static bool IsSupport => proxyServer != null ? proxyServer.IsSupport : false;

		public static bool IsLocalDataOnly => proxyServer != null ? proxyServer.LocalDataOnly : false;

		public static Guid PrimaryReplicaId => proxyServer?.PrimaryReplicaId ?? Guid.Empty;

		public static double WaitBeforeResync
		{
			get
			{
				return commandDebouncer.Wait;
			}
			set
			{
				commandDebouncer.Wait = value;
			}
		}

		private static TimeSpan? differenceWithServer;
		private static DateTime? lastServerTimeRefresh;
		private static TimeSpan DifferenceWithServer
		{
			get
			{
				// The offset is cached for four hours. When the server time cannot be read or
				// parsed, zero is returned and nothing is cached, so the next read asks the server
				// again. If the server reads 12:00:05 while the local time is 12:00:00, the offset
				// is +5 s and Now adds it.
				if (!differenceWithServer.HasValue || !lastServerTimeRefresh.HasValue || lastServerTimeRefresh.Value.AddHours(4) < DateTime.Now)
				{
					var helper = new AsyncHelper<GetAccessTokenTimeStampCompletedEventArgs>();
					var service = helper.GetManagingInstance();
					service.GetAccessTokenTimeStampCompleted += helper.CompletedHandler;
					// Sent without the access token and time stamp: adding the time stamp reads
					// SyncClient.Now, which would come back here before the offset is known.
					helper.Run(service.GetAccessTokenTimeStampAsync, null, false);
					string timeStamp = null;
					if (!helper.Error)
						helper.GetDescryptedResult().TryGetValue("TimeStamp", out timeStamp);
					DateTime dt;
					// With AssumeUniversal, the parsed value is converted to local time, so it can
					// be subtracted from the local DateTime.Now.
					if (timeStamp == null || !DateTime.TryParse(timeStamp, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out dt))
						return default(TimeSpan);
					differenceWithServer = dt - DateTime.Now;
					lastServerTimeRefresh = DateTime.Now;
				}
				return differenceWithServer.Value;
			}
		}

		public static DateTime Now => DateTime.Now + DifferenceWithServer;

		static SyncClient()
		{
			commandDebouncer = new DebounceHelper(ReSync, DB_SYNC_WAIT);
		}

		/// <summary>
		/// Starts the synchronization client
		/// </summary>
		public static void Start()
		{
			// Start does nothing while a worker is running; a stopped worker is joined before a
			// new thread starts.
			if (!stopFlag && worker != null)
				return;
			worker?.Join();

			stopFlag = false;
			stopEvent.Reset();

			// GetStatus waits while the status stays DbDisconnected.
			SetStatus(SyncClientStatus.DbDisconnected);
			worker = new Thread(Worker) { Name = "SyncClient Worker" };
			worker.Start();
		}

		public static void EnablePendingOperationsProcessing()
		{
			proxyServer?.EnablePendingOperationsProcessing();
		}

		/// <summary>
		/// Stops the synchronization client
		/// </summary>
		public static void Stop()
		{
			if (stopFlag)
				return;

			stopFlag = true;
			stopEvent.Set();
			// Detaching the handler here keeps further data commands from reaching the proxy
			// during shutdown.
			var provider = dataProvider;
			if (provider != null)
				provider.CommandExecuted -= dataProvider_CommandExecuted;

			worker?.Join();
		}

		/// <summary>
		/// The current status of the synchronization client
		/// </summary>
		public static SyncClientStatus GetStatus()
		{
			// Waits up to five seconds, polling every 50 ms, for the worker to leave
			// DbDisconnected, then returns the current status.
			var end = DateTime.Now.AddSeconds(5);
			while (status == SyncClientStatus.DbDisconnected && end > DateTime.Now)
			{
				Thread.Sleep(50);
			}
			return status;
		}

		public static bool GetReplicaInitialized()
		{
			AdapterProxyServerRest proxy = proxyServer;
			return proxy != null ? proxy.GetReplicaInitialized() : false;
		}

		private static void Worker()
		{
			while (true)
			{
				// Retries once a second until the database is connected or a stop is requested.
				if (!BusinessDomain.IsDatabaseConnected && !stopFlag)
				{
					Thread.Sleep(DB_RECONNECT_WAIT);
					continue;
				}

				dataProvider = BusinessDomain.DataAccessProvider;

				if (stopFlag || dataProvider == null)
				{
					SetStatus(SyncClientStatus.Disconnected);
					stopFlag = true;
					return;
				}

				try
				{
					// Removing the handler before adding it keeps a single subscription when the
					// loop retries.
					dataProvider.CommandExecuted -= dataProvider_CommandExecuted;
					dataProvider.CommandExecuted += dataProvider_CommandExecuted;

					var adapter = SyncHelper.GetSyncAdapter(dataProvider);
					// An unprovisioned database or a missing replica id ends the worker for good;
					// a new Start is needed.
					if (adapter == null || !adapter.CheckProvisioned(false, () =>
					{
						SetStatus(SyncClientStatus.Upgrading);
					}))
					{
						SetStatus(SyncClientStatus.NotProvisioned);
						stopFlag = true;
						break;
					}

					replicaId = adapter.GetReplicaId(true);
					if (!replicaId.HasValue)
					{
						SetStatus(SyncClientStatus.ReplicaIdNotSet);
						stopFlag = true;
						break;
					}

					proxyServer = new AdapterProxyServerRest(adapter, stopEvent);
					proxyServer.StatusChanged += (sender, args) =>
					{
						SetStatus(proxyServer.Status, proxyServer.StatusArgument);
					};
					proxyServer.ExceptionOccurred += (sender, args) =>
					{
						ExceptionOccurred?.Invoke(sender, args);
					};
					proxyServer.ProlongedCommandWait += (sender, args) =>
					{
						ProlongedCommandWait?.Invoke(sender, args);
					};
					proxyServer.Connect();

					// Blocks until Stop sets stopEvent; after that, the proxy disconnects and the
					// replica id is cleared.
					stopEvent.WaitOne();

					proxyServer.Disconnect();
					stopFlag = true;
					replicaId = null;
				}
				catch (DbConnectionLostException ex)
				{
					// A lost connection, like any other error, is logged, and the loop retries
					// after one second.
					SetStatus(SyncClientStatus.WaitingForReconnect);
					ErrorHandling.LogException(ex);
					Thread.Sleep(DB_RECONNECT_WAIT);
					continue;
				}
				catch (Exception ex)
				{
					ErrorHandling.LogException(ex);
					Thread.Sleep(DB_RECONNECT_WAIT);
					continue;
				}
				break;
			}
		}

		private static void SetStatus(SyncClientStatus newStatus, object argument = null)
		{
			status = newStatus;
			statusArgument = argument;
			// The proxy server is passed as the sender and is null before it is created.
			StatusChanged?.Invoke(proxyServer, EventArgs.Empty);
		}

		private static void dataProvider_CommandExecuted(object sender, DataCommandEventArgs e)
		{
			AdapterProxyServerRest proxy = proxyServer;
			if (e.IsReadOnly || TransactionContext.GetCurrent(BusinessDomain.DataAccessProvider) != null || (proxy != null && proxy.HandlingCommand))
				return;

			proxy?.ReSync(false);

			commandDebouncer.Signal();
		}

		public static void ReSync()
		{
			proxyServer?.ReSync(true);
		}

		public static DateTime? GetLastSyncTime()
		{
			return proxyServer?.GetLastSyncTime();
		}
	}
}
