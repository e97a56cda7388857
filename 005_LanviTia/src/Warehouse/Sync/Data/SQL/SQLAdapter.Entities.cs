using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using Warehouse.Data;
using Warehouse.Data.SQL;
using DataProvider = Warehouse.Data.SQL.DataProvider;
using Warehouse.Business;
using Warehouse.Business.Operations;
using Warehouse.Sync.Common;
using Warehouse.Business.Entities;

namespace Warehouse.Sync.Data.SQL
{
    /// <summary>
	/// Base class for all SQL synchronizing adapters: client, web and server.
	/// Methods (and their parameters) are implemented exactly as the <see cref="ISyncAdapter"/> interface prescribes.
	/// </summary>
	internal abstract partial class DatabaseAdapter<TProvider, TProvisioner> where TProvider : DataProvider where TProvisioner : Provisioner
	{
		#region Changes

        /// <summary>
        /// Gets a "package" of at least batchSize changes (usually several changes above batchSize for the same object is taken in one package).
        /// The changes are in backward order (id from high to low) so this method is suitable for getting server-side changes and also client-side when fromServer is false.
        /// </summary>
        /// <param name="firstId">The database unique identifier of the change from which to start (on desc) taking changes.</param>
        /// <param name="batchSize">>Minimum number of changes to be taken.</param>
        /// <returns>The change package for sync (sorted from the highest id to the lowest).</returns>
        /// <seealso cref="ISyncAdapter.GetChangeSet"/>
        public ChangeSet GetChangeSet(long firstId, int batchSize)
        {
            // Pending operations are committed first so their tracking rows are part of the change
            // set.
            CommitPendingOperations();

            return new ChangeSet(GetChangeItems(firstId, batchSize));
        }

        private List<SQLChangeItem> GetChangeItems(long firstId, int batchSize)
        {
            // Rows come in ascending Id order, starting at firstId inclusive, with at most
            // batchSize rows.
            var changes = db.ExecuteList<SQLChangeItem>(
                string.Format(CultureInfo.InvariantCulture,
                              "SELECT * FROM tracking WHERE Id >= @start ORDER BY Id LIMIT {0}", batchSize),
                new DbParam("start", firstId));
            return changes;
        }

        /// <summary>
		/// Searches the database for current values (entities) of the given changes and returns them as an entity set.
		/// </summary>
		/// <param name="changes">The changes collection for working in batch mode.</param>
		/// <returns>The corresponding entity set.</returns>
		/// <seealso cref="ISyncAdapter.GetEntities"/>
		public EntitySet GetEntities(IList<ChangeItem> changes)
		{
            var orphanMains = new List<EntityItem>();

            // Get items from business objects
            Dictionary<string, EntityItem> entityLookup = new Dictionary<string, EntityItem>();
            foreach (var tableGroup in changes.Where(c => c.ChangeType != ChangeType.HardDelete).GroupBy(e => e.Table))
            {
                // Tables in neither registry are skipped. Their changes then find no lookup entry
                // and produce no entity below.
                var trackedTable = (DatabaseRegistry.TrackedTables[tableGroup.Key] ?? DatabaseRegistry.SystemTables[tableGroup.Key]);
                if (trackedTable == null)
                    continue; // Not relavant to sync framework

                int i = 0;
                // ToList runs the select once, so the parameters are named id0, id1, … in order.
                // Enumerating the lazy query again would continue the numbering.
                var idParams = tableGroup.Select(item => new DbParam("id" + i++, item.IdValue)).ToList();

                if (db.MaxParams != null)
                {
                    // The ids are split into chunks of MaxParams. Example: with MaxParams 1000,
                    // 2500 ids give queries of 1000, 1000 and 500, and the next empty chunk ends
                    // the loop.
                    for (int skip = 0; ; skip += db.MaxParams.Value)
                    {
                        var skippedIdParams = idParams.Skip(skip).Take(db.MaxParams.Value).ToList();
                        if (skippedIdParams.Count == 0)
                        {
                            break;
                        }
                        GetEntitiesLookup(trackedTable, entityLookup, skippedIdParams);
                    }
                }
                else
                {
                    GetEntitiesLookup(trackedTable, entityLookup, idParams);
                }
            }

            // Build entity set by adding matching objects from raw DB set
            EntitySet result = new EntitySet();
            foreach (var item in changes)
            {
                // A hard delete needs no row, so its entity is built from the change itself.
                if (item.ChangeType == ChangeType.HardDelete)
                {
                    result.Entities.Add(new EntityItem(item));
                }
                else 
                {
                    EntityItem entity;
                    // The key must match the "table:id" key built in GetEntitiesLookup. A change
                    // whose row no longer exists is dropped from the result.
                    if (entityLookup.TryGetValue(item.Table + ":" + item.IdValue, out entity))
                    {
                        // Make sure the checkin update value is item.ChangeType (can be hard delete if same entity had soft delete before)
                        entity.ChangeType = item.ChangeType;

                        // It was returned, doesn't mean it was enabled for sync
                        if (entity.Invalid)
                        {
                            // The Invalid flag is cleared before serialization. The collected
                            // entities have their rows rewritten after the loop.
                            orphanMains.Add(entity);
                            entity.Invalid = false;
                        }

                        // Several changes to the same row share one EntityItem. It is added once
                        // per change and ends with the ChangeType of the last of those changes.
                        result.Entities.Add(entity);
                    }
                }
            };

            // Fix parent-child relations for entities whose objects were not available to sync

            UpdateInvalidEntities(orphanMains);
			
			return result;
		}

        private void GetEntitiesLookup(TableDescriptor table, Dictionary<string, EntityItem> entityLookup, List<DbParam> idParams)
        {
            List<DbParam> replacedIdParams = new List<DbParam>();
            StringBuilder paramBuilder = new StringBuilder();
            foreach (var idParam in idParams)
            {
                string inlineValue;
                // Parameters the provider cannot inline are passed with the reader. The text
                // appended to the IN list comes from TryGetInlinedParameter in both cases.
                if (!db.TryGetInlinedParameter(idParam, out inlineValue))
                {
                    replacedIdParams.Add(idParam);
                }

                if (paramBuilder.Length > 0)
                {
                    paramBuilder.Append(",");
                }
                paramBuilder.Append(inlineValue);
            }

            // Get entities
            using (var r = db.ExecuteReader(string.Format("SELECT * FROM {0} WHERE {1} IN ({2})", table.Table, table.IdField, paramBuilder), replacedIdParams.ToArray()))
            {
                while (r.Read())
                {
                    var e = new EntityItem(r, table.Table) {IdField = table.IdField};
                    e.FixValuesBeforeSerialization();
                    // Dictionary.Add throws if a second row with the same table and id is loaded
                    // into the same lookup.
                    entityLookup.Add(e.Table + ":" + e.IdValue, e);
                }
            }
        }

        /// <summary>
        /// Gets database entities for all unprocessed changes.
        /// </summary>
        /// <param name="cursor">Entity set cursor position.</param>
        /// <param name="batchSize">Amount of entities to return.</param>
        /// <param name="progress">Header progress.</param>
        /// <returns>Entities, no tracking information.</returns>
        public EntitySet GetAllEntities(EnumerationCursor cursor, int batchSize, double progress)
        {
            if (string.IsNullOrEmpty(cursor.CurrentTable))
            {
                // An empty cursor starts at the first tracked table; First throws if the registry
                // is empty.
                cursor.CurrentTable = DatabaseRegistry.TrackedTables.First().Table;
            }
            EntitySet result = new EntitySet();
            while (result.Entities.Count < batchSize)
            {
                TableDescriptor tableDescriptor = DatabaseRegistry.TrackedTables[cursor.CurrentTable];
                // A table found only in SystemTables is read the same way. When moving on, system
                // tables that do not exist in this database are skipped.
                bool DBOnly = false;
                if (tableDescriptor == null)
                {
                    tableDescriptor = DatabaseRegistry.SystemTables[cursor.CurrentTable];
                    DBOnly = true;
                }
                if (tableDescriptor == null)
                {
                    break;
                }

                // This is keyset paging: rows after the cursor id in id order, limited to the room
                // left in the batch. Example: batchSize 500 with 120 already collected gives LIMIT
                // 380.
                var commandText = string.Format("SELECT * FROM {0}{1} ORDER BY `{2}` LIMIT {3}",
                    cursor.CurrentTable,
                    string.IsNullOrEmpty(cursor.CurrentId) ? string.Empty : string.Format(" WHERE {0} > @id", tableDescriptor.IdField),
                    tableDescriptor.IdField,
                    batchSize - result.Entities.Count);
                var dbParams = new List<DbParam>();
                if (!string.IsNullOrEmpty(cursor.CurrentId))
                {
                    dbParams.Add(new DbParam("id", cursor.CurrentId));
                }

                List<EntityItem> invalid = new List<EntityItem>();
                bool unreplicableFound = false;
                string lastId = null;
                using (var r = db.ExecuteReader(commandText, dbParams.ToArray()))
                {
                    while (r.Read())
                    {
                        var entity = new EntityItem(r, cursor.CurrentTable) { IdField = tableDescriptor.IdField, ChangeType = ChangeType.Insert };
                        // lastId advances even for rows that are skipped, so paging moves past
                        // unreplicable rows.
                        lastId = entity.IdValue;
                        if (!CheckEntityReplicable(entity))
                        {
                            unreplicableFound = true;
                            continue;
                        }
                        if (entity.Invalid)
                        {
                            invalid.Add(entity);
                            entity.Invalid = false;
                        }

                        entity.FixValuesBeforeSerialization();
                        result.Entities.Add(entity);
                    }
                }

                UpdateInvalidEntities(invalid);

                if (result.Entities.Count < batchSize)
                {
                    // Skipped rows can make a page short while more rows remain. The same table is
                    // read again from the last id seen instead of moving on.
                    if (unreplicableFound)
                    {
                        cursor.CurrentId = lastId;
                    }
                    else
                    {
                        // This advances to the next table in the same registry. When the current
                        // table is the last one, CurrentTable stays null and enumeration finishes.
                        bool isIndexed = false;
                        foreach (var trackedTable in DBOnly ? DatabaseRegistry.SystemTables : DatabaseRegistry.TrackedTables)
                        {
                            if (isIndexed)
                            {
                                if (DBOnly && !db.GetAllTables().Any(t => string.Equals(t, trackedTable.Table, StringComparison.CurrentCultureIgnoreCase)))
                                {
                                    continue;
                                }
                                cursor.CurrentTable = trackedTable.Table;
                                cursor.CurrentId = null;
                                break;
                            }
                            else if (trackedTable.Table == cursor.CurrentTable)
                            {
                                isIndexed = true;
                                cursor.CurrentTable = null;
                            }
                        }
                    }
                }
                if (cursor.CurrentTable == null)
                {
                    break; // no more tables with data
                }
            }
            if (cursor.CurrentTable == null)
            {
                cursor.CurrentId = null;
                cursor.Finished = true;
            }
            else
            {
                // The resume point is the id of the last returned entity. When the last read ended
                // in skipped rows, those rows are read and skipped again on the next call.
                cursor.CurrentId = result.Entities.Last().IdValue;
            }
            result.Cursor = cursor;

            return result;
        }

        private void UpdateInvalidEntities(List<EntityItem> invalid)
        {
            // Fix invalid parent-child relations
            foreach (var entity in invalid)
            {
                var parameters = new List<DbParam>();
                // Every non-id column is rewritten with the entity's current values. The id is
                // still added as a parameter by GetSetStatement and binds the WHERE clause.
                db.ExecuteNonQuery(string.Format("UPDATE {1} {0} WHERE `{2}` = @{2}", GetSetStatement(entity, parameters, true), entity.Table, CheckIdentifier(entity.IdField)), parameters.ToArray());
            }
        }

        private static bool CheckEntityReplicable(EntityItem entity)
        {
            if (entity.Table == "configuration" || entity.Table == "operations" || entity.Table == "cashbook")
            {
                object userId;
                // Only configuration, operations and cashbook rows are checked. Rows without a
                // UserID value stay replicable.
                if (entity.Values.TryGetValue("UserID", out userId) && Convert.ToInt64(userId) == NONREPLICATED_USER_ID)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Update logic

        public void SaveEntities(IList<EntityItem> entities, bool trackChanges, bool fixRelations, double progress, bool async)
        {
            if (async)
            {
                // In the async case the save is queued on DataHelper. The sync path first waits
                // for any queued save, so saves are applied in order.
                DataHelper.StartAsyncCommand(() => { SaveEntities(entities, trackChanges, fixRelations); });
            }
            else
            {
                DataHelper.WaitAsyncCommandFinished();
                SaveEntities(entities, trackChanges, fixRelations);
            }
        }
        private void SaveEntities(IList<EntityItem> entities, bool trackChanges, bool fixRelations)
        {
            // Performance
            bool? useLots = null;
            EntityItem lastEntity = null;

            // Save changes and fix relations
            using (DbTransaction dbt = new DbTransaction(db, IsolationLevel.ReadCommitted))
            {
                try
                {
                    if (trackChanges)
                    {
                        // The tracking mode holds for the whole transaction. The finally block
                        // always re-enables tracking, even when trackChanges was false.
                        db.EnableTracking();
                    }
                    else
                    {
                        db.DisableTracking();
                    }
                    // Get the IDs that still exist inside the database, grouped by table
                    var existingIdsGrouping = new Dictionary<string, HashSet<string>>();
                    foreach (var tableGrouping in entities.GroupBy(e => e.Table))
                    {
                        var idParams = new List<DbParam>();
                        int i = 0;
                        // The id field is taken from the table's group, so every entity of one
                        // table must carry the same IdField.
                        string idField = null;
                        foreach (var entity in tableGrouping)
                        {
                            idParams.Add(new DbParam("id" + i++, entity.IdValue));
                            idField = entity.IdField;
                        }
                        List<object> ids;
                        if (db.MaxParams != null)
                        {
                            ids = new List<object>();
                            for (int skip = 0; ; skip += db.MaxParams.Value)
                            {
                                var skippedIdParams = idParams.Skip(skip).Take(db.MaxParams.Value).ToArray();
                                if (skippedIdParams.Length == 0)
                                {
                                    break;
                                }
                                ids.AddRange(
                                    db.ExecuteList<object>(
                                        string.Format("SELECT `{1}` FROM {0} WHERE `{1}` IN ({2})", CheckIdentifier(tableGrouping.Key),
                                                      CheckIdentifier(idField), string.Join(",", skippedIdParams.Select(p => "@" + p.ParameterName).ToArray())),
                                        skippedIdParams));
                            }
                        }
                        else
                        {
                            ids = db.ExecuteList<object>(
                                string.Format("SELECT `{1}` FROM {0} WHERE `{1}` IN ({2})", CheckIdentifier(tableGrouping.Key),
                                              CheckIdentifier(idField), string.Join(",", idParams.Select(p => "@" + p.ParameterName).ToArray())),
                                idParams.ToArray());
                        }
                        existingIdsGrouping[tableGrouping.Key] = new HashSet<string>(ids.Select(id => id.ToString()));
                    }

                    // Group into inserts
                    var inserts = new List<ObjectsContainer<string, string, List<List<DbParam>>, List<EntityItem>>>(); // Table, Columns, ParameterSets (list of), Entities
                    var insertedTablesAndIds = new HashSet<string>(); // Concatenation string of tableName+"|"+entityId
                    foreach (var item in entities)
                    {
                        var trackedTable = (DatabaseRegistry.TrackedTables[item.Table] ?? DatabaseRegistry.SystemTables[item.Table]);
                        if (trackedTable == null)
                            continue; // Not relavant to sync framework

                        var idParam = new DbParam("id", item.IdValue);
                        if (item.ChangeType == ChangeType.HardDelete)
                        {
                            // Hard delete actually deletes the row in the database (also valid for soft delete actions on already orphaned rows)

                            // Treat special delete logic (remove some child objects or secondary data)
                            if (item.Table == "operations")
                            {
                                BeforeOperationDelete(item, ref useLots, trackChanges, db);
                            }

                            // Deletes and updates run in entity order, but inserts wait until
                            // after this loop. A delete of a row that this same batch inserts
                            // therefore runs before that insert.
                            db.ExecuteNonQuery(string.Format("DELETE FROM {0} WHERE `{1}` = @id", item.Table, CheckIdentifier(item.IdField)), idParam);
                        }
                        else
                        {
                            // Fix values after deserialization before processing
                            FixValuesAfterDeserialization(item);

                            var parameters = new List<DbParam>();
                            if (existingIdsGrouping[item.Table].Contains(item.IdValue))
                            {
                                // Update
                                long lastAccount = -1;
                                if (item.Table == "operations")
                                {
                                    // The account is read before the update so
                                    // AfterOperationInsertOrUpdate can compare old and new.
                                    // Inserted operations get -1 instead.
                                    lastAccount = db.ExecuteScalar<long>("SELECT Acct FROM operations WHERE ID = @id", idParam);
                                }

                                bool customIdGeneration = trackedTable.CustomIdGeneration;

                                // The id column is left out of SET unless the table generates its
                                // own ids.
                                db.ExecuteNonQuery(string.Format("UPDATE {1} {0} WHERE `{2}` = @{2}", GetSetStatement(item, parameters, !customIdGeneration), item.Table, CheckIdentifier(item.IdField)), parameters.ToArray());

                                if (item.Table == "store" && item.ChangeType == ChangeType.Update)
                                {
                                    AfterStoreUpdate(item, trackChanges, db);
                                }
                                else if (item.Table == "operations")
                                {
                                    AfterOperationInsertOrUpdate(item, ref useLots, trackChanges, lastAccount, db);
                                }
                                else if (item.Table == "internallog" && item.ChangeType == ChangeType.Insert)
                                {
                                    AfterInternalLogInsert(item);
                                }
                            }
                            else
                            {
                                // Insert
                                if (item.Table == "store")
                                {
                                    BeforeStoreInsert(item);
                                }
                                // Only the first occurrence of a table and id pair is inserted;
                                // later duplicates in the batch are dropped.
                                if (insertedTablesAndIds.Contains(item.Table + "|" + item.IdValue))
                                {
                                    continue; // Already marked for insertion by the source duplicate change atom
                                }

                                // Group into inserts
                                var columnsStatement = GetColumnsStatement(item, parameters);
                                // Inserts are grouped by table and exact column list, so each
                                // BulkInsert gets parameter sets of one shape. The same columns
                                // listed in a different order form a separate group.
                                var insertContainer = inserts.FirstOrDefault(p => p.Value1 == item.Table && p.Value2 == columnsStatement);
                                if (insertContainer == null)
                                {
                                    insertContainer = new ObjectsContainer<string, string, List<List<DbParam>>, List<EntityItem>>
                                    {
                                        Value1 = item.Table,
                                        Value2 = columnsStatement,
                                        Value3 = new List<List<DbParam>>(),
                                        Value4 = new List<EntityItem>()
                                    };
                                    inserts.Add(insertContainer);
                                }
                                insertContainer.Value3.Add(parameters);
                                insertContainer.Value4.Add(item);

                                insertedTablesAndIds.Add(item.Table + "|" + item.IdValue);
                            }
                        }

                        // Remember the last processed entity
                        lastEntity = item;
                    }

                    // Process inserts
                    if (inserts.Count > 0)
                    {
                        // The auto-id trigger and identity insert are switched off only around the
                        // bulk inserts, so rows keep the ids they arrived with.
                        DisableAutoIdTrigger();
                        foreach (var insertContainer in inserts)
                        {
                            var tableName = insertContainer.Value1;
                            var tableDescriptor = (DatabaseRegistry.TrackedTables[tableName] ?? DatabaseRegistry.SystemTables[tableName]);
                            if (!tableDescriptor.CustomIdGeneration)
                            {
                                db.EnableIdInsert(tableName);
                            }

                            db.BulkInsert(tableName, insertContainer.Value2, insertContainer.Value3);
                            
                            if (!tableDescriptor.CustomIdGeneration)
                            {
                                db.DisableIdInsert(tableName);
                            }
                        }
                        EnableAutoIdTrigger();
                    }

                    // Fix item and location availabilities if needed
                    if (fixRelations)
                    {
                        // Availability fixes run after the bulk inserts so new goods and locations
                        // already exist. Hard-deleted entities are passed too, and their store
                        // rows are removed.
                        foreach (EntityItem entity in entities)
                        {
                            switch (entity.Table)
                            {
                                case "goods":
                                    FixItemsAvailability(new DbParam("id", entity.IdValue), entity.ChangeType, ref useLots);
                                    break;
                                case "objects":
                                    FixLocationAvailability(new DbParam("id", entity.IdValue), entity.ChangeType, ref useLots);
                                    break;
                            }
                        }
                    }

                    // Post-insert processing and cache invalidation
                    foreach (var insertContainer in inserts)
                    {
                        var tableName = insertContainer.Value1;
                        switch (tableName)
                        {
                            case "operations":
                                foreach (var insertedEntity in insertContainer.Value4)
                                {
                                    AfterOperationInsertOrUpdate(insertedEntity, ref useLots, trackChanges, -1, db);
                                }
                                break;
                            case "internallog":
                                foreach (var insertedEntity in insertContainer.Value4)
                                {
                                    AfterInternalLogInsert(insertedEntity);
                                }

                                break;
                        }
                    }
                    // Caches are invalidated before the commit, so a reload triggered from here
                    // may still run before the changes are committed.
                    InvalidateCaches(entities);

                    if (lastEntity != null)
                    {
                        // Mark as initialized if a non-mandatory entity got synced
                        if (!(DatabaseRegistry.TrackedTables[lastEntity.Table] ?? DatabaseRegistry.SystemTables[lastEntity.Table]).IsMandatory && !GetReplicaInitialized())
                        {
                            SetReplicaInitialized(true);
                        }
                    }

                    dbt.Complete();
                }
                finally
                {
                    db.EnableTracking();
                }
            }
        }

        protected virtual void FixValuesAfterDeserialization(EntityItem item)
        {
            item.FixValuesAfterDeserialization(true);
        }

        private void InvalidateCaches(IList<EntityItem> entities)
        {
            foreach (var table in entities.Select(e => e.Table).Distinct())
            {
                switch (table)
                {
                    case "configuration":
                        configChanged = true;
                        // Resetting the read time forces the replica id to be read from the
                        // database again. Synced configuration rows may have removed this
                        // replica's own bookkeeping, which is restored below.
                        thisReplicaIdLastRead = DateTime.MinValue;
                        // Passing true lets a lost connection abort the save instead of rewriting
                        // the replica id.
                        if (GetReplicaId(true) == null)
                        {
                            // Must be able to identify, so if deleted, write the latest known valid Guid to the table
                            SetReplicaId(thisReplicaIdLastValid);
                        }
                        int offset, step;
                        bool useBigIds;
                        if (GetProvisioningInfo(out offset, out step, out useBigIds) == null)
                        {
                            // Bug fix for entities being provisioned but provisioning info row missing
                            SetProvisioningInfo(thisReplicaOffset, thisReplicaStep, thisReplicaUseBigIds);
                        }
                        if (GetLastSyncTickCount() < 0)
                        {
                            SetLastSyncTickCount(GetLastValidSyncTickCount());
                        }
                        // Clearing the cache makes GetReplicaInitialized read the flag from the
                        // database again.
                        replicaInitialized = null; // reload this
                        break;

                    case "customconfig":
                        // Each category is refreshed once. A row without a category forces a full
                        // refresh instead.
                        foreach (var refreshCategory in entities.Where(e => e.Table == "customconfig").Select(e =>
                            {
                                object val;
                                if (e.Values.TryGetValue("Category", out val) && val != null)
                                {
                                    return val.ToString();
                                }
                                        return null;
                            }).Distinct())
                        {
                            if (refreshCategory != null)
                            {
                                CustomConfig.EnqueueRefreshRequest(refreshCategory);
                            }
                            else
                            {
                                // Need to refresh everything
                                CustomConfig.LastRefreshRequest = DateTime.Now;
                            }
                        }
                        break;

                    case "goods":
                        Item.Cache.ClearRequest(true);
                        break;

                    case "goodsgroups":
                        ItemsGroup.Cache.ClearRequest(true);
                        break;

                    case "goodsimages":
                        ItemImage.Cache.ClearRequest(true);
                        break;

                    case "goodsproperties":
                        ItemProperty.Cache.ClearRequest(true);
                        break;

                    case "goodstags":
                        ItemsTag.Cache.ClearRequest(true);
                        ItemsTag.ConnectionCache.ClearRequest(true);
                        break;
                    case "goodstagsgoods":
                    case "goodstagsgroups":
                        ItemsTag.ConnectionCache.ClearRequest(true);
                        break;

                    case "localizations":
                        LocalizationSet.Cache.Clear(true);
                        break;

                    case "objects":
                        Location.Cache.ClearRequest(true);
                        // The managing replica map is rebuilt because location rows changed.
                        ReloadLocationsManagement();
                        break;

                    case "objectsimages":
                        LocationImage.Cache.ClearRequest(true);
                        break;

                    case "objectsproperties":
                        LocationsProperty.Cache.ClearRequest(true);
                        break;

                    case "objectsgroups":
                        LocationsGroup.Cache.ClearRequest(true);
                        break;

                    case "objectstags":
                        LocationsTag.Cache.ClearRequest(true);
                        LocationsTag.ConnectionCache.ClearRequest(true);
                        break;
                    case "objectstagsobjects":
                    case "objectstagsgroups":
                        LocationsTag.ConnectionCache.ClearRequest(true);
                        break;

                    case "operations":
                        var operTypes = new HashSet<OperationType>(entities.Where(e => e.Table == "operations").Select(e =>
                        {
                            object v;
                            // Operations without OperType are collected as -1.
                            return e.Values.TryGetValue("OperType", out v) ? (OperationType)Convert.ToInt32(v) : (OperationType)(-1);
                        }).Distinct());
                        // Cache clearing for operations runs in the background. The captured set
                        // is not changed after this point.
                        DataHelper.FireAndForget(() =>
                        {
                            if (operTypes.Contains(OperationType.COMPLEX)
                                || operTypes.Contains(OperationType.COMPLEXSALE)
                                || operTypes.Contains(OperationType.COMPLEXSALEDETAILED)
                                || operTypes.Contains(OperationType.COMPLEXSALEDETAILED_LOCKED)
                                || operTypes.Contains(OperationType.COMPLEXSALE_LOCKED)
                                || operTypes.Contains(OperationType.COMPLEX_LOCKED)
                            )
                            {
                                ComplexRecipe.Cache.ClearRequest();
                            }
                            if (operTypes.Contains(OperationType.PROMOTIONDESCRIPTION)
                                || operTypes.Contains(OperationType.PROMOTIONDESCRIPTION_LOCKED)
                                || operTypes.Contains(OperationType.UNPROMOTION_LOCKED)
                            )
                            {
                                PromotionDescription.Cache.ClearRequest(true);
                            }
                            Operation.OnExternalChange(operTypes);
                        });
                        break;

                    case "partners":
                        Partner.Cache.ClearRequest(true);
                        break;

                    case "partnersimages":
                        PartnerImage.Cache.ClearRequest(true);
                        break;

                    case "partnersproperties":
                        PartnerProperty.Cache.ClearRequest(true);
                        break;

                    case "partnersgroups":
                        PartnersGroup.Cache.ClearRequest(true);
                        break;

                    case "partnerstags":
                        PartnersTag.Cache.ClearRequest(true);
                        PartnersTag.ConnectionCache.ClearRequest(true);
                        break;
                    case "partnerstagspartners":
                    case "partnerstagsgroups":
                        PartnersTag.ConnectionCache.ClearRequest(true);
                        break;

                    case "paymenttypes":
                        PaymentType.Cache.ClearRequest(true);
                        break;

                    case "pricerules":
                        PriceRule.Cache.ClearRequest(true);
                        break;

                    case "users":
                        User.Cache.ClearRequest(true);
                        break;

                    case "usersimages":
                        UserImage.Cache.ClearRequest(true);
                        break;

                    case "usersproperties":
                        UserProperty.Cache.ClearRequest(true);
                        break;

                    case "usersgroups":
                        UsersGroup.Cache.ClearRequest(true);
                        break;

                    case "userstags":
                        UsersTag.Cache.ClearRequest(true);
                        UsersTag.ConnectionCache.ClearRequest(true);
                        break;
                    case "userstagsusers":
                    case "userstagsgroups":
                        UsersTag.ConnectionCache.ClearRequest(true);
                        break;

                    case "vatgroups":
                        VATGroup.Cache.ClearRequest(true);
                        break;

                    case "workstations":
                        Workstation.Cache.ClearRequest(true);
                        break;

                    case "workstationsgroups":
                        WorkstationsGroup.Cache.ClearRequest(true);
                        break;
                }
            }
        }

        protected virtual void EnableAutoIdTrigger()
        {
            // This MySQL user variable disables autoid setting trigger for insert statements
            // No attempt is made to restore the value: don't use a transaction with that other than right below

            db.ExecuteNonQuery("SET @DISABLE_AUTOID_TRIGER=0");
        }
        /// <summary>
        /// This must be paired with EnableAutoIdTrigger on the same connection.
        /// </summary>
        protected virtual void DisableAutoIdTrigger()
        {
            db.ExecuteNonQuery("SET @DISABLE_AUTOID_TRIGER=1");
        }

	    private static string CheckIdentifier(string name)
	    {
	        // Identifiers are formatted into SQL text, so only word characters are accepted. \z
	        // rejects a trailing newline that $ would allow.
	        if (string.IsNullOrEmpty(name) || !Regex.IsMatch(name, @"^\w+\z"))
	        {
	            throw new ArgumentException(string.Format("Invalid column or table name: {0}", name));
	        }
	        return name;
	    }

	    private string GetSetStatement(EntityItem item, List<DbParam> pars, bool skipIdField = false)
	    {
	        StringBuilder statement = new StringBuilder();
	        foreach (var kvp in item.Values)
	        {
	            CheckIdentifier(kvp.Key);
	            pars.Add(new DbParam(kvp.Key, kvp.Value));
	            // The parameter is added before the id column is skipped, because callers bind
	            // @IdField in their WHERE clause. Example: Values {ID: 5, Name: "x"} with IdField
	            // ID gives " SET `Name` = @Name" with parameters ID and Name.
	            if (skipIdField && kvp.Key == item.IdField)
	            {
	                continue;
	            }
	            // The leading space matters because callers format it directly after the table
	            // name.
	            statement.Append(statement.Length == 0 ? " SET " : ", ");
	            statement.AppendFormat("`{0}` = @{0}", kvp.Key);
	        }
	        return statement.ToString();
	    }
	    private string GetColumnsStatement(EntityItem item, List<DbParam> pars = null, bool skipIdField = false)
	    {
            StringBuilder statement = new StringBuilder();
            foreach (var kvp in item.Values)
            {
                CheckIdentifier(kvp.Key);
                if (pars != null)
                {
                    pars.Add(new DbParam(kvp.Key, kvp.Value));
                }
                if (skipIdField && kvp.Key == item.IdField)
                {
                    continue;
                }
                if (statement.Length > 0)
                {
                    statement.Append(", ");
                }
                // Columns follow the enumeration order of Values. The resulting string is also the
                // grouping key for bulk inserts.
                statement.AppendFormat("`{0}`", kvp.Key);
            }
            return statement.ToString();
        }

        private void BeforeStoreInsert(EntityItem item)
        {
            // Make Qtty zero if it is not set
            object v;
            // A missing Qtty and an explicit null are both replaced by zero.
            if (!item.Values.TryGetValue("Qtty", out v) || v == null)
            {
                item.Values["Qtty"] = 0d;
            }
        }
        private void FixItemsAvailability(DbParam id, ChangeType changeType, ref bool? useLots)
        {
            // Fix when in pick list lot mode
            if (useLots == null)
                useLots = GetUsesLots();
            if (useLots == true)
                return;

            if (changeType == ChangeType.HardDelete)
            {
                // Delete stock items for that item though (don't delete the object location because then there will be no link anyway)
                db.ExecuteNonQuery("DELETE FROM store WHERE GoodID = @id", id);
            }
            else
            {
                // Create/restore positions for that item if not existing
                db.ExecuteNonQuery(@"
                    INSERT INTO store (ObjectID, GoodID, Qtty, Price, Lot, LotID, LotOrder)
                    SELECT ID, @id, 0, 0, ' ', 1, 1
                    FROM objects
                    WHERE ID NOT IN (SELECT ObjectID FROM store WHERE GoodID = @id)", id);
            }
        }
        private void FixLocationAvailability(DbParam id, ChangeType changeType, ref bool? useLots)
        {
            // Fix when in pick list lot mode
            if (useLots == null)
                useLots = GetUsesLots();
            if (useLots == true)
                return;

            if (changeType == ChangeType.HardDelete)
            {
                // Delete stock items for that object though (don't delete the item location because then there will be no link anyway)
                db.ExecuteNonQuery("DELETE FROM store WHERE ObjectID = @id", id);
            }
            else
            {
                // Create/restore positions for that object if not existing
                db.ExecuteNonQuery(@"
                    INSERT INTO store (ObjectID, GoodID, Qtty, Price, Lot, LotID, LotOrder)
                    SELECT @id, ID, 0, 0, ' ', 1, 1
                    FROM goods
                    WHERE ID NOT IN (SELECT GoodID FROM store WHERE ObjectID = @id)", id);
            }

        }

		#endregion

		#region Replication-specific

		public void SetReplicaInitialized(bool state)
		{
			// When the cached state already matches, nothing is written. An unknown (null) cache
			// always writes.
			if (replicaInitialized == state)
				return; // No need to

            using (var dbt = new DbTransaction(db, IsolationLevel.ReadCommitted))
            {
                // Database was provisioned, and this is first real sync session!
                // mark it as initialized on replication level
                db.DisableTracking();
                try
                {
                    var replicaIdConfig = ConfigEntry.GetByName(REPLICA_INITIALIZED_SETTING, NONREPLICATED_USER_ID) ?? new ConfigEntry {Key = REPLICA_INITIALIZED_SETTING, UserId = NONREPLICATED_USER_ID};
                    replicaIdConfig.BoolValue = state;
                    db.AddUpdateConfiguration(replicaIdConfig);
                }
                finally
                {
                    db.EnableTracking();
                }

                dbt.Complete();
            }
			
			// The cache is updated only after the transaction completed.
			replicaInitialized = state;
		}

		public bool GetReplicaInitialized()
		{
			if (replicaInitialized == null)
			{
				var replicaIdConfig = ConfigEntry.GetByName(REPLICA_INITIALIZED_SETTING, NONREPLICATED_USER_ID);
				replicaInitialized = (replicaIdConfig != null && replicaIdConfig.BoolValue == true);
                // A database that synced before this flag existed has a positive tick but no flag.
                // It is migrated by setting the flag now.
                if (replicaInitialized == false && GetLastSyncTickCount() > 0)
                {
                    // The database may not be synchronized since that value was introduced, and must be migrated
                    SetReplicaInitialized(true);
                }
			}
			return replicaInitialized.Value;
		}

		/// <summary>
		/// Sets the error description that the last method has thrown (if any).
		/// </summary>
		/// <param name="error">The error message.</param>
		public void SetError(string error)
		{
			lastError = error;
		}

	    public QueryResult ExecuteQuery(string query)
	    {
            QueryResult result = new QueryResult();
            using (var reader = db.ExecuteReader(query))
            {
                // A null reader gives an empty result with no columns or data.
                if (reader != null)
                {
                    result.RecordsAffected = reader.RecordsAffected;
                    int fieldCount = reader.FieldCount;
                    var columnNames = new List<string>();
                    for (int i = 0; i < fieldCount; i++)
                    {
                        columnNames.Add(reader.GetName(i));
                    }
                    result.ColumnNames = columnNames.ToArray();
                    var columnTypeNames = new List<string>();
                    for (int i = 0; i < fieldCount; i++)
                    {
                        columnTypeNames.Add(reader.GetFieldType(i).FullName);
                    }
                    result.ColumnTypeNames = columnTypeNames.ToArray();
                    var data = new List<object[]>();
                    while (reader.Read())
                    {
                        object[] record = new object[fieldCount];
                        reader.GetValues(record);
                        data.Add(record);
                    }
                    result.Data = data;
                }
            }
            return result;
	    }

	    public OptimizationResultType RestoreDeletedPeriod()
	    {
            ISyncCommandHandler restorePeriodHandler = customSyncCommandHandlers.FirstOrDefault(c => c.CommandName == "RestoreDeletedPeriod");

            // No registered handler means the command is unsupported, and no transaction is
            // opened.
            if (restorePeriodHandler == null)
            {
                return OptimizationResultType.CommandNotSupported;
            }

            OptimizationResultType result;
            using (var dbt = new DbTransaction(db, IsolationLevel.ReadCommitted))
            {
                db.DisableTracking();
                try
                {
                    // The handler result must convert to an integer; Convert.ToInt32 throws
                    // otherwise.
                    result = (OptimizationResultType) Convert.ToInt32(restorePeriodHandler.Execute(new Dictionary<string, object>(), p => { }));
                }
                finally
                {
                    db.EnableTracking();
                }

                dbt.Complete();
			}

            return result;
	    }

	    public long CleanupChanges(long firstId, long lastId)
	    {
	        // Both ends are inclusive. A non-positive lastId deletes nothing.
	        if (lastId > 0)
	        {
                db.ExecuteNonQuery(@"DELETE FROM tracking WHERE Id >= @first AND Id <= @last", new DbParam("first", firstId), new DbParam("last", lastId));
	        }

            if (!HasPendingRequests)
            {
                return GetCurrentTickCount();
            }
            else
            {
                // Means to run operation again
                return 1;
            }
	    }

		#region Restore database

        public void WipeAllData()
		{
            // ATTENTION: this is used for DELETING the db, so any failed attempts should be rolled back
            var tableDescriptors = DatabaseRegistry.TrackedTables;

            // Raise this client timeout
            var databaseTimeout = db.CommandTimeout;

			try
			{
			    // The timeout is raised for large deletes and restored in the finally block even
			    // on failure.
			    db.CommandTimeout = 40000;
			    // TrackedTables must be a List here; the cast throws otherwise. Tables are emptied
			    // from the last registry entry to the first.
			    for (int i = ((List<TableDescriptor>)tableDescriptors).Count - 1; i >= 0; i--)
			    {
			        TableDescriptor table = tableDescriptors[i];


                    using (var dbt = new DbTransaction(db, IsolationLevel.ReadCommitted))
                    {
                        db.DisableTracking();
                        try
                        {
                            // Reserved ids are kept, and configuration rows with a negative UserID
                            // survive, so this replica's own settings remain. Example: ReservedIds
                            // {1, 2} gives "DELETE FROM t WHERE ID NOT IN (1,2) AND 1 = 1".
                            db.ExecuteNonQuery(string.Format("DELETE FROM {0} WHERE {1} AND {2}",
                                                             table.Table,
                                                             table.ReservedIds != null
                                                                 ? string.Format("{0} NOT IN ({1})", table.IdField,
                                                                                 string.Join(",", table.ReservedIds))
                                                                 : "1 = 1",
                                                             table.Table == "configuration" ? "UserID >= 0" : "1 = 1"));
                        }
                        finally
                        {
                            db.EnableTracking();
                        }

                        dbt.Complete();
                    }
			    }
                // Tracking is cleared last. The table deletes ran with tracking disabled.
                db.ExecuteNonQuery("DELETE FROM tracking");
			}
			finally
			{
				// Restore database timeout
			    db.CommandTimeout = databaseTimeout;
			}
		}

		public void FinalizeRestore()
		{
            // Make sure all tables that should be there exist
            if (db != null)
            {
                db.EnsureDataStructureAfterRestore();
            }
		}

		#endregion

		#region Last sync time

		public DateTime? GetLastSyncTime()
		{
		    if (BusinessDomain.DataAccessProvider == null) // restore database may sync without configuring the DAL and the entities e.g.
                return null;

            var config = ConfigEntry.GetByName(LAST_SYNC_TIME_SETTING, NONREPLICATED_USER_ID);

            return config == null ? (DateTime?) null : config.DateValue;
		}

		public void SetLastSyncTime(DateTime dateTime)
		{
            if (BusinessDomain.DataAccessProvider == null)
		        return; // same as GetLastSyncTime

		    using (var dbt = new DbTransaction(db, IsolationLevel.ReadCommitted))
		    {
		        db.DisableTracking();
		        try
		        {
		            var lastSyncTimeConfig = ConfigEntry.GetByName(LAST_SYNC_TIME_SETTING, NONREPLICATED_USER_ID) ?? new ConfigEntry { Key = LAST_SYNC_TIME_SETTING, UserId = NONREPLICATED_USER_ID };
		            lastSyncTimeConfig.DateValue = dateTime;
		            db.AddUpdateConfiguration(lastSyncTimeConfig);
		        }
                finally
                {
                    db.EnableTracking();
                }

                dbt.Complete();
            }
		}

		#endregion


        protected override bool CanProcessManagementChangeRequests()
        {
            // Only the first 1000 tracking rows from Id 1 are checked. An empty tracking table
            // also returns true.
            var changeList = GetChangeItems(1, 1000);
            return changeList.All(c => c.Table == "objects");
        }

		#endregion
    }
}
