/*
 * Abstract base for a sync database adapter. It caches which replica manages each location and
 * derives the set of locations this replica manages. It uses that set to decide which replicated
 * rows and internal log requests to act on. Insert, update, delete and log hooks either apply
 * store changes at once or queue work in private collections keyed by operation, document or
 * location. CheckForPendingOperations rebuilds those queues from the database, and
 * CommitPendingOperations then drains them in a fixed order. Each handled log entry is deleted
 * after it is applied or rejected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

using Newtonsoft.Json;
using System.Collections.Concurrent;
using Warehouse.Business.Documents;

namespace Warehouse.Sync.Common
{
    /// <summary>
    /// Derived classes supply replica identity, the location-to-replica map, lot usage, change
    /// tracking and the permission check. All queue state here is instance state shared by the hook
    /// methods and the commit pass.
    /// </summary>
    public abstract class DatabaseAdapterBase
    {
        #region Fields (private)
        /// <summary>
        /// Time of the last map fetch. The map expires 60 seconds after this.
        /// </summary>
        private DateTime locationsManagementDateTime;
        /// <summary>
        /// Location id to managing replica id, held as text. Null means the next read fetches it
        /// again.
        /// </summary>
        private Dictionary<long, string> locationsManagement;
        /// <summary>
        /// Locations whose managing replica equals this replica's id. Null means it is rebuilt on
        /// next access.
        /// </summary>
        private HashSet<long> allLocalLocations;

        /// <summary>
        /// Read only by CheckForPendingOperations. AfterInternalLogInsert queues requests whatever
        /// its value.
        /// </summary>
        private bool handlingPendingOperations;

        /// <summary>
        /// Operations awaiting creation, keyed "type-id-location" so a repeat overwrites. Values
        /// are type, id and location.
        /// </summary>
        private readonly Dictionary<string, ObjectsContainer<OperationType, long, long>> operationPendingCreating = new Dictionary<string, ObjectsContainer<OperationType, long, long>>();
        /// <summary>
        /// Annulment requests keyed "type-number". Values are type, number, log entry id and user
        /// id (0 when none was given).
        /// </summary>
        private readonly Dictionary<string, ObjectsContainer<OperationType, long, long, long>> operationResults = new Dictionary<string, ObjectsContainer<OperationType, long, long, long>>();
        /// <summary>
        /// Keyed by location id so the latest request per location wins. Values are location, new
        /// replica and log entry id.
        /// </summary>
        private readonly Dictionary<long, ObjectsContainer<long, Guid, long>> locationManagementsChanges = new Dictionary<long, ObjectsContainer<long, Guid, long>>();
        /// <summary>
        /// Edit requests split into fragments, keyed "type-number-location-count". The array slot
        /// index is the fragment's row number, and each slot holds the text and its log entry id.
        /// </summary>
        private readonly Dictionary<string, ObjectsContainer<OperationType, long, ObjectsContainer<string, long>[]>> operationPendingEditing = new Dictionary<string, ObjectsContainer<OperationType, long, ObjectsContainer<string, long>[]>>();
        /// <summary>
        /// Each entry holds the payload, the log entry id and the second numeric field of the
        /// message, kept as text.
        /// </summary>
        private readonly List<ObjectsContainer<string, long, string>> paymentChanges = new List<ObjectsContainer<string, long, string>>();
        /// <summary>
        /// Keyed by operation id, so a later change for the same operation replaces an earlier one.
        /// Values are payload and log entry id.
        /// </summary>
        private readonly Dictionary<long, ObjectsContainer<string, long>> operationInvoiceDetailChanges = new Dictionary<long, ObjectsContainer<string, long>>();
        /// <summary>
        /// Keyed by document id. Values are detail id and log entry id.
        /// </summary>
        private readonly Dictionary<long, ObjectsContainer<long, long>> documentOperationNumberChanges = new Dictionary<long, ObjectsContainer<long, long>>();
        /// <summary>
        /// Log entry ids already accepted. Every TryProcess method returns true for them at once,
        /// so one entry is never queued twice.
        /// </summary>
        private readonly HashSet<long> processedInternalLogEntries = new HashSet<long>();
        /// <summary>
        /// TypeNameHandling.All makes the JSON carry type names that pick the concrete types to
        /// build. The binder is given the three listed assembly names.
        /// </summary>
        private readonly JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings()
        {
            TypeNameHandling = TypeNameHandling.All,
            SerializationBinder = new TypeNameCustomAssemblySerializationBinder(new[] { "Android.Sync.Common", "Android.Sync.Business", "Warehouse.Sync.Common" })
        };
        #endregion


        #region Properties (protected)
        /// <summary>
        /// True when any work queue is non-empty. The processed-id set is not counted.
        /// </summary>
        protected bool HasPendingRequests
            => operationPendingCreating.Count > 0 || operationResults.Count > 0 || locationManagementsChanges.Count > 0 || operationPendingEditing.Count > 0 || paymentChanges.Count > 0 || operationInvoiceDetailChanges.Count > 0 || documentOperationNumberChanges.Count > 0;

        public Dictionary<long, string> LocationsManagement
        {
            get
            {
                // Each read may refresh the map if it is older than 60 seconds.
                RetrieveLocationsManagementIfRequired();
                return locationsManagement;
            }
        }

        public HashSet<long> AllLocalLocations
        {
            get
            {
                RetrieveLocationsManagementIfRequired();
                // A new empty set is returned when no replica id was available, so every location
                // counts as non-local until a later read succeeds.
                return allLocalLocations ?? new HashSet<long>();
            }
        }
        #endregion


        #region Methods (public)
        /// <summary>
        /// Called with false from the cache refresh. A null result leaves the local set unset, so
        /// it is retried on the next access.
        /// </summary>
        public abstract Guid? GetReplicaId(bool throwDatabaseConnectionExceptions = false);
        /// <summary>
        /// The pairs are turned into a dictionary, and duplicate location ids would make
        /// ToDictionary throw.
        /// </summary>
        public abstract IEnumerable<KeyValuePair<long, string>> GetAllLocationsManagement();
        /// <summary>
        /// Called inside a transaction while draining location management requests.
        /// </summary>
        public abstract void SetManagingReplicaForLocation(long locationId, Guid replicaId);
        /// <summary>
        /// Fetched lazily through the ref bool? parameters, so one value serves a batch of rows.
        /// </summary>
        public abstract bool GetUsesLots();
        #endregion


        #region Methods (protected)
        /// <summary>
        /// Called by AfterStoreUpdate with tracking switched on.
        /// </summary>
        protected abstract void TrackUpdate(string table, string idField, string idValue);
        /// <summary>
        /// Gate for ProcessLocationManagementChangeRequests. When false, queued requests are
        /// dropped from memory but their log entries stay.
        /// </summary>
        protected abstract bool CanProcessManagementChangeRequests();

        private void RetrieveLocationsManagementIfRequired()
        {
            // Expiry check. A map fetched at 10:00:00 is still used at 10:00:59 and dropped at
            // 10:01:01.
            if (locationsManagement != null & locationsManagementDateTime.AddSeconds(60) < DateTime.Now)
                locationsManagement = null;
            if (locationsManagement == null)
            {
                // After a fresh fetch the local set is reset so it is rebuilt against the new map.
                locationsManagement = GetAllLocationsManagement().ToDictionary(x => x.Key, x => x.Value);
                locationsManagementDateTime = DateTime.Now;
                allLocalLocations = null;
            }
            if (allLocalLocations == null)
            {
                // The replica id is compared as Guid.ToString() text, the lowercase hyphenated
                // form, so the map values must use that same form to match.
                Guid? replicaId = GetReplicaId(false);
                if (replicaId.HasValue)
                    allLocalLocations = new HashSet<long>(from item in locationsManagement
                                                          where item.Value == replicaId.Value.ToString()
                                                          select item.Key);
            }
        }

        /// <summary>
        /// Clearing the map alone is enough, because the refetch also resets the local set.
        /// </summary>
        protected void ReloadLocationsManagement()
            => locationsManagement = null;

        /// <summary>
        /// Tracks an update to a replicated store row. It acts only when the row belongs to a local
        /// location and carries no InvalidationData value.
        /// </summary>
        protected void AfterStoreUpdate(EntityItem item, bool trackingChanges, DataProvider db)
        {
            object valObj;
            // A missing, null or non-numeric TransactionEntityCode ends the method without
            // tracking.
            if (!(item.Values.TryGetValue("TransactionEntityCode", out valObj) && valObj != null))
                return;
            long transactionEntityCode;
            if (!long.TryParse(valObj.ToString(), out transactionEntityCode))
                return;

            if (!AllLocalLocations.Contains(transactionEntityCode))
                return;

            object invalidationDataObj;
            // A non-null InvalidationData marks an operation-driven row, which this method leaves
            // alone.
            if (item.Values.TryGetValue("InvalidationData", out invalidationDataObj) && invalidationDataObj != null)
                return;

            // Tracking is switched on only if the caller had it off, and the finally block
            // restores that state even when TrackUpdate throws.
            if (!trackingChanges)
                db.EnableTracking();
            try
            {
                TrackUpdate(item.Table, item.IdField, item.IdValue);
            }
            finally
            {
                if (!trackingChanges)
                    db.DisableTracking();
            }
        }

        /// <summary>
        /// Reacts to an inserted or updated operation row of a local location. OldAcct and NewAcct
        /// are parsed into acct and operationId, and the InvalidationData value selects the
        /// operation type.
        /// </summary>
        protected void AfterOperationInsertOrUpdate(EntityItem item, ref bool? useLots, bool trackingChanges, long oldAcct, DataProvider db)
        {
            object transactionEntityObj;
            if (!(item.Values.TryGetValue("TransactionEntityCode", out transactionEntityObj) && transactionEntityObj != null))
                return;
            long transactionEntityCode;
            if (!long.TryParse(transactionEntityObj.ToString(), out transactionEntityCode))
                return;

            if (!AllLocalLocations.Contains(transactionEntityCode))
                return;

            object invalidationDataObj, acctObj, operationIdObj;
            long acct, operationId;
            // The InvalidationData key must exist, but its value may be null, which
            // Convert.ToInt32 turns into 0.
            if (!item.Values.TryGetValue("InvalidationData", out invalidationDataObj))
                return;

            if (!(item.Values.TryGetValue("OldAcct", out acctObj) && acctObj != null && long.TryParse(acctObj.ToString(), out acct)))
                return;
            if (!(item.Values.TryGetValue("NewAcct", out operationIdObj) && operationIdObj != null && long.TryParse(operationIdObj.ToString(), out operationId)))
                return;

            // The operation type comes from the InvalidationData value, not from a dedicated
            // column.
            var operationType = (OperationType)Convert.ToInt32(invalidationDataObj);
            SqlHelper helper;
            switch (operationType)
            {
                case OperationType.MakeTransferIn:
                    // The transfer is applied to store only when OldAcct is non-negative and
                    // differs from the oldAcct argument. For example, OldAcct 5 with oldAcct 5 is
                    // skipped, and OldAcct -3 is skipped.
                    if (acct >= 0 && acct != oldAcct)
                    {
                        // The lot flag is fetched once and written back through ref, so later rows
                        // in the same batch reuse it.
                        if (!useLots.HasValue)
                            useLots = GetUsesLots();
                        helper = db.GetSqlHelper();
                        // Every column of the row becomes a query parameter named after its key.
                        helper.AddParameters(item.Values.Select(x => new DbParam(x.Key, x.Value)).ToArray());
                        try
                        {
                            if (!trackingChanges)
                                db.EnableTracking();
                            // Runs with tracking enabled for the same reason as in
                            // AfterStoreUpdate.
                            db.ApplyTransferInInsertToStore(helper, useLots.Value);
                        }
                        finally
                        {
                            if (!trackingChanges)
                                db.DisableTracking();
                        }
                    }

                    break;

                // A pending transfer out always removes its quantities from store, whatever the
                // acct values.
                case OperationType.TransferOutPending:
                    if (!useLots.HasValue)
                        useLots = GetUsesLots();
                    helper = db.GetSqlHelper();
                    helper.AddParameters(item.Values.Select(x => new DbParam(x.Key, x.Value)).ToArray());
                    try
                    {
                        if (!trackingChanges)
                            db.EnableTracking();
                        db.ApplyTransferOutDeleteToStore(helper, useLots.Value);
                    }
                    finally
                    {
                        if (!trackingChanges)
                            db.DisableTracking();
                    }

                    break;

                default:
                    // Only rows with OldAcct -3 whose type and location allow pending creation are
                    // queued. With NewAcct 120 and location 4 the key is "<type name>-120-4".
                    if (acct == -3 && DatabaseRegistry.IsPendingCreationAvailable(operationType, transactionEntityCode))
                        operationPendingCreating[string.Format("{0}-{1}-{2}", operationType, operationId, transactionEntityCode)] = new ObjectsContainer<OperationType, long, long>(operationType, operationId, transactionEntityCode);
                    break;
            }
        }

        /// <summary>
        /// Before an operation row is deleted, applies the transfer-out store removal. This is done
        /// only for PrizeEventDeleteEvent rows of a local location.
        /// </summary>
        protected void BeforeOperationDelete(EntityItem item, ref bool? useLots, bool trackingChanges, DataProvider db)
        {
            object invalidationDataObj;
            if (!item.Values.TryGetValue("InvalidationData", out invalidationDataObj))
                return;
            var invalidationData = (OperationType)Convert.ToInt32(invalidationDataObj);
            // Any other operation type needs no store change here.
            if (invalidationData != OperationType.PrizeEventDeleteEvent)
                return;

            object transactionEntityObj;
            long transactionEntityCode;
            if (!(item.Values.TryGetValue("TransactionEntityCode", out transactionEntityObj) && transactionEntityObj != null && long.TryParse(transactionEntityObj.ToString(), out transactionEntityCode)))
                return;
            if (!AllLocalLocations.Contains(transactionEntityCode))
                return;

            // Same lazy lot lookup and tracking handling as in AfterOperationInsertOrUpdate.
            if (!useLots.HasValue)
                useLots = GetUsesLots();
            SqlHelper helper = db.GetSqlHelper();
            helper.AddParameters(item.Values.Select(x => new DbParam(x.Key, x.Value)).ToArray());
            try
            {
                if (!trackingChanges)
                    db.EnableTracking();
                db.ApplyTransferOutDeleteToStore(helper, useLots.Value);
            }
            finally
            {
                if (!trackingChanges)
                    db.DisableTracking();
            }
        }

        /// <summary>
        /// Rebuilds all work queues from the database so that CommitPendingOperations can drain
        /// them.
        /// </summary>
        protected void CheckForPendingOperations()
        {
            // Clearing runs before the flag check, so with processing disabled every queue ends
            // empty and HasPendingRequests is false.
            operationPendingCreating.Clear();
            operationResults.Clear();
            operationPendingEditing.Clear();
            paymentChanges.Clear();
            operationInvoiceDetailChanges.Clear();
            documentOperationNumberChanges.Clear();
            locationManagementsChanges.Clear();
            processedInternalLogEntries.Clear();
            if (!handlingPendingOperations)
                return;

            // Pending operations are loaded only when at least one location is local.
            if (AllLocalLocations.Count > 0)
            {
                // Location -1 is taken regardless of the local set, and each candidate must still
                // pass the registry check.
                foreach (var item in Operation.GetAllPending().Where(x => x.Value3 == -1 || AllLocalLocations.Contains(x.Value3)))
                    if (DatabaseRegistry.IsPendingCreationAvailable(item.Value1, item.Value3))
                        operationPendingCreating[string.Format("{0}-{1}-{2}", item.Value1, item.Value2, item.Value3)] = item;
            }

            // Longer prefixes must be tested before "@@", so "@@" comes last in this chain, and
            // each Try method checks its own format.
            const string operationResultsPrefix = "@@";
            const string operationInsertSwitchDetailPrefix = "@@D";
            const string operationEditPaymentPrefix = "@@P";
            const string operationInvoiceDetailPrefix = "@@ID";
            const string operationDocumentNumberPrefix = "@@OD";
            const string operationLocationManagementChangesPrefix = "@@LMC";

            // Ids of entries a handler rejected as malformed, removed in one batch at the end.
            // Entries accepted but not queued, such as those of non-local locations, stay in the
            // log for later passes.
            var itemsToDelete = new List<long>();
            foreach (InternalLogEntry item in InternalLogEntry.GetAll(Operation.InvalidationDataType))
            {
                string message = item.Message;

                // Messages without any "@@" prefix match no branch and are neither queued nor
                // deleted.
                if (message.StartsWith(operationInsertSwitchDetailPrefix))
                {
                    if (!TryProcessOperationSwitchDocumentDetailRequest(message, item.Id))
                        itemsToDelete.Add(item.Id);
                }
                else if (message.StartsWith(operationEditPaymentPrefix))
                {
                    if (!TryProcessOperationEditPaymentRequest(message, item.Id))
                        itemsToDelete.Add(item.Id);
                }
                else if (message.StartsWith(operationInvoiceDetailPrefix))
                {
                    if (!TryProcessOperationEditInvoiceDetailRequest(message, item.Id))
                        itemsToDelete.Add(item.Id);
                }
                else if (message.StartsWith(operationDocumentNumberPrefix))
                {
                    if (!TryProcessConfirmDocumentOperationNumberRequest(message, item.Id))
                        itemsToDelete.Add(item.Id);
                }
                else if (message.StartsWith(operationLocationManagementChangesPrefix))
                {
                    if (!TryProcessOperationLocationManagementChangeRequest(message, item.Id))
                        itemsToDelete.Add(item.Id);
                }
                else if (message.StartsWith(operationResultsPrefix))
                {
                    if (!TryProcessOperationResultRequest(message, item.Id))
                        itemsToDelete.Add(item.Id);
                }
            }

            // Delete runs once, even when nothing was rejected.
            InternalLogEntry.Delete(itemsToDelete.ToArray());
        }

        /// <summary>
        /// Routes a newly inserted internal log row straight into the queues without waiting for a
        /// full rebuild.
        /// </summary>
        protected void AfterInternalLogInsert(EntityItem item)
        {
            object messageObj;
            // A row without a message is ignored.
            if (!(item.Values.TryGetValue("Message", out messageObj) && messageObj != null))
                return;
            string message = messageObj.ToString();
            // The row id becomes the log entry id used later to delete the entry.
            long itemId = Convert.ToInt64(item.IdValue);

            // The handlers are tried in turn. The first one that accepts the message stops the
            // chain. Entries already in processedInternalLogEntries are accepted by every handler.
            // process switch operation from document
            if (TryProcessOperationSwitchDocumentDetailRequest(message, itemId))
                return;

            // editing payments
            if (TryProcessOperationEditPaymentRequest(message, itemId))
                return;

            // editing items
            if (TryProcessOperationEditInvoiceDetailRequest(message, itemId))
                return;

            if (TryProcessConfirmDocumentOperationNumberRequest(message, itemId))
                return;

            if (TryProcessOperationLocationManagementChangeRequest(message, itemId))
                return;

            // The bare "@@" prefix matches every request, so it is tried last.
            TryProcessOperationResultRequest(message, itemId);
        }


        /// <summary>
        /// Queues a request to move management of a local location to another replica. It returns
        /// false only for a malformed message.
        /// </summary>
        private bool TryProcessOperationLocationManagementChangeRequest(string message, long itemId)
        {
            if (processedInternalLogEntries.Contains(itemId))
                return true;
            const string locationManagementChangePrefix = "@@LMC";
            if (!message.StartsWith(locationManagementChangePrefix))
                return false;

            // format: <locationManagementChangePrefix><location id>|<new replica>
            string[] strings = message.Substring(5).Split('|');
            long locId;
            // After the 5-character prefix, "@@LMC12|<guid>" splits into "12" and the guid text. A
            // missing field, or a location that is non-numeric or not positive, rejects the
            // message.
            if (strings.Length < 2 || !long.TryParse(strings[0], out locId) || locId <= 0)
                return false;

            // A valid request for a non-local location is accepted but not queued or marked
            // processed, so its entry is not deleted.
            if (!AllLocalLocations.Contains(locId))
                return true;

            Guid replicaId;
            // A replica that cannot be parsed as a Guid rejects the message.
            if (!Guid.TryParse(strings[1], out replicaId))
                return false;

            // A later request for the same location replaces the earlier one in the queue.
            locationManagementsChanges[locId] = new ObjectsContainer<long, Guid, long>(locId, replicaId, itemId);

            processedInternalLogEntries.Add(itemId);

            return true;
        }

        /// <summary>
        /// Queues an annulment of an operation. Any message with the bare "@@" prefix reaches this
        /// parse.
        /// </summary>
        private bool TryProcessOperationResultRequest(string message, long itemId)
        {
            if (processedInternalLogEntries.Contains(itemId))
                return true;
            const string operationResultsPrefix = "@@";
            if (!message.StartsWith(operationResultsPrefix))
                return false;

            // format: <operationResultsPrefix><operation type>|<operation number>|<location id>[|<user id>]
            string[] strings = message.Substring(2).Split('|');
            long locId;
            // For "@@3|45|7|9" the fields are type 3, number 45, location 7 and user 9. Fewer than
            // three fields, or a location that is not positive, rejects the message.
            if (strings.Length < 3 || !long.TryParse(strings[2], out locId) || locId <= 0)
                return false;

            if (!AllLocalLocations.Contains(locId))
                return true;

            long opNumber;
            if (!long.TryParse(strings[1], out opNumber))
                return false;
            // The type field goes through Convert.ToInt32, not a TryParse.
            OperationType opType = (OperationType)Convert.ToInt32(strings[0]);
            if (DatabaseRegistry.IsPendingCreationAvailable(opType, locId))
            {
                long userId = 0;
                // userId stays 0 when the fourth field is missing or unparsable. The annulment
                // then keeps the operation's own user.
                if (strings.Length > 3)
                    long.TryParse(strings[3], out userId);

                // Keyed by type and number, so a repeat request for the same operation replaces
                // the earlier one.
                operationResults[string.Format("{0}-{1}", opType, opNumber)] = new ObjectsContainer<OperationType, long, long, long>(opType, opNumber, itemId, userId);
            }

            // The entry is marked processed even when the registry refused it, so it is accepted
            // again without being queued.
            processedInternalLogEntries.Add(itemId);

            return true;
        }

        /// <summary>
        /// Collects one fragment of a split edit request into operationPendingEditing.
        /// </summary>
        private bool TryProcessOperationSwitchDocumentDetailRequest(string message, long itemId)
        {
            if (processedInternalLogEntries.Contains(itemId))
                return true;

            // format: <operationInsertSwitchDetailPrefix><operation type>|<operation number>|<location id>|<quant in row>|<row number>|<data>
            Match match = Regex.Match(message, @"^@@D(\d+)\|(\d+)\|(\d+)\|(\d+)\|(\d+)\|(.+)$");
            if (!match.Success)
                return false;

            long locId;
            if (!long.TryParse(match.Groups[3].Value, out locId) || locId <= 0)
                return false;

            // A fragment for a non-local location is accepted without being stored.
            if (!AllLocalLocations.Contains(locId))
                return true;

            OperationType opType;
            long opNumber;
            if (!long.TryParse(match.Groups[2].Value, out opNumber))
                return false;
            // When editing is not available for the type, the fragment is accepted but dropped.
            if (!DatabaseRegistry.IsPendingEditAvailable(opType = (OperationType)Convert.ToInt32(match.Groups[1].Value)))
                return true;

            int quantInRow;
            if (!int.TryParse(match.Groups[4].Value, out quantInRow))
                return false;

            int rowNumber;
            if (!int.TryParse(match.Groups[5].Value, out rowNumber))
                return false;

            // The fragment count is part of the key. For "@@D5|100|7|3|0|abc" the key is
            // "<type>-100-7-3", a 3-slot array is made, and slot 0 gets "abc".
            string key = string.Format("{0}-{1}-{2}-{3}", opType, opNumber, locId, quantInRow);
            ObjectsContainer<OperationType, long, ObjectsContainer<string, long>[]> pendingEdit;
            // A second fragment with the same row number overwrites the first one's text and log
            // entry id.
            if (operationPendingEditing.TryGetValue(key, out pendingEdit))
                pendingEdit.Value3[rowNumber] = new ObjectsContainer<string, long>(match.Groups[6].Value, itemId);
            else
            {
                var operationEditRequests = new ObjectsContainer<string, long>[quantInRow];
                operationEditRequests[rowNumber] = new ObjectsContainer<string, long>(match.Groups[6].Value, itemId);
                operationPendingEditing[key] = new ObjectsContainer<OperationType, long, ObjectsContainer<string, long>[]>(opType, opNumber, operationEditRequests);
            }

            processedInternalLogEntries.Add(itemId);

            return true;
        }

        /// <summary>
        /// Queues a payment change. The message holds a location, two numeric fields and a JSON
        /// payload.
        /// </summary>
        private bool TryProcessOperationEditPaymentRequest(string message, long itemId)
        {
            if (processedInternalLogEntries.Contains(itemId))
                return true;

            // Group 1 is the location, group 2 is kept as text, group 3 is matched but not used,
            // and group 4 is the payload.
            Match match = Regex.Match(message, @"^@@P(\d+)\|(\d+)\|(\d+)\|(.+)$");
            if (!match.Success)
                return false;

            long locId;
            if (!long.TryParse(match.Groups[1].Value, out locId) || locId <= 0)
                return false;

            if (!AllLocalLocations.Contains(locId))
                return true;

            paymentChanges.Add(new ObjectsContainer<string, long, string>(match.Groups[4].Value, itemId, match.Groups[2].Value));

            processedInternalLogEntries.Add(itemId);

            return true;
        }

        /// <summary>
        /// Queues an invoice detail change. The message holds an operation id, a location and a
        /// JSON payment payload.
        /// </summary>
        private bool TryProcessOperationEditInvoiceDetailRequest(string message, long itemId)
        {
            if (processedInternalLogEntries.Contains(itemId))
                return true;

            Match match = Regex.Match(message, @"^@@ID(\d+)\|(\d+)\|(.+)$");
            if (!match.Success)
                return false;

            long locId;
            if (!long.TryParse(match.Groups[2].Value, out locId) || locId <= 0)
                return false;

            // Non-local requests are accepted unqueued, and their entries stay in the log.
            if (!AllLocalLocations.Contains(locId))
                return true;

            long opId;
            // An operation id that is zero or negative rejects the message.
            if (!long.TryParse(match.Groups[1].Value, out opId) || opId <= 0)
                return false;

            operationInvoiceDetailChanges[opId] = new ObjectsContainer<string, long>(match.Groups[3].Value, itemId);

            processedInternalLogEntries.Add(itemId);

            return true;
        }

        /// <summary>
        /// Queues a confirmation linking a document to the operation found through a detail id. The
        /// message must end right after the third numeric field.
        /// </summary>
        private bool TryProcessConfirmDocumentOperationNumberRequest(string message, long itemId)
        {
            if (processedInternalLogEntries.Contains(itemId))
                return true;

            Match match = Regex.Match(message, @"^@@OD(\d+)\|(\d+)\|(\d+)$");
            if (!match.Success)
                return false;

            long locId;
            if (!long.TryParse(match.Groups[2].Value, out locId) || locId <= 0)
                return false;

            if (!AllLocalLocations.Contains(locId))
                return true;

            long docId;
            // Document and detail ids must both be positive, or the message is rejected.
            if (!long.TryParse(match.Groups[1].Value, out docId) || docId <= 0)
                return false;

            long detailId;
            if (!long.TryParse(match.Groups[3].Value, out detailId) || detailId <= 0)
                return false;

            // A later confirmation for the same document replaces the earlier one.
            documentOperationNumberChanges[docId] = new ObjectsContainer<long, long>(detailId, itemId);

            processedInternalLogEntries.Add(itemId);

            return true;
        }

        /// <summary>
        /// Drains every queue filled by CheckForPendingOperations or AfterInternalLogInsert,
        /// committing or annulling each item and deleting its log entry.
        /// </summary>
        protected void CommitPendingOperations()
        {
            // The result holds inserts whose commit failed while edits or annulments were also
            // pending. They get another attempt after those are applied.
            List<ObjectsContainer<OperationType, long, long>> insertedOperations = ApplyPendingInserts();

            // after inserting the operations, we will process pending edit requests, because they may affect inserted operations
            bool any1 = ProcessPendingEditRequests();
            bool any2 = ProcessPendingSwitchDocumentRequests();

            // Deferred inserts are retried only when some edit or annulment was applied or
            // discarded. Otherwise the list is ignored.
            if (any1 | any2)
                RegenerateOperationNumbers(insertedOperations);

            // Payment changes run after operation inserts and edits so that detail ids they refer
            // to can resolve to operations.
            ProcessPendingPaymentsChanges();

            ProcessOperationInvoiceDetailChanges();
            ProcessDocumentOperationNumberConfirmations();
            ProcessLocationManagementChangeRequests();
        }

        private List<ObjectsContainer<OperationType, long, long>> ApplyPendingInserts()
        {
            // Collects inserts that failed but may succeed after edits or annulments change the
            // data.
            var needRegeneration = new List<ObjectsContainer<OperationType, long, long>>();
            foreach (var query in operationPendingCreating)
            {
                var item = query.Value;
                int i = 0;
                Operation operation = null;
                // Passes repeat while GetPending still returns an operation, up to six passes in
                // all. After a successful commit the next pass normally finds nothing and stops.
                do
                {
                    try
                    {
                        operation = Operation.GetPending(item.Value1, item.Value2, item.Value3);
                        if (operation != null)
                            operation.CommitPendingAsSaved();
                    }
                    catch (DbConnectionLostException)
                    {
                        // A lost connection is rethrown, so the whole pass aborts and the queue is
                        // not cleared.
                        throw;
                    }
                    catch (OperationNumberReservationException)
                    {
                        // do nothing, try again, hope the number will be confirmed...
                    }
                    catch (Exception exc)
                    {
                        // When edits or annulments are pending, the failure may be caused by them,
                        // so the insert is deferred instead of annulled.
                        if (operationResults.Count > 0 || operationPendingEditing.Count > 0)
                            needRegeneration.Add(item);
                        else
                        {
                            ErrorHandling.LogException(exc, null, ErrorSeverity.Minor);

                            // The pending operation is reread before annulment, and it is annulled
                            // only if it is still present.
                            operation = Operation.GetPending(item.Value1, item.Value2, item.Value3);
                            if (operation != null)
                            {
                                try
                                {
                                    operation.Annul();
                                    // A user-facing entry is written only when the failure was a
                                    // stock shortage naming an item.
                                    if (exc is InsufficientItemAvailabilityException insufficientItemEx && !string.IsNullOrWhiteSpace(insufficientItemEx.ItemName))
                                    {
                                        string locationOrTypeName = null;
                                        // A location name is preferred over a location type name,
                                        // and either lookup may give null.
                                        if (insufficientItemEx.LocationId != null)
                                            locationOrTypeName = Location.Cache.GetById(insufficientItemEx.LocationId.Value)?.Name;
                                        else if (insufficientItemEx.LocationTypeId != null)
                                            locationOrTypeName = LocationsTag.Cache.GetById(insufficientItemEx.LocationTypeId.Value)?.Name;

                                        string str;
                                        // Transfer-out annulments report the target. Other types
                                        // report type name, date and item name.
                                        if (item.Value1 != OperationType.TransferOutAnnul)
                                            str = string.Format(Translator.GetString(M.Database_DocumentCannotBeInsertedBecauseOfInventory), Translator.GetOperationTypeName(item.Value1), BusinessDomain.GetFormattedDate(operation.Date), insufficientItemEx.ItemName);
                                        else
                                            str = string.Format(Translator.GetString(M.Database_TransferOutAnnulmentCannotBeInsertedBecauseOfInventory), locationOrTypeName ?? M.Database_Unknown_TransferOutTarget);

                                        ApplicationLogEntry.AddNew(str);
                                    }
                                }
                                catch (Exception exc2)
                                {
                                    ErrorHandling.LogException(exc2, null, ErrorSeverity.Minor);
                                    // If even annulment fails, the insert is left for
                                    // regeneration.
                                    needRegeneration.Add(item);
                                }
                            }
                        }
                    }
                } while (i++ < 5 && operation != null);
            }
            // Cleared after all attempts, whether each item was inserted, annulled or deferred.
            operationPendingCreating.Clear();

            return needRegeneration;
        }

        // returns true if any complete edit request was applied or discarded
        private bool ProcessPendingEditRequests()
        {
            // Failed requests waiting for retry. Each holds key, deserialized request, log entry
            // ids, operation type and number.
            var queue = new List<ObjectsContainer<string, OperationEditRequest, long[], OperationType, long>>();
            // Keys to remove from operationPendingEditing once handled.
            var shouldSave = new List<string>();

            foreach (var query in operationPendingEditing)
            {
                var item = query.Value;
                var strings = item.Value3;

                // process only requests whose fragments are all received
                if (strings.Any(x => x == null))
                    continue;

                // If editing became unavailable, the fragments are deleted and the request is
                // dropped.
                if (!DatabaseRegistry.IsPendingEditAvailable(item.Value1))
                {
                    InternalLogEntry.Delete(strings.Select(x => x.Value2).ToArray());
                    shouldSave.Add(query.Key);
                    continue;
                }

                OperationEditRequest request = null;

                // Each request runs in its own transaction.
                using (var transaction = new DbTransaction(BusinessDomain.DataAccessProvider))
                {
                    try
                    {
                        // assemble a complete request from fragments
                        string requestStr = string.Join(string.Empty, strings.Select(x => x.Value1));

                        // deserialize the assembled request from the database
                        request = JsonConvert.DeserializeObject<OperationEditRequest>(requestStr, jsonSerializerSettings);

                        // A null request or operation still leads to the fragments being deleted
                        // below.
                        var operation = request?.Operation;
                        if (operation != null)
                        {
                            // If the document has a saved modification, the edit is not applied
                            // and a log message is written. The fragments are still deleted.
                            if (operation.CheckForSavedModification(true, true))
                                ApplicationLogEntry.AddNew(string.Format(Translator.GetString(M.Database_ModificationOfDocumentCannotBeMerged), Translator.GetOperationTypeName(operation.OperationType), Operation.GetFormattedOperationNumber(operation.Id)));
                            else
                            {
                                // Payments are replaced only when the request carries a list,
                                // while null keeps the current ones.
                                if (request.Payments != null)
                                {
                                    operation.Payments.Clear();
                                    operation.Payments.AddRange(request.Payments);
                                }

                                operation.Commit();
                            }
                        }

                        InternalLogEntry.Delete(strings.Select(x => x.Value2).ToArray());

                        shouldSave.Add(query.Key);
                    }
                    catch (DbConnectionLostException)
                    {
                        // A lost connection aborts the whole pass.
                        throw;
                    }
                    catch (Exception)
                    {
                        // we could not save the document when we made changes
                        queue.Add(new ObjectsContainer<string, OperationEditRequest, long[], OperationType, long>(query.Key, request, strings.Select(x => x.Value2).ToArray(), item.Value1, item.Value2));
                    }
                    // Complete is reached after a handled failure too, so the transaction is
                    // completed either way.
                    transaction.Complete();
                }
            }

            // Retry rounds. If A and B fail first, and A then succeeds but B fails, another round
            // runs. If B fails again with no success in that round, B is logged and its entries
            // deleted.
            var temp = queue;
            bool result = false;

            do
            {
                // Keys saved in the previous round leave the dictionary here, and this marks the
                // result true.
                foreach (var query in shouldSave)
                {
                    operationPendingEditing.Remove(query);
                    result = true;
                }

                queue = new List<ObjectsContainer<string, OperationEditRequest, long[], OperationType, long>>();
                shouldSave.Clear();

                var exceptions = new List<Exception>();
                // Each queued request is committed again in its own transaction.
                foreach (var item in temp)
                {
                    using (var transaction = new DbTransaction(BusinessDomain.DataAccessProvider))
                    {
                        try
                        {
                            item.Value2.Operation.Commit();
                            InternalLogEntry.Delete(item.Value3);
                            shouldSave.Add(item.Value1);
                        }
                        catch (Exception exc)
                        {
                            queue.Add(item);
                            exceptions.Add(exc);
                        }
                        transaction.Complete();
                    }
                }

                // A round with no success and some failures is final, and each remaining failure
                // is logged and discarded.
                if (shouldSave.Count == 0 && queue.Count > 0)
                {
                    for (int i = 0; i < queue.Count; i++)
                    {
                        var item = queue[i];
                        var exc = exceptions[i];

                        ErrorHandling.LogException(exc, null, ErrorSeverity.Minor);

                        InsufficientItemAvailabilityException insufficientItemEx = exc as InsufficientItemAvailabilityException;
                        // The shortage message names operation type, formatted number and item.
                        if (!string.IsNullOrWhiteSpace(insufficientItemEx?.ItemName))
                            ApplicationLogEntry.AddNew(string.Format(Translator.GetString(M.Database_DocumentModificationCannotBeInsertedBecauseOfInventory), Translator.GetOperationTypeName(item.Value4), Operation.GetFormattedOperationNumber(item.Value5), insufficientItemEx.ItemName));

                        // Entries are deleted so the failed edit is not retried in a later pass.
                        InternalLogEntry.Delete(item.Value3);
                    }
                }

                // Another round runs only while some commits succeed and others still fail, since
                // each success may let a remaining commit through.
                temp = queue;
            } while (shouldSave.Count > 0 && queue.Count > 0);

            return result;
        }

        /// <summary>
        /// Annuls each operation queued by the "@@" requests and returns true when at least one was
        /// annulled.
        /// </summary>
        private bool ProcessPendingSwitchDocumentRequests()
        {
            bool any = false;
            if (operationResults.Count > 0)
            {
                foreach (var query in operationResults)
                {
                    var item = query.Value;
                    using (var transaction = new DbTransaction(BusinessDomain.DataAccessProvider))
                    {
                        try
                        {
                            // The operation is looked up by type and number, and a missing one
                            // just has its entry deleted.
                            Operation operation = Operation.GetById(item.Value1, item.Value2);
                            if (operation != null)
                            {
                                // The requesting user is set only when the message gave one above
                                // 0.
                                if (item.Value4 > 0)
                                    operation.LoggedInUserId = item.Value4;
                                // The annulment is attributed to this workstation.
                                operation.WorkstationId = BusinessDomain.CurrentWorkstation.Id;
                                operation.Annul();
                                any = true;
                            }

                            InternalLogEntry.Delete(item.Value3);
                        }
                        catch (DbConnectionLostException)
                        {
                            throw;
                        }
                        catch (Exception exc)
                        {
                            ErrorHandling.LogException(exc, null, ErrorSeverity.Minor);
                            // On failure the error is logged and the entry deleted, so the request
                            // is not retried.
                            InternalLogEntry.Delete(item.Value3);
                        }
                        transaction.Complete();
                    }
                }
                // Cleared only after all items, so a lost connection leaves the queue for the next
                // pass.
                operationResults.Clear();
            }
            return any;
        }

        /// <summary>
        /// Gives deferred inserts one more commit attempt in a transaction, and annuls them when it
        /// fails.
        /// </summary>
        private static void RegenerateOperationNumbers(List<ObjectsContainer<OperationType, long, long>> operationsToRegenerate)
        {
            foreach (var item in operationsToRegenerate)
            {
                using (var transaction = new DbTransaction(BusinessDomain.DataAccessProvider))
                {
                    try
                    {
                        Operation operation = Operation.GetPending(item.Value1, item.Value2, item.Value3);
                        if (operation != null)
                            operation.CommitPendingAsSaved();
                    }
                    catch (DbConnectionLostException)
                    {
                        throw;
                    }
                    catch (Exception exc)
                    {
                        ErrorHandling.LogException(exc, null, ErrorSeverity.Minor);
                        // The pending operation is reread after the failure, and annulment errors
                        // are logged only.
                        var operation = Operation.GetPending(item.Value1, item.Value2, item.Value3);
                        try
                        {
                            if (operation != null)
                                operation.Annul();
                        }
                        catch (Exception exc2)
                        {
                            ErrorHandling.LogException(exc2, null, ErrorSeverity.Minor);
                        }
                    }
                    transaction.Complete();
                }
            }
        }

        /// <summary>
        /// Applies queued payment changes, each in its own transaction, and deletes each handled
        /// entry.
        /// </summary>
        private void ProcessPendingPaymentsChanges()
        {
            foreach (var item in paymentChanges)
            {
                using (var transaction = new DbTransaction(BusinessDomain.DataAccessProvider))
                {
                    try
                    {
                        // When the stored field equals Payment.InvalidationDataType, the entry is
                        // only deleted.
                        if (item.Value3 != Payment.InvalidationDataType)
                        {
                            Payment payment = JsonConvert.DeserializeObject<Payment>(item.Value1, jsonSerializerSettings);
                            if (payment != null)
                            {
                                // An "@" prefix means the rest is a detail id that is resolved to
                                // an operation id.
                                if (item.Value3.StartsWith("@"))
                                {
                                    long? opId = Operation.GetIdByDetailId(Convert.ToInt64(item.Value3.Substring(1)));
                                    // -3 skips the item. Complete is not reached and the log entry
                                    // is kept.
                                    if (opId == -3)
                                        continue;
                                    if (opId == null)
                                        payment.OperationType = payment.OperationType + 2000;
                                    payment.OperationId = opId ?? -3;
                                }
                                payment.CommitChanges(false);
                            }
                        }

                        InternalLogEntry.Delete(item.Value2);
                    }
                    catch (DbConnectionLostException)
                    {
                        throw;
                    }
                    catch (Exception exc)
                    {
                        ErrorHandling.LogException(exc, null, ErrorSeverity.Minor);
                        // Failures are logged and the entry deleted, so the change is not retried.
                        InternalLogEntry.Delete(item.Value2);
                    }
                    transaction.Complete();
                }
            }
            paymentChanges.Clear();
        }

        private void ProcessOperationInvoiceDetailChanges()
        {
            foreach (var item in operationInvoiceDetailChanges)
            {
                using (var transaction = new DbTransaction(BusinessDomain.DataAccessProvider))
                {
                    try
                    {
                        // Each payload is a payment whose stored counterpart must exist and have
                        // the same operation type.
                        Payment payment = JsonConvert.DeserializeObject<Payment>(item.Value.Value1, jsonSerializerSettings);
                        if (payment != null)
                        {
                            Payment actualPayment = Payment.GetById(payment.Id);
                            // A missing stored payment skips the item. Complete is not reached and
                            // the log entry is kept.
                            if (actualPayment == null)
                                continue;
                            // With a differing operation type nothing is committed, but the entry
                            // is still deleted.
                            if (actualPayment.OperationType == payment.OperationType)
                                payment.CommitChanges(true);
                        }

                        InternalLogEntry.Delete(item.Value.Value2);
                    }
                    catch (DbConnectionLostException)
                    {
                        throw;
                    }
                    catch (Exception exc)
                    {
                        ErrorHandling.LogException(exc, null, ErrorSeverity.Minor);
                        InternalLogEntry.Delete(item.Value.Value2);
                    }
                    transaction.Complete();
                }
            }
            operationInvoiceDetailChanges.Clear();
        }

        private void ProcessDocumentOperationNumberConfirmations()
        {
            foreach (var item in documentOperationNumberChanges)
            {
                using (var transaction = new DbTransaction(BusinessDomain.DataAccessProvider))
                {
                    try
                    {
                        // The detail id is resolved to the operation that now owns it.
                        long? retrievedOpId = Operation.GetIdByDetailId(item.Value.Value1);
                        // -3 skips the item. Complete is not reached and the entry is kept.
                        if (retrievedOpId == -3)
                            continue;
                        // Only a positive id is written to the document. Null or another
                        // non-positive value just deletes the entry.
                        if (retrievedOpId > 0)
                            InvoiceBase.SetOperationNumberForDocumentId(item.Key, retrievedOpId.Value);

                        InternalLogEntry.Delete(item.Value.Value2);
                    }
                    catch (DbConnectionLostException)
                    {
                        throw;
                    }
                    catch (Exception exc)
                    {
                        ErrorHandling.LogException(exc, null, ErrorSeverity.Minor);

                        InternalLogEntry.Delete(item.Value.Value2);
                    }
                    transaction.Complete();
                }
            }
            // Cleared even for skipped items, whose entries remain for the next rebuild.
            documentOperationNumberChanges.Clear();
        }

        private void ProcessLocationManagementChangeRequests()
        {
            if (locationManagementsChanges.Count > 0)
            {
                // When the permission check fails, nothing is applied, and the entries stay in the
                // log for a later pass.
                if (CanProcessManagementChangeRequests())
                {
                    foreach (var item in locationManagementsChanges)
                    {
                        using (var transaction = new DbTransaction(BusinessDomain.DataAccessProvider))
                        {
                            // Each change and its entry deletion share one transaction.
                            SetManagingReplicaForLocation(item.Value.Value1, item.Value.Value2);
                            InternalLogEntry.Delete(item.Value.Value3);
                            // Clearing the map after each change makes the next read refetch it
                            // and rebuild the local set.
                            transaction.Complete();
                        }
                        // reload locations management
                        locationsManagement = null;
                    }
                }
            }
            // Cleared in both cases, since CheckForPendingOperations can reread any entries that
            // are still there.
            locationManagementsChanges.Clear();
        }

        public void EnablePendingOperationsProcessing()
        {
            // Lets the next CheckForPendingOperations load work from the database.
            handlingPendingOperations = true;
        }

        public void DisablePendingOperationsProcessing()
        {
            // The next CheckForPendingOperations will only empty the queues.
            handlingPendingOperations = false;
        }

        #endregion
    }
}
