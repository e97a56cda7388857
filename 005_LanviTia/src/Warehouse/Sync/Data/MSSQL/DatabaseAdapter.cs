/*
 * Fits the shared SQL sync adapter to an MSSQL provider, where the session's CONTEXT_INFO is the
 * shared switch. Deserialized DateTime values are adjusted before use: declared date fields are
 * clamped to a minimum, and other DateTime values are turned into strings. Provisioning is
 * delegated to the base class, and permission-denied messages become dedicated exceptions. The
 * auto-ID switch is stored in the first character of CONTEXT_INFO, and the second character holds
 * the tracking flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Data;
using Warehouse.Data.MSSQL;
using Warehouse.Sync.Common;
using Warehouse.Sync.Data.SQL;
using DataProvider = Warehouse.Data.MSSQL.DataProvider;

namespace Warehouse.Sync.Data.MSSQL
{
    internal class DatabaseAdapter : DatabaseAdapter<DataProvider, Provisioner>
    {
        /// <summary>
        /// The earliest value kept in a declared date field, which is also the lower bound of SQL
        /// Server's datetime type; earlier values are raised to it.
        /// </summary>
        private static readonly DateTime minValidDateTime = new DateTime(1753, 1, 1);

        public DatabaseAdapter(DataProvider db) : base(db) { }

        protected override void FixValuesAfterDeserialization(EntityItem item)
        {
            base.FixValuesAfterDeserialization(item);

            // Tracked tables are searched first, then system tables; this relies on the registry
            // indexers yielding null for unknown names, and a table neither one knows is left
            // unchanged.
            var tableDescriptor = DatabaseRegistry.TrackedTables[item.Table] ?? DatabaseRegistry.SystemTables[item.Table];
            if (tableDescriptor == null)
                return;

            var dateValues = new HashSet<string>(tableDescriptor.DateFields);
            // The entries are copied to an array first so that the loop can reassign item.Values
            // without enumerating the collection it changes.
            var dateTimeEntries = item.Values.Where(v => v.Value is DateTime).ToArray();
            foreach (var entry in dateTimeEntries)
            {
                var d = (DateTime)entry.Value;
                // A declared date field stays a DateTime and is only clamped, so year 1 becomes
                // 1753-01-01 while later values are kept.
                if (dateValues.Contains(entry.Key))
                {
                    if (d < minValidDateTime)
                        item.Values[entry.Key] = minValidDateTime;
                }
                else
                {
                    // A DateTime in an undeclared field becomes text; the Z is literal, d is not
                    // converted to UTC, and milliseconds are dropped.
                    item.Values[entry.Key] = d.ToString("yyyy-MM-ddTHH:mm:ssZ");
                }
            }
        }

        protected override Provisioner GetNewProvisioner()
        {
            return new Provisioner(db);
        }

        public override void Provision(int offset, int step, bool useBigIds, Action<double> progress, Guid replicaId)
        {
            try
            {
                base.Provision(offset, step, useBigIds, progress, replicaId);
            }
            catch (Exception ex)
            {
                // Errors are recognised only by substring of the message; any other error is
                // rethrown with its original stack.
                if (ex.Message.Contains("TRIGGER command denied"))
                    throw new TriggerCommandDeniedException(ex);
                if (ex.Message.Contains("DROP command denied"))
                    throw new DropCommandDeniedException(ex);

                throw;
            }
        }

        /// <summary>
        /// Writes '0' as the first character of CONTEXT_INFO and keeps character two (the tracking
        /// flag, '0' when absent) and everything from character three on; the result is
        /// space-padded and cut to 128 bytes.
        /// </summary>
        protected override void EnableAutoIdTrigger()
        {
            db.ExecuteNonQuery(@"DECLARE @strVar varchar(128);  
DECLARE @strTrackingDisabled char;
SET @strVar = CONVERT(varchar(max), CONTEXT_INFO())
SET @strTrackingDisabled = ISNULL((SELECT SUBSTRING(@strVar,2,1)),'0')
IF LEN(@strTrackingDisabled) = 0
	SET @strTrackingDisabled = '0'

DECLARE @binVar varbinary(128);  

SET @binVar = CONVERT(varbinary(128), LEFT('0' + @strTrackingDisabled + SUBSTRING(ISNULL(@strVar, ''),3,128) + REPLICATE(' ', 128), 128));
SET CONTEXT_INFO @binVar;");
        }

        /// <summary>
        /// Same rewrite as EnableAutoIdTrigger but with '1' first, so a context of "01abc" becomes
        /// "11abc" followed by spaces; the tracking flag is left as it was.
        /// </summary>
        protected override void DisableAutoIdTrigger()
        {
            db.ExecuteNonQuery(@"DECLARE @strVar varchar(128);  
DECLARE @strTrackingDisabled char;
SET @strVar = CONVERT(varchar(max), CONTEXT_INFO())
SET @strTrackingDisabled = ISNULL((SELECT SUBSTRING(@strVar,2,1)),'0')
IF LEN(@strTrackingDisabled) = 0
	SET @strTrackingDisabled = '0'

DECLARE @binVar varbinary(128);  

SET @binVar = CONVERT(varbinary(128), LEFT('1' + @strTrackingDisabled + SUBSTRING(ISNULL(@strVar, ''),3,128) + REPLICATE(' ', 128), 128));
SET CONTEXT_INFO @binVar;");
        }
    }
}
