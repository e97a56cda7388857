/*
 * Base for the per-database provisioners. It holds the data provider, the objects-table column
 * handling and teardown shared by subclasses, and the builder of the foreign-ID JSON expression
 * that tracking triggers store. SQLChangeItem keeps its foreign-ID dictionary and its JSON text in
 * step, whichever side is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Warehouse.Data;
using Warehouse.Data.SQL;
using Warehouse.Sync.Common;
using DataProvider = Warehouse.Data.SQL.DataProvider;

namespace Warehouse.Sync.Data.SQL
{
    internal abstract class Provisioner
    {
        protected readonly DataProvider dProvider;

        protected Provisioner(DataProvider dProvider)
        {
            this.dProvider = dProvider;
        }

        /// <summary>
        /// Only makes sure the ManagingReplicaID column exists; any error adding it is ignored.
        /// </summary>
        public virtual void ReProvisionDatabase(bool useBigIds)
        {
            if (!dProvider.GetAllColumns("objects").Contains("ManagingReplicaID"))
            {
                try { dProvider.ExecuteNonQuery("ALTER TABLE `objects` ADD COLUMN `ManagingReplicaID` CHAR(36) NULL"); } catch { }
            }
        }
        public abstract void ProvisionDatabase(bool useBigIds);
        public abstract void ProvisionTable(TableDescriptor table, int offset, int step, bool useBigIds);

        /// <summary>
        /// Each teardown step is wrapped on its own, so one failure does not stop the rest.
        /// </summary>
        public virtual void DeProvisionDatabase()
        {
            if (dProvider.GetAllColumns("objects").Contains("ManagingReplicaID"))
            {
                try { dProvider.ExecuteNonQuery("ALTER TABLE `objects` DROP COLUMN `ManagingReplicaID`"); }
                catch { }
            }
            try { dProvider.ExecuteNonQuery("DROP TABLE IF EXISTS `tracking`"); } catch { }
            try { dProvider.ExecuteNonQuery("DROP TABLE IF EXISTS `syncdata`"); } catch { }
        }

        public abstract void DeProvisionTable(TableDescriptor table);

        /// <summary>
        /// Builds a SQL concatenation that yields JSON from the row. For foreign fields A and B the
        /// parts are '{', '"A":"', IFNULL(NEW.`A`,""), '",', '"B":"', IFNULL(NEW.`B`,""), '",', and
        /// the last one is swapped for '"' before '}' is added, giving {"A":"1","B":"2"}. Duplicate
        /// fields are merged by Distinct, and a NULL column becomes "".
        /// </summary>
        protected virtual string GetForeignIdValueClause(TableDescriptor table, bool useNewValues = true)
        {
            var concatArgs = new List<string> { "'{'" }
                .Concat(table.ForeignIds.Select(f => f.LocalIdField).Distinct()
                    .SelectMany(idField => new[] 
                    { 
                        string.Format("'\"{0}\":\"'", idField), 
                        String.Format("IFNULL({0}.`{1}`,\"\")", useNewValues ? "NEW" : "OLD", idField),
                        "'\",'"
                    }))
                .ToList();
            // With no foreign IDs only '{' is present, nothing is swapped, and the result is {}.
            if (concatArgs.Count > 1)
                concatArgs[concatArgs.Count - 1] = "'\"'";
            concatArgs.Add("'}'");
            return dProvider.GetConcatStatement(concatArgs.ToArray());
        }
    }

    [System.Diagnostics.DebuggerDisplay("Table: {Table}, ID: {IdValue}, Change: {ChangeTypeString}")]
    public class SQLChangeItem : ChangeItem
    {
        private string foreignIdsString;
        /// <summary>
        /// Setting the dictionary reserializes the JSON text; null clears both.
        /// </summary>
        public override Dictionary<string, string> ForeignIds
        {
            get => foreignIds;
            set
            {
                foreignIds = value;
                if (value == null)
                    foreignIdsString = null;
                else
                    foreignIdsString = JsonConvert.SerializeObject(value);
            }
        }

        /// <summary>
        /// Mapped to tracking.ForeignIDs; setting it parses the JSON, and null or empty text yields
        /// a null dictionary.
        /// </summary>
        [Warehouse.Data.DbColumn("tracking.ForeignIDs")]
        public virtual string ForeignIdsString
        {
            get => foreignIdsString;
            set
            {
                foreignIdsString = value;
                if (string.IsNullOrEmpty(value))
                {
                    foreignIds = null;
                }
                else
                {
                    foreignIds = JsonConvert.DeserializeObject<Dictionary<string, string>>(value);
                }
            }
        }
    }
}
