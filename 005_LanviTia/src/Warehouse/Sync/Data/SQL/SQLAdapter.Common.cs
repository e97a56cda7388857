using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Warehouse.Data;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data.SQL;
using SQLDataProvider = Warehouse.Data.SQL.DataProvider;
using Warehouse.Sync.Common;
using Warehouse.Business.Operations;


namespace Warehouse.Sync.Data.SQL
{
    /// <summary>
	/// Base class for all SQL synchronizing adapters: client, web and server.
	/// Methods (and their parameters) are implemented exactly as the <see cref="ISyncAdapter"/> interface prescribes.
	/// </summary>
	internal abstract partial class DatabaseAdapter<TProvider, TProvisioner>
	{         
        // Constants
        private const string PROVISIONING_VERSION = "23.2.9.1";
        private const string REPLICA_ID_SETTING = "ICReplicaId";
        private const string LAST_SYNC_TICK_SETTING = "ICLastSyncTick";
        private const string REPLICA_INITIALIZED_SETTING = "ICReplicaInit";
        private const string PROVISIONING_INFO_SETTING = "ICProvisioningInfo";
        private const string LAST_SYNC_TIME_SETTING = "ICLastSyncTime";
        /// <summary>
        /// Configuration rows with this user id hold this replica's own sync bookkeeping.
        /// CheckEntityReplicable skips rows with this UserID in configuration, operations and
        /// cashbook, and WipeAllData keeps configuration rows whose UserID is negative.
        /// </summary>
        private const int NONREPLICATED_USER_ID = -100;

        // Cache control
        private static string thisReplicaIdServer = null;
        /// <summary>
        /// These caches are static, so every adapter of the same closed generic type shares them.
        /// Each entry is valid only for the server and database name stored beside it.
        /// </summary>
        private static string thisReplicaIdDatabase = null;
        private static DateTime thisReplicaIdLastRead = DateTime.MinValue;
        private static Guid? thisReplicaId = null;
        private static Guid thisReplicaIdLastValid = Guid.Empty;
        private static long thisReplicaLastSyncTickCount = -1;
        private static string thisReplicaLastSyncTickCountServer = null;
        private static string thisReplicaLastSyncTickCountDatabase = null;

        // Internals
		protected readonly TProvider db;
        /// <summary>
        /// A value of -1 means unknown until CheckProvisioned or SetProvisioningInfo fills it in.
        /// </summary>
        private int thisReplicaOffset = -1;
        private int thisReplicaStep = -1;
        private bool thisReplicaUseBigIds = false;
        private bool? replicaInitialized = null;
        private string lastError = null;
        private bool configChanged = false;
        private ISyncCommandHandler[] customSyncCommandHandlers = new ISyncCommandHandler[] {};

        // DatabaseAdapter abstract implementations

        protected abstract TProvisioner GetNewProvisioner();

		#region Constructors and utilities

		protected DatabaseAdapter(TProvider db)
		{
			this.db = db;
		}

        /// <summary>
        /// Gets the last error occurred in this sync engine.
        /// </summary>
        public string LastError { get { return lastError; } }
        /// <summary>
        /// True if configuration changed during last sync, i.e. the Configure method has to be called.
        /// </summary>
        public bool ConfigChanged
        {
            get { return configChanged; }
            set { configChanged = value; }
        }
        // Also: CustomSyncCommandHandlers property, set copies references
        public ISyncCommandHandler[] CustomSyncCommandHandlers
        {
            // The array is stored as given, not copied, so later changes to it by the caller are
            // seen here.
            set { customSyncCommandHandlers = value; } // Copy as is
        }

		/// <summary>
		/// Checks if this database is provisioned for both selective and enterprise (schema is up to date) sync.
		/// </summary>
        /// <returns>True if the database can be synced after this method call has finished.</returns>
        public bool CheckProvisioned(bool shouldUseBigIds, Action onReprovision, Action<double> progress)
        {
            // First of all, make sure that whole database is not provisioned
            if (!db.GetAllTables().Contains("tracking"))
            {
                return false;
            }

            // Check whether currently we're provisioned & up to date
            int offset, step;
            bool usesBigIds;
            var provInfo = GetProvisioningInfo(out offset, out step, out usesBigIds);
            thisReplicaOffset = offset;
            thisReplicaStep = step;
            // Big ids can only be switched on, never off. A stored true stays true even when the
            // caller passes false. A caller asking for big ids on a database stored without them
            // causes a reprovision below.
            thisReplicaUseBigIds = usesBigIds || shouldUseBigIds;
            
            // Null means the setting is missing or its text could not be parsed.
            if (provInfo == null)
            {
                return false; // We're not provisioned
            }
            else if (new Version(PROVISIONING_VERSION) > provInfo || thisReplicaUseBigIds != usesBigIds)
            {
                // Reprovisioning and the onReprovision callback run under the application
                // configuration lock. The callback must not block on another thread that takes the
                // same lock.
                lock (BusinessDomain.AppConfiguration.SyncRoot)
                {
                    // Call reprovision listener
                    if (onReprovision != null)
                    {
                        onReprovision();
                    }

                    // We're provisioned, but not up to date => reprovision
                    ReProvision(thisReplicaOffset, thisReplicaStep, thisReplicaUseBigIds, progress);
                }
            }
            // True is also returned after a reprovision, because the database is then current.
            return true;
        }

        #endregion

        #region ISyncAdapter Members

        /// <summary>
		/// Provisions the database and all tracked tables for sync.
		/// </summary>
        public virtual void Provision(int offset, int step, bool useBigIds, Action<double> progress, Guid replicaId)
        {
            if (progress == null) progress = new Action<double>(d => { });

            // Let provisioner create the standard structure of the database
            progress(5d);
			var provisioner = GetNewProvisioner();
            provisioner.ProvisionDatabase(useBigIds);

            // Save replica ID to the database
            SetReplicaId(replicaId);

            // Tables creation
            int currentStep = 1, totalSteps = DatabaseRegistry.TrackedTables.Count;
			// Provisioning info is written only after every table has been provisioned. If a table
			// throws, the info row is not updated.
			foreach (TableDescriptor table in DatabaseRegistry.TrackedTables)
            {
                // Integer arithmetic: with 20 tables the first step reports 10 + 90/20 = 14 and
                // the last reports 100. With no tables the loop never runs, so there is no
                // division by zero.
                progress(10 + currentStep * 90 / totalSteps);
                provisioner.ProvisionTable(table, offset, step, useBigIds);
                currentStep++;
            }

            // Provisioned with no errors so save current provisioning info
            SetProvisioningInfo(offset, step, useBigIds);
        }

    	public virtual void Deprovision(Action<double> progress)
        {
            if (progress == null) progress = new Action<double>(d => { });

            // Kill sync configuration
            progress(5d);
            // The sync settings are removed before the tracked tables are deprovisioned. A failure
            // part way therefore leaves the database looking unprovisioned to CheckProvisioned.
            db.DeleteConfiguration(REPLICA_INITIALIZED_SETTING, NONREPLICATED_USER_ID);
            db.DeleteConfiguration(REPLICA_ID_SETTING, NONREPLICATED_USER_ID);
            db.DeleteConfiguration(LAST_SYNC_TICK_SETTING, NONREPLICATED_USER_ID);
            db.DeleteConfiguration(PROVISIONING_INFO_SETTING, NONREPLICATED_USER_ID);
            db.DeleteConfiguration(LAST_SYNC_TIME_SETTING, NONREPLICATED_USER_ID);

            // Now present sync artifacts
            progress(10d);
			var provisioner = GetNewProvisioner();
            int currentStep = 1, totalSteps = DatabaseRegistry.TrackedTables.Count;
            foreach (TableDescriptor table in DatabaseRegistry.TrackedTables)
            {
	            // Per-table progress covers 10 to 90. The last 10 is reported only after the
	            // database-level artifacts are removed.
	            progress(10 + currentStep * 80 / totalSteps);
				provisioner.DeProvisionTable(table);
                currentStep++;
            }
	        // Database-level artifacts go after all tables, because the tables were provisioned on
	        // top of them.
	        provisioner.DeProvisionDatabase();

            // Reset last autoid cache
			db.ResetLastAutoIdFromTrigger();

            progress(100d);
        }
        public void ConvertToBigIds(Action<double> progress, SQLDataProvider dProvider)
        {
            if (progress == null) progress = new Action<double>(d => { });

            int currentStep = 1, totalSteps = DatabaseRegistry.TrackedTables.Count;
            foreach (TableDescriptor table in DatabaseRegistry.TrackedTables)
            {
                progress(5 + currentStep * 95 / totalSteps);
                var columnsToConvert = new List<string>();
                // Tables with custom id generation keep their own id column type. Only their
                // foreign id columns are widened.
                if (!table.CustomIdGeneration)
                {
                    columnsToConvert.Add(table.IdField);
                }
                // Distinct stops a column shared by several foreign ids from being converted
                // twice.
                columnsToConvert.AddRange(table.ForeignIds.Select(f => f.LocalIdField).Distinct());
                dProvider.ConvertTableForBigIds(table.Table, columnsToConvert.ToArray());
                currentStep++;
            }
        }

        /// <summary>
        /// Clears all cached replica information.
        /// </summary>
        public void ClearCaches()
        {
            // These fields are static, so clearing them affects every adapter of this generic
            // type, not only this instance.
            thisReplicaIdServer = null;
            thisReplicaIdDatabase = null;
            thisReplicaIdLastRead = DateTime.MinValue;
            thisReplicaId = null;
            thisReplicaIdLastValid = Guid.Empty;
            thisReplicaLastSyncTickCountServer = null;
            thisReplicaLastSyncTickCountDatabase = null;
            thisReplicaLastSyncTickCount = -1;
            thisReplicaOffset = -1;
            thisReplicaStep = -1;
            thisReplicaUseBigIds = false;
            replicaInitialized = null;
            ReloadLocationsManagement();
        }

        #endregion

        #region Provisioning

        private void ReProvision(int offset, int step, bool useBigIds, Action<double> progress)
        {
            if (progress == null) progress = new Action<double>(d => { });

            // Prepare for re-provisioning
            progress(5d);
			var provisioner = GetNewProvisioner();
            // Only the database-level structure is reprovisioned here. Each table is provisioned
            // again below with the same offset, step and id width.
            provisioner.ReProvisionDatabase(useBigIds);

            // Tables re-creation
            int currentStep = 1, totalSteps = DatabaseRegistry.TrackedTables.Count;
			foreach (TableDescriptor table in DatabaseRegistry.TrackedTables)
            {
                // Progress runs from 5 to 100. Example with 20 tables: the first step reports 5 +
                // 95/20 = 9.
                progress(5 + currentStep * 95 / totalSteps);
                provisioner.ProvisionTable(table, offset, step, useBigIds);
                currentStep++;
            }

            // Provisioned with no errors so save current provisioning info
            SetProvisioningInfo(offset, step, useBigIds);
        }
        
        /// <summary>
		/// To override in sub classes in case of other level of prefix.
		/// </summary>
		protected virtual void SetProvisioningInfo(int offset, int step, bool useBigIds)
        {
            // A non-positive offset or step writes nothing. This makes calls with the -1 "unknown"
            // values from ClearCaches or InvalidateCaches a no-op.
            if (offset <= 0 || step <= 0)
                return;

            using (var dbt = new DbTransaction(db, IsolationLevel.ReadCommitted))
            {
                // Tracking is off while this local setting is written, so the write produces no
                // tracking rows. The finally block turns tracking back on even if the write
                // throws.
                db.DisableTracking();
                try
                {
                    var provInfo = ConfigEntry.GetByName(PROVISIONING_INFO_SETTING, NONREPLICATED_USER_ID) ?? new ConfigEntry { Key = PROVISIONING_INFO_SETTING, UserId = NONREPLICATED_USER_ID };
                    // The stored text is the provisioning version, offset, step and big-id flag
                    // joined by colons. Example: offset 1, step 10, no big ids gives
                    // "<version>:1:10:False", which GetProvisioningInfo reads back.
                    provInfo.Value = string.Format("{0}:{1}:{2}:{3}", PROVISIONING_VERSION, offset, step, useBigIds);
                    db.AddUpdateConfiguration(provInfo);
                }
                finally
                {
                    db.EnableTracking();
                }

                dbt.Complete();
            }
            
            thisReplicaOffset = offset;
            thisReplicaStep = step;
            thisReplicaUseBigIds = useBigIds;
        }
        protected override void TrackUpdate(string table, string idField, string idValue)
        {
            // Assigning the id column to itself rewrites the row without changing any data. This
            // is how an update is recorded for it.
            db.ExecuteNonQuery(string.Format("UPDATE `{0}` SET {1} = {1} WHERE {1} = @id", table, idField), new DbParam("id", idValue));
        }

        /// <summary>
        /// Reads the provisioning info stored in this database.
        /// </summary>
        private Version GetProvisioningInfo(out int offset, out int step, out bool useBigIds)
        {
            offset = 0;
            step = 0;
            useBigIds = false;

            // Read provisioning settings
            var provInfo = ConfigEntry.GetByName(PROVISIONING_INFO_SETTING, NONREPLICATED_USER_ID);
            if (provInfo == null)
                return null;

            // Parse
            string[] items = provInfo.Value.Split(':');
            // Fewer than three colon-separated parts is treated as not provisioned.
            if (items.Length < 3)
                return null;
            Version version;
            // When null is returned, offset and step may still hold values parsed before the
            // failing part.
            if (!Version.TryParse(items[0], out version) || !int.TryParse(items[1], out offset) || !int.TryParse(items[2], out step))
                return null;

            // The fourth part is optional. Three-part values are read with useBigIds false.
            if (items.Length > 3)
            {
                // Recent additions, don't break first versions
                bool.TryParse(items[3], out useBigIds);
            }

            return version;
        }

        public void SetReplicaId(Guid id)
        {
            using (var dbt = new DbTransaction(db, IsolationLevel.ReadCommitted))
            {
                db.DisableTracking();
                try
                {
                    var replicaId = ConfigEntry.GetByName(REPLICA_ID_SETTING, NONREPLICATED_USER_ID) ?? new ConfigEntry { Key = REPLICA_ID_SETTING, UserId = NONREPLICATED_USER_ID };
                    replicaId.Value = id.ToString();
                    db.AddUpdateConfiguration(replicaId);

                    // Cache control
                    thisReplicaId = id;
                    thisReplicaIdLastValid = id;
                    thisReplicaIdServer = db.Server;
                    thisReplicaIdDatabase = db.Database;
                    thisReplicaIdLastRead = DateTime.Now;
                }
                finally
                {
                    db.EnableTracking();
                }

                // Reset last cached value for managing replica ID
                db.ExecuteNonQuery(@"UPDATE objects
                    SET ManagingReplicaID = @replicaId
                    WHERE ManagingReplicaID IS NULL OR ManagingReplicaID = ''", new DbParam("replicaId", id.ToString()));

                dbt.Complete();
            }
		}

        public override Guid? GetReplicaId(bool throwDatabaseConnectionExceptions = false)
        {
            // With no database selected there is nothing to read, and the cache is left untouched.
            if (string.IsNullOrWhiteSpace(db.Database))
                return null;

            // Still use the same db? Was checked before 60s
            if (db.Server == thisReplicaIdServer && db.Database == thisReplicaIdDatabase && thisReplicaIdLastRead.AddSeconds(60.0d) > DateTime.Now)
            {
                // Within 60 seconds of the last read on the same server and database, the cached
                // value is returned, including a cached null.
                return thisReplicaId;
            }

            ConfigEntry replicaIdConfig;
            try
            {
                replicaIdConfig = ConfigEntry.GetByName(REPLICA_ID_SETTING, NONREPLICATED_USER_ID);
            }
            catch (DbConnectionLostException)
            {
                // A lost connection is not cached, so the next call queries again. The exception
                // escapes only when the caller asks for it.
                if (throwDatabaseConnectionExceptions)
                {
                    throw;
                }

                return null;
            }

            // Cache control
            thisReplicaId = null;
            // The cache is stamped before the value is parsed, so a missing or unparsable replica
            // id is also cached as null for the next 60 seconds.
            thisReplicaIdServer = db.Server;
            thisReplicaIdDatabase = db.Database;
            thisReplicaIdLastRead = DateTime.Now;

            // Handle result
            if (replicaIdConfig == null)
                return null;
            Guid id;
            if (!Guid.TryParse(replicaIdConfig.Value, out id))
                return null;

            // Cache control
            thisReplicaId = id;
            // thisReplicaIdLastValid keeps the last good id even when later reads return null.
            // InvalidateCaches and GetAllLocationsManagement write it back to the database.
            thisReplicaIdLastValid = id;

            return id;
        }

        /// <summary>
		/// Gets the current transaction counter on this replication database instance.
		/// </summary>
		/// <returns>The tick value.</returns>
		public long GetCurrentTickCount()
		{
            CheckForPendingOperations();
		    if (!HasPendingRequests)
		    {
		        // MAX(Id) of the tracking table is the current tick, and 0 when the table is
		        // empty.
		        return db.ExecuteScalar<long>("SELECT IFNULL(MAX(Id), 0) FROM tracking");
		    }
            else
            {
                // Does not matter what is the value, it just tells that sync should be run again
                return 1;
            }
        }

        /// <summary>
        /// Gets the last synchronized transaction counter to another replication database instance.
        /// </summary>
        /// <returns>The tick value.</returns>
        public long GetLastSyncTickCount()
        {
            const string settingName = LAST_SYNC_TICK_SETTING;
            // A cached tick is trusted only for the server and database it was read from. A tick
            // read from another database is dropped to -1 before the stored setting is consulted.
            if (thisReplicaLastSyncTickCount > 0)
            {
                if (db.Server != thisReplicaLastSyncTickCountServer || db.Database != thisReplicaLastSyncTickCountDatabase)
                {
                    // No longer valid, we're using different database now
                    thisReplicaLastSyncTickCount = -1;
                }
            }

            var config = ConfigEntry.GetByName(settingName, NONREPLICATED_USER_ID);
            if (config == null || !config.LongValue.HasValue)
            {
                // The setting is missing but this process still holds a tick for this database,
                // for example after a synced configuration table replaced the row. The cached
                // value is written back instead of reporting -1.
                if (thisReplicaLastSyncTickCount < 0)
                {
                    return -1;
                }
                else
                {
                    SetLastSyncTickCount(thisReplicaLastSyncTickCount);
                    return thisReplicaLastSyncTickCount;
                }
            }
            else
            {
                thisReplicaLastSyncTickCount = config.LongValue.Value;
                thisReplicaLastSyncTickCountServer = db.Server;
                thisReplicaLastSyncTickCountDatabase = db.Database;
                return thisReplicaLastSyncTickCount;
            }
        }

        /// <summary>
		/// Sets the last synchronized transaction counter for another replication database instance.
		/// </summary>
		/// <param name="tick">The tick value.</param>
        public void SetLastSyncTickCount(long tick)
        {
            const string settingName = LAST_SYNC_TICK_SETTING;

            // Check that we're not overwriting, maybe it was changed by another session and we won't notice it
            if (thisReplicaLastSyncTickCount > 0)
            {
                if (db.Server != thisReplicaLastSyncTickCountServer || db.Database != thisReplicaLastSyncTickCountDatabase)
                {
                    // No longer valid, we're using different database now
                    thisReplicaLastSyncTickCount = -1;
                }
            }

            using (var dbt = new DbTransaction(db, IsolationLevel.ReadCommitted))
            {
                db.DisableTracking();
                try
                {
                    var config = ConfigEntry.GetByName(settingName, NONREPLICATED_USER_ID) ?? new ConfigEntry { Key = settingName, UserId = NONREPLICATED_USER_ID };
                    // This is an optimistic check. If the stored tick differs from the one last
                    // read, another session wrote it. Example: this session read 500, another
                    // session stored 650, and setting 700 now throws and leaves 650 in place. The
                    // check is skipped when nothing was cached or the row is new (Id not
                    // positive).
                    if (thisReplicaLastSyncTickCount > 0 && config.Id > 0 && config.LongValue.HasValue &&
                        thisReplicaLastSyncTickCount != config.LongValue)
                    {
                        // Something modified it, throw exception and don't change the tick setting
                        throw new Exception(
                            string.Format(
                                "Trying to set the last sync tick count to {0}, but the last time we read it it was {1} and now it is {2}. Another client may have changed it so the new value will not be set!",
                                tick, thisReplicaLastSyncTickCount, config.LongValue));
                    }

                    config.LongValue = tick;
                    thisReplicaLastSyncTickCount = tick;
                    thisReplicaLastSyncTickCountServer = db.Server;
                    thisReplicaLastSyncTickCountDatabase = db.Database;
                    db.AddUpdateConfiguration(config);
                }
                finally
                {
                    db.EnableTracking();
                }

                // This runs in the same transaction as the tick write, so the initialized flag and
                // the tick commit or roll back together.
                SetReplicaInitialized(true); // Mark database as initialized since we are syncing

                dbt.Complete();
            }
        }

        /// <summary>
		/// Gets the schema/protocol version of the sync adapter. Version indexes from 0 to Versions.Count-1.
		/// </summary>
		/// <returns>The version string.</returns>
		public string GetSchemaVersion()
		{
            string migSchemaVersion = db.GetSchemaVersion(1);
			// The result has five pipe-separated parts: migration schema version, protocol
			// version, platform, platform version and database version.
			return string.Format("{0}|{1}|{2}|{3}|{4}", migSchemaVersion, "23.5.9.1", PlatformHelper.Platform, PlatformHelper.PlatformVersionString, db.GetDatabaseVersion());
		}

		#endregion

		#region Custom logic

        public override IEnumerable<KeyValuePair<long, string>> GetAllLocationsManagement()
        {
            List<KeyValuePair<long, string>> managements = new List<KeyValuePair<long, string>>();
            using (var r = db.ExecuteReader(@"SELECT ID as `Key`, ManagingReplicaID as `Value` FROM objects"))
            {
                while (r.Read())
                {
                    managements.Add(new KeyValuePair<long, string>(Convert.ToInt64(r.GetValue(0)), Convert.ToString(r.GetValue(1))));
                }
            }

            for (int i = 0; i < managements.Count; i++)
            {
                var mi = managements[i];
                // A location with a blank managing replica is claimed for the last valid replica
                // id known to this process. The change is written to the database and the returned
                // pair is updated.
                if (string.IsNullOrWhiteSpace(mi.Value))
                {
                    SetManagingReplicaForLocation(mi.Key, thisReplicaIdLastValid);
                    managements[i] = new KeyValuePair<long, string>(mi.Key, thisReplicaIdLastValid.ToString());
                }
            }

            return managements;
        }

        public Guid? GetManagingReplicaForLocation(long locationId)
        {
            var replicaId = db.ExecuteScalar("SELECT ManagingReplicaID FROM objects WHERE ID = @locationId", new DbParam("locationId", locationId));
            if (replicaId == null)
                return null;
            Guid u;
            // A value that does not parse as a Guid, such as an empty string, also gives null.
            if (Guid.TryParse(replicaId.ToString(), out u))
                return u;
            return null;
        }
        public override void SetManagingReplicaForLocation(long locationId, Guid replicaId)
        {
            db.ExecuteNonQuery("UPDATE objects SET ManagingReplicaID = @replicaId WHERE ID = @locationId", new DbParam("replicaId", replicaId.ToString()), new DbParam("locationId", locationId));
        }

        public override bool GetUsesLots()
        {
            // The lot-based management types return false; every other type returns true. A true
            // result makes FixItemsAvailability and FixLocationAvailability in SaveEntities do
            // nothing.
            switch(BusinessDomain.AppConfiguration.ItemsManagementType)
            {
                case ItemsManagementType.SimplifiedWithLot:
                case ItemsManagementType.SimplifiedWithLotDetailed:
                case ItemsManagementType.CompleteWithLot:
                case ItemsManagementType.CompleteWithLotDetailed:
                    return false;
                default:
                    return true;
            }
        }

        #endregion
    }
}
