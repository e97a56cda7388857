/*
 * Sets up MySQL change tracking: a `tracking` log table, a `syncdata` key/value table, and
 * per-table triggers. The triggers need both tables, so ProvisionDatabase has to run before any
 * table is provisioned. The before-insert trigger assigns IDs from the series offset, offset+step,
 * and so on, so that replicas with different offsets do not collide. Three after-triggers log each
 * insert, update and delete. The session variables @DISABLE_AUTOID_TRIGER and
 * @DISABLE_TRACKING_TRIGER switch these triggers off, and @LAST_AUTOID_FROM_TRIGGER reports the
 * last assigned ID.
 */
using Warehouse.Data;
using Warehouse.Data.MySQL;
using Warehouse.Sync.Common;
using System;
using System.Linq;
using DataProvider = Warehouse.Data.MySQL.DataProvider;

namespace Warehouse.Sync.Data.MySQL
{
    internal class Provisioner : SQL.Provisioner
    {
        public Provisioner(DataProvider dProvider) : base(dProvider) { }

        public override void ProvisionDatabase(bool useBigIds)
        {
            // Recreating `tracking` discards every change it had recorded.
            dProvider.ExecuteNonQuery(@"
DROP TABLE IF EXISTS `tracking`;
CREATE TABLE `tracking` (
  `ID` BIGINT UNSIGNED NOT NULL AUTO_INCREMENT,
  `Table` VARCHAR(45) NULL,
  `TableID` VARCHAR(45) NULL,
  `ChangeType` CHAR NULL,
  `ForeignIDs` VARCHAR(255) NULL,
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8");

            dProvider.ExecuteNonQuery(@"
DROP TABLE IF EXISTS `syncdata`");
            // IntValue is made wide enough for 64-bit IDs when useBigIds is set, because generated
            // IDs are stored in it.
            dProvider.ExecuteNonQuery(string.Format(@"
CREATE TABLE `syncdata` (
  `Key` VARCHAR(50) PRIMARY KEY,
  `IntValue` {0} NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8", useBigIds ? "BIGINT" : "INTEGER"));

            // The column is added only when missing, and a failure to add it is ignored.
            if (!dProvider.GetAllColumns("objects").Contains("ManagingReplicaID"))
            {
                try { dProvider.ExecuteNonQuery("ALTER TABLE `objects` ADD COLUMN `ManagingReplicaID` CHAR(36) NULL"); }
                catch { }
            }
        }

        public override void ProvisionTable(TableDescriptor table, int offset, int step, bool useBigIds)
        {
            if (table == null)
                throw new ArgumentNullException("table");

            string triggerName;

            // The ID column, unless IDs are custom, and each distinct foreign-key column are
            // widened before any trigger stores values in them.
            if (useBigIds)
            {
                var idFields = new System.Collections.Generic.List<string>();
                if (!table.CustomIdGeneration)
                    idFields.Add(table.IdField);
                idFields.AddRange(table.ForeignIds.Select(f => f.LocalIdField).Distinct());
                dProvider.ConvertTableForBigIds(table.Table, idFields.ToArray());
            }

            // The next ID is the stored AutoID_<table> value plus step if that ID is free;
            // otherwise the largest existing ID with ID mod step = offset plus step; on an empty
            // table it is offset. With offset 3 and step 10, an empty table gets 3, then 13; if 13
            // is already taken and 23 is the largest ID in the series, the next is 33.
            if (!table.CustomIdGeneration)
            {
                triggerName = string.Format("{0}_before_insert_trigger", table.Table);
                SafeDeleteTrigger(triggerName);
                dProvider.ExecuteNonQuery(string.Format(@"CREATE TRIGGER {4} BEFORE INSERT ON {0}
FOR EACH ROW
BEGIN
DECLARE test_lock int;
DECLARE new_id {5};
DECLARE lock_result int;
if (IFNULL(@DISABLE_AUTOID_TRIGER,0) <> 1) then
    -- Try to read this row. If it is being modified from another transaction an exclusive lock will
    -- stop us here before we acquire the modification lock and prevent a potential deadlock
    SET test_lock = (SELECT IFNULL((SELECT IntValue FROM `syncdata` WHERE `Key` = 'AutoID_Lock'), 0));
    
    REPLACE INTO `syncdata` (`Key`, `IntValue`) VALUES('AutoID_Lock', 0);

    #Get the new id in the table
    SET new_id = (SELECT IFNULL(IFNULL(
      (SELECT s.IntValue
      FROM `syncdata` as s
      WHERE s.`Key` = 'AutoID_{0}' AND NOT EXISTS (SELECT {1} FROM {0} WHERE {1} = s.IntValue + {3})),
      (SELECT MAX({1}) FROM {0} WHERE ({1} mod {3}) = {2})),
      {2} - {3}) + {3});

    REPLACE INTO `syncdata` (`Key`, `IntValue`) VALUES('AutoID_{0}', new_id);

    SET NEW.{1} = new_id;
    SET @LAST_AUTOID_FROM_TRIGGER = new_id;
else
    SET @LAST_AUTOID_FROM_TRIGGER = null;
end if;
END", table.Table, table.IdField, offset, step, triggerName, useBigIds ? "BIGINT" : "int"));
            }
            // Logs each insert as 'I', with foreign IDs built from NEW values.
            triggerName = string.Format("{0}_insert_trigger", table.Table);
            SafeDeleteTrigger(triggerName);
            dProvider.ExecuteNonQuery(string.Format(@"CREATE TRIGGER {3} AFTER INSERT ON {0}
FOR EACH ROW
BEGIN
if (IFNULL(@DISABLE_TRACKING_TRIGER,0) <> 1) then
    insert into tracking(`Table`, `TableID`, `ChangeType`, `ForeignIDs`) values ('{0}', NEW.{1}, 'I', {2});
end if;
END", table.Table, table.IdField, GetForeignIdValueClause(table, useNewValues: true), triggerName));

            // Logs updates as 'U'; TableID comes from NEW, so a changed primary key is logged
            // under its new value.
            triggerName = string.Format("{0}_update_trigger", table.Table);
            SafeDeleteTrigger(triggerName);
            dProvider.ExecuteNonQuery(string.Format(@"CREATE TRIGGER {3} AFTER UPDATE ON {0}
FOR EACH ROW
BEGIN
if (IFNULL(@DISABLE_TRACKING_TRIGER,0) <> 1) then
    insert into tracking(`Table`, `TableID`, `ChangeType`, `ForeignIDs`) values ('{0}', NEW.{1}, 'U', {2});
end if;
END", table.Table, table.IdField, GetForeignIdValueClause(table, useNewValues: true), triggerName));
            
            // Logs deletes as 'D', using OLD values because NEW does not exist for a deleted row.
            triggerName = string.Format("{0}_delete_trigger", table.Table);
            SafeDeleteTrigger(triggerName);
            dProvider.ExecuteNonQuery(string.Format(@"CREATE TRIGGER {3} AFTER DELETE ON {0}
FOR EACH ROW
BEGIN
if (IFNULL(@DISABLE_TRACKING_TRIGER,0) <> 1) then
    insert into tracking(`Table`, `TableID`, `ChangeType`, `ForeignIDs`) values ('{0}', OLD.{1}, 'D', {2});
end if;
END", table.Table, table.IdField, GetForeignIdValueClause(table, useNewValues: false), triggerName));
        }

        /// <summary>
        /// Drops a trigger if present; an error whose inner messages mention a missing trigger is
        /// ignored, and any other error propagates.
        /// </summary>
        private void SafeDeleteTrigger(string triggerName)
        {
            try
            {
                dProvider.ExecuteNonQuery("DROP TRIGGER IF EXISTS " + triggerName);
            }
            catch (Exception ex)
            {
                if (ex.ContainsInnerMessage("Trigger does not exist"))
                    return;
                throw;
            }
        }

        public override void ReProvisionDatabase(bool useBigIds)
        {
            // syncdata.IntValue is widened before the base step runs, so stored IDs fit once
            // tables use 64-bit IDs.
            if (useBigIds)
                dProvider.ConvertTableForBigIds("syncdata", "IntValue");
            base.ReProvisionDatabase(useBigIds);
        }
        
        public override void DeProvisionDatabase()
        {
            base.DeProvisionDatabase();
            // Clears the session's last generated ID so that it no longer reports a value after
            // teardown.
            dProvider.ExecuteNonQuery("SET @LAST_AUTOID_FROM_TRIGGER = null");
        }

        public override void DeProvisionTable(TableDescriptor table)
        {
            if (table == null)
                throw new ArgumentNullException("table");

            // Removes the same four triggers that ProvisionTable creates.
            SafeDeleteTrigger(string.Format("{0}_before_insert_trigger", table.Table));
            SafeDeleteTrigger(string.Format("{0}_insert_trigger;", table.Table));
            SafeDeleteTrigger(string.Format("{0}_update_trigger;", table.Table));
            SafeDeleteTrigger(string.Format("{0}_delete_trigger;", table.Table));
        }
    }
}
