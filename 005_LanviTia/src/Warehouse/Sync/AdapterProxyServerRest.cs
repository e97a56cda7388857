/*
 * Runs a background worker thread that opens a session on a remote sync service and then polls it
 * in a loop. Each poll reports whether local changes are waiting, along with the current and
 * last-synced tick counts; a reply that names a command goes through RunCommand to Execute, which
 * maps it to one adapter call and posts the JSON result or error back. Every request passes
 * through Call, which adds credentials, encrypts, and turns an "Error" reply into an exception.
 * Connect needs a replica id before it starts the worker, and Disconnect wakes, joins and clears
 * it. Status fields and flags are volatile because callers and the worker share them;
 * session-ending errors set the caller's stop event, while other errors lead to a new session
 * after a wait.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Warehouse.Business;
using Warehouse.Data;
using Warehouse.Sync.Common;
using Warehouse.Sync.SyncPollService;

namespace Warehouse.Sync
{
    /// <summary>
    /// The replica's end of the sync channel. It opens a session on the SeldaNex sync service (SyncPoll), then
    /// polls it for commands, runs each command on the local sync adapter and posts the result back. The
    /// server drives the synchronization; this class only answers. Requests and replies are encrypted the same
    /// way as the Manage calls (see SyncHelper).
    /// </summary>
    internal class AdapterProxyServerRest
    {
        /// <summary>
        /// Milliseconds between polls while the server has no command and no local change is waiting.
        /// </summary>
        private const int PollInterval = 5000;
        /// <summary>
        /// Milliseconds to wait before opening a new session after a failure.
        /// </summary>
        private const int ReconnectWait = 10000;
        /// <summary>
        /// Milliseconds after which a running command is reported through ProlongedCommandWait.
        /// </summary>
        private const int ProlongedCommandTime = 10000;

        /// <summary>
        /// Every command from the server runs against this adapter; the worker thread is the only
        /// caller, except for the public pass-through methods.
        /// </summary>
        private readonly IClientManagingAdapter adapter;
        private readonly EventWaitHandle stopEvent;
        /// <summary>
        /// A manual-reset event: once set, it stays set, so every IsDisconnecting check and every
        /// wait returns at once until Connect resets it.
        /// </summary>
        private readonly ManualResetEvent disconnectEvent = new ManualResetEvent(false);
        /// <summary>
        /// An auto-reset event: it cuts short a single poll wait and then clears itself, so one
        /// ReSync(true) shortens only the next wait.
        /// </summary>
        private readonly AutoResetEvent resyncEvent = new AutoResetEvent(false);
        /// <summary>
        /// Null while no worker runs; Connect uses this to ignore a second call.
        /// </summary>
        private Thread worker;
        private SyncPoll service;
        private Guid replicaId;
        /// <summary>
        /// Written by ReSync on any thread and read and cleared by the worker before each poll.
        /// </summary>
        private volatile bool changesPending;
        private volatile bool handlingCommand;
        /// <summary>
        /// Every assignment goes through SetStatus, so each change raises StatusChanged.
        /// </summary>
        private volatile SyncClientStatus status = SyncClientStatus.Disconnected;
        private volatile object statusArgument;

        /// <summary>
        /// Told when the server wiped the local data.
        /// </summary>
        public static ProxyServerControllerBase Controller { get; set; }

        /// <summary>
        /// Raised on whatever thread calls SetStatus, which is usually the worker, though Connect
        /// and Disconnect raise it on the caller's thread.
        /// </summary>
        public event EventHandler StatusChanged;
        public event EventHandler<ExceptionEventArgs> ExceptionOccurred;
        /// <summary>
        /// Raised on a timer thread, at most once per command, when a command runs longer than
        /// ProlongedCommandTime.
        /// </summary>
        public event EventHandler ProlongedCommandWait;

        /// <param name="adapter">The adapter of the local database.</param>
        /// <param name="stopEvent">The event the sync client waits on; it is set here when the session ends for
        /// good (no valid access token, licence limit reached, client too old).</param>
        public AdapterProxyServerRest(IClientManagingAdapter adapter, EventWaitHandle stopEvent)
        {
            this.adapter = adapter;
            this.stopEvent = stopEvent;
        }

        public SyncClientStatus Status
        {
            get { return status; }
        }

        public object StatusArgument
        {
            get { return statusArgument; }
        }

        /// <summary>
        /// True when the server says the signed-in user is a support user.
        /// </summary>
        public bool IsSupport { get; private set; }

        /// <summary>
        /// True when the server says this replica keeps only its own locations' data.
        /// </summary>
        public bool LocalDataOnly { get; private set; }

        /// <summary>
        /// The primary replica of the group, as the server names it; empty until a session is open.
        /// </summary>
        public Guid PrimaryReplicaId { get; private set; }

        /// <summary>
        /// True while a server command runs, so the database commands it issues do not ask for another sync.
        /// </summary>
        public bool HandlingCommand
        {
            get { return handlingCommand; }
        }

        public void Connect()
        {
            // A second Connect does nothing until Disconnect has joined the worker and cleared
            // this field.
            if (worker != null)
                return;

            // Without a replica id no thread starts; Disconnect later keeps the ReplicaIdNotSet
            // status rather than replacing it.
            Guid? id = adapter.GetReplicaId(true);
            if (!id.HasValue)
            {
                SetStatus(SyncClientStatus.ReplicaIdNotSet);
                return;
            }

            replicaId = id.Value;
            // Disconnect leaves this event set, so without the reset a new worker would exit on
            // its first loop check.
            disconnectEvent.Reset();
            worker = new Thread(Work) { Name = "SyncClient Proxy", IsBackground = true };
            worker.Start();
        }

        public void Disconnect()
        {
            // Every wait in the worker includes disconnectEvent, so the worker wakes from any
            // wait. A running command or web call is not interrupted, so Join waits for it to
            // finish. resyncEvent is not consumed here, so the first poll wait of the next session
            // returns at once.
            disconnectEvent.Set();
            resyncEvent.Set();
            // The worker is null when Connect never started one, for example after
            // ReplicaIdNotSet.
            worker?.Join();
            worker = null;

            // Statuses that explain why syncing cannot go on are kept; every other status becomes
            // Disconnected.
            switch (status)
            {
                case SyncClientStatus.LicenseLimitationReached:
                case SyncClientStatus.NoSessionToken:
                case SyncClientStatus.ClientUpdateRequired:
                case SyncClientStatus.NotProvisioned:
                case SyncClientStatus.ReplicaIdNotSet:
                    break;
                default:
                    SetStatus(SyncClientStatus.Disconnected);
                    break;
            }
        }

        /// <summary>
        /// Tells the server at the next poll that local data changed; with <paramref name="pollNow"/> the next
        /// poll starts at once instead of after the poll interval.
        /// </summary>
        public void ReSync(bool pollNow)
        {
            // The flag is sent with the next poll even without pollNow; pollNow only shortens the
            // wait before it.
            changesPending = true;
            if (pollNow)
                resyncEvent.Set();
        }

        /// <summary>
        /// Any exception is logged and reported as false.
        /// </summary>
        public bool GetReplicaInitialized()
        {
            try
            {
                return adapter.GetReplicaInitialized();
            }
            catch (Exception ex)
            {
                ErrorHandling.LogException(ex);
                return false;
            }
        }

        public DateTime? GetLastSyncTime()
        {
            return adapter.GetLastSyncTime();
        }

        public void EnablePendingOperationsProcessing()
        {
            adapter.EnablePendingOperationsProcessing();
        }

        #region Session

        private bool IsDisconnecting
        {
            // A zero timeout tests the event without blocking.
            get { return disconnectEvent.WaitOne(0); }
        }

        private void Work()
        {
            // This is true only while a session opened by OpenSession has not failed, because
            // CloseSession is sent only for such a session.
            bool sessionOpen = false;
            while (!IsDisconnecting)
            {
                try
                {
                    SetStatus(SyncClientStatus.Connecting);
                    OpenSession();
                    sessionOpen = true;
                    SetStatus(SyncClientStatus.Connected);

                    while (!IsDisconnecting)
                    {
                        // This check avoids raising StatusChanged on every poll; the status
                        // changes only on the first pass and after a command.
                        if (status != SyncClientStatus.WaitingForCommand)
                            SetStatus(SyncClientStatus.WaitingForCommand);

                        // The flag is read and cleared before the call, so a ReSync that arrives
                        // during the call is reported at the following poll.
                        bool hasChanges = changesPending;
                        changesPending = false;

                        // The tick counts are formatted with the invariant culture, so their text
                        // does not depend on the machine's regional settings.
                        Dictionary<string, string> reply = Call(service.Poll, new Dictionary<string, string>
                            {
                                { "HasChanges", hasChanges.ToString () },
                                { "TickCount", adapter.GetCurrentTickCount ().ToString ( CultureInfo.InvariantCulture ) },
                                { "LastSyncTickCount", adapter.GetLastSyncTickCount ().ToString ( CultureInfo.InvariantCulture ) }
                            });

                        string command;
                        // With no command, the worker waits up to PollInterval (5000 ms);
                        // Disconnect or ReSync(true) ends the wait early, and the worker then
                        // polls again.
                        if (!reply.TryGetValue("Command", out command) || string.IsNullOrEmpty(command))
                        {
                            WaitHandle.WaitAny(new WaitHandle[] { disconnectEvent, resyncEvent }, PollInterval);
                            continue;
                        }

                        string commandId, parameters;
                        // A missing CommandId or Parameters leaves null; RunCommand posts an empty
                        // CommandId and treats missing parameters as an empty object.
                        reply.TryGetValue("CommandId", out commandId);
                        reply.TryGetValue("Parameters", out parameters);
                        // A lost database connection is rethrown out of RunCommand and reaches the
                        // general catch below, which opens a new session after the wait.
                        RunCommand(command, commandId, parameters);
                    }
                }
                catch (SyncServiceErrorException ex)
                {
                    // A failed session is never closed with Disconnect on exit.
                    sessionOpen = false;
                    SyncClientStatus? final = GetFinalStatus(ex.ErrorCode);
                    if (final.HasValue)
                    {
                        // The status argument carries the raw error code.
                        SetStatus(final.Value, ex.ErrorCode);
                        // Ends the sync client's session: it waits on this event and then disconnects.
                        stopEvent.Set();
                        // The worker returns without closing the session, and the worker field
                        // stays set, so a later Connect does nothing until Disconnect has cleared
                        // it.
                        return;
                    }

                    // Other server errors wait ReconnectWait (10000 ms), or less if Disconnect is
                    // called, and then the outer loop opens a fresh session.
                    SetStatus(SyncClientStatus.ErrorReceived, ex.ErrorCode);
                    ErrorHandling.LogError("Sync service error: " + ex.ErrorCode);
                    disconnectEvent.WaitOne(ReconnectWait);
                }
                catch (Exception ex)
                {
                    // This catch handles network failures, a missing reply, malformed command
                    // parameters and a lost database connection.
                    sessionOpen = false;
                    ErrorHandling.LogException(ex);
                    ExceptionOccurred?.Invoke(this, new ExceptionEventArgs(ex));
                    SetStatus(SyncClientStatus.WaitingForReconnect);
                    disconnectEvent.WaitOne(ReconnectWait);
                }
            }

            // This is reached only after a Disconnect, once the loop ends with the session still
            // valid.
            if (sessionOpen)
                CloseSession();
        }

        private void OpenSession()
        {
            // A new proxy is built for every session. The configured timeout is multiplied by 1000
            // before use, so a setting of 120 becomes 120000.
            service = new SyncPoll
            {
                Url = SyncConfigurationBase.SyncServiceUrl,
                Timeout = SyncConfiguration.Addin.ICManagingDefaultLongTimeout * 1000
            };

            // An error reply, such as one of the codes GetFinalStatus maps, throws before any of
            // the properties below change.
            Dictionary<string, string> reply = Call(service.Connect, new Dictionary<string, string>
                {
                    { "SchemaVersion", adapter.GetSchemaVersion () },
                    { "LastSyncTickCount", adapter.GetLastSyncTickCount ().ToString ( CultureInfo.InvariantCulture ) }
                });

            string value;
            bool flag;
            Guid id;
            // A missing or unparsable flag reads as false and a missing id as Guid.Empty; each
            // session overwrites the values of the previous one.
            IsSupport = reply.TryGetValue("IsSupport", out value) && bool.TryParse(value, out flag) && flag;
            LocalDataOnly = reply.TryGetValue("LocalDataOnly", out value) && bool.TryParse(value, out flag) && flag;
            PrimaryReplicaId = reply.TryGetValue("PrimaryReplicaId", out value) && Guid.TryParse(value, out id) ? id : Guid.Empty;
        }

        private void CloseSession()
        {
            try
            {
                // A failed close is only logged, because the worker is ending anyway.
                Call(service.Disconnect, new Dictionary<string, string>());
            }
            catch (Exception ex)
            {
                ErrorHandling.LogException(ex);
            }
        }

        /// <summary>
        /// Statuses after which no new session is tried until the sync client is started again.
        /// </summary>
        private static SyncClientStatus? GetFinalStatus(string errorCode)
        {
            // A null result means the error is temporary, and Work retries with a new session.
            switch (errorCode)
            {
                case SyncError.NoSessionToken:
                case SyncError.InvalidSessionToken:
                case SyncError.InvalidAccessToken:
                case SyncError.AccessDenied:
                    return SyncClientStatus.NoSessionToken;
                case SyncError.LicenseLimitationReached:
                    return SyncClientStatus.LicenseLimitationReached;
                case SyncError.ClientUpdateRquired:
                case SyncError.OldClientSchema:
                    return SyncClientStatus.ClientUpdateRequired;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Sends one request with the access token, the server-adjusted time stamp and the replica id added to
        /// the parameters, and returns the decrypted reply. A reply with an "Error" key throws
        /// SyncServiceErrorException.
        /// </summary>
        private Dictionary<string, string> Call(Func<byte[], byte[], byte[], byte[]> method, Dictionary<string, string> pars)
        {
            // The caller's dictionary is changed in place; these three keys replace any entries
            // with the same names.
            pars["AccessToken"] = SyncConfiguration.Addin.ICAccessToken;
            // The time is sent in UTC with the invariant culture.
            pars["TimeStamp"] = SyncClient.Now.ToUniversalTime().ToString(CultureInfo.InvariantCulture);
            pars["ReplicaId"] = replicaId.ToString();

            byte[] iv;
            // Each call gets a fresh IV, and the reply is decrypted with the same IV.
            byte[] encIV = SyncHelper.GetEncryptedIV(out iv);
            byte[] encKey = SyncHelper.GetEncryptedKey();
            byte[] encParams = SyncHelper.GetEncryptedParams(pars, iv);
            byte[] reply = method(encIV, encKey, encParams);
            // The ApplicationException reaches Work's general catch, which opens a new session
            // after the wait.
            if (reply == null)
                throw new ApplicationException("The sync service returned no reply.");

            // A null decrypted result counts as an empty reply, which a Poll treats as having no
            // command.
            Dictionary<string, string> result = SyncHelper.GetDecryptedResult(reply, iv) ?? new Dictionary<string, string>();
            string error;
            // An empty Error value is not treated as an error.
            if (result.TryGetValue("Error", out error) && !string.IsNullOrEmpty(error))
                throw new SyncServiceErrorException(error);

            return result;
        }

        #endregion

        #region Commands

        private void RunCommand(string command, string commandId, string parameters)
        {
            // Parameters must be a JSON object. A malformed one throws here, before any status
            // change, and no result is posted, so the worker reconnects.
            JObject pars = string.IsNullOrWhiteSpace(parameters) ? new JObject() : JObject.Parse(parameters);
            string result = string.Empty;
            string error = string.Empty;
            Exception connectionLost = null;

            // The flag is cleared in the finally block, so it drops even when the command throws.
            handlingCommand = true;
            SetStatus(SyncClientStatus.ExecutingCommand, command);
            // The timer fires once, because its period is Infinite, and disposing it at the end of
            // the block stops it. A 3 s command raises no event; a 15 s command raises one after
            // 10 s.
            using (new Timer(state => ProlongedCommandWait?.Invoke(this, EventArgs.Empty), null, ProlongedCommandTime, Timeout.Infinite))
            {
                try
                {
                    // A null return value is posted as the text "null".
                    result = JsonConvert.SerializeObject(Execute(command, pars));
                }
                catch (NotSupportedException)
                {
                    // Unknown command names end up here; they are posted with a fixed error code
                    // and are not logged.
                    error = SyncError.SyncMethodNotAllowed;
                }
                catch (DbConnectionLostException ex)
                {
                    // The exception is kept and rethrown only after the result has been posted, so
                    // the server learns the outcome before the session is dropped.
                    connectionLost = ex;
                    error = ex.Message;
                }
                catch (Exception ex)
                {
                    ErrorHandling.LogException(ex);
                    ExceptionOccurred?.Invoke(this, new ExceptionEventArgs(ex));
                    // On error, Result stays empty and the message is posted in its place.
                    error = ex.Message ?? ex.GetType().Name;
                }
                finally
                {
                    handlingCommand = false;
                }
            }

            // Every command that reaches this point is reported; if posting fails, the exception
            // goes to Work and the command's result is lost.
            Call(service.PostResult, new Dictionary<string, string>
                {
                    { "CommandId", commandId ?? string.Empty },
                    { "Command", command },
                    { "Result", result },
                    { "Error", error }
                });

            if (connectionLost != null)
                throw connectionLost;

            // The argument names the command that has just finished.
            SetStatus(SyncClientStatus.Connected, command);
        }

        /// <summary>
        /// Runs one server command on the adapter; the return value is sent back as JSON. Parameter names are
        /// those of the adapter methods, starting with a capital letter.
        /// </summary>
        private object Execute(string command, JObject p)
        {
            switch (command)
            {
                case "GetCurrentTickCount":
                    return adapter.GetCurrentTickCount();
                case "GetChangeSet":
                    return adapter.GetChangeSet(p.Value<long>("FirstId"), p.Value<int>("BatchSize"));
                case "GetEntities":
                    return adapter.GetEntities((p["Changes"] ?? new JArray()).ToObject<List<ChangeItem>>());
                case "GetAllEntities":
                    {
                        // A missing Cursor gives a new one, and a missing Progress counts as 0.
                        EnumerationCursor cursor = p["Cursor"]?.ToObject<EnumerationCursor>() ?? new EnumerationCursor();
                        double progress = p.Value<double?>("Progress") ?? 0;
                        SetStatus(SyncClientStatus.UploadProgressChanged, progress);
                        EntitySet set = adapter.GetAllEntities(cursor, p.Value<int>("BatchSize"), progress);
                        // The cursor object passed to the adapter is attached to the reply, so the
                        // server can send it back with the next GetAllEntities call.
                        set.Cursor = cursor;
                        return set;
                    }
                case "SaveEntities":
                    {
                        // A missing Entities value gives an empty list; each entity is fixed after
                        // deserialization before anything is saved.
                        List<EntityItem> entities = (p["Entities"] ?? new JArray()).ToObject<List<EntityItem>>();
                        foreach (EntityItem entity in entities)
                            entity.FixValuesAfterDeserialization();

                        double progress = p.Value<double?>("Progress") ?? 0;
                        SetStatus(SyncClientStatus.DownloadProgressChanged, progress);
                        // Missing flags default to false.
                        adapter.SaveEntities(entities, p.Value<bool?>("TrackChanges") ?? false, p.Value<bool?>("FixRelations") ?? false, progress, p.Value<bool?>("Async") ?? false);
                        return null;
                    }
                case "CleanupChanges":
                    return adapter.CleanupChanges(p.Value<long>("FirstId"), p.Value<long>("LastId"));
                case "GetLastSyncTickCount":
                    return adapter.GetLastSyncTickCount();
                case "SetLastSyncTickCount":
                    adapter.SetLastSyncTickCount(p.Value<long>("Tick"));
                    // The local clock time is stored, and GetLastSyncTime later returns it.
                    adapter.SetLastSyncTime(DateTime.Now);
                    return null;
                case "GetReplicaId":
                    return adapter.GetReplicaId();
                case "GetReplicaInitialized":
                    return adapter.GetReplicaInitialized();
                case "SetReplicaInitialized":
                    adapter.SetReplicaInitialized(p.Value<bool>("State"));
                    return null;
                case "GetSchemaVersion":
                    return adapter.GetSchemaVersion();
                case "GetUsesLots":
                    return adapter.GetUsesLots();
                case "GetManagingReplicaForLocation":
                    return adapter.GetManagingReplicaForLocation(p.Value<long>("LocationId"));
                case "SetManagingReplicaForLocation":
                    // A missing or malformed id throws, and RunCommand's general catch posts that
                    // as the error.
                    adapter.SetManagingReplicaForLocation(p.Value<long>("LocationId"), Guid.Parse(p.Value<string>("ReplicaId")));
                    return null;
                case "GetAllLocationsManagment":
                    // The result is built into a list before it is serialized.
                    return adapter.GetAllLocationsManagement().ToList();
                case "WipeAllData":
                    adapter.WipeAllData();
                    // The controller is told only after the wipe returns, and is skipped when it
                    // is null.
                    Controller?.OnWipeCompleted();
                    return null;
                case "FinalizeRestore":
                    adapter.FinalizeRestore();
                    return null;
                case "ExecuteQuery":
                    return adapter.ExecuteQuery(p.Value<string>("Query"));
                case "DeletePeriod":
                    // The whole parameter object is passed as a dictionary, and each progress
                    // report raises WorkProgressChanged with the progress value as the argument.
                    return adapter.DeletePeriod(p.ToObject<Dictionary<string, object>>(),
                        progress => SetStatus(SyncClientStatus.WorkProgressChanged, progress));
                case "RestoreDeletedPeriod":
                    return adapter.RestoreDeletedPeriod();
                case "SetError":
                    adapter.SetError(p.Value<string>("Error"));
                    return null;
                case "ClearCaches":
                    adapter.ClearCaches();
                    return null;
                default:
                    // RunCommand catches this exception and posts it as SyncMethodNotAllowed.
                    throw new NotSupportedException(command);
            }
        }

        #endregion

        /// <summary>
        /// Handlers read Status and StatusArgument, which are written here before the event is
        /// raised.
        /// </summary>
        private void SetStatus(SyncClientStatus newStatus, object argument = null)
        {
            status = newStatus;
            statusArgument = argument;
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// An "Error" reply of the sync service.
        /// </summary>
        private class SyncServiceErrorException : Exception
        {
            /// <summary>
            /// The message and ErrorCode both hold the same code.
            /// </summary>
            public SyncServiceErrorException(string errorCode)
                : base(errorCode)
            {
                ErrorCode = errorCode;
            }

            public string ErrorCode { get; }
        }
    }
}
