/*
 * Sets up SQLite change tracking, using rows in `syncdata` for flags and counters: AutoIdDisabled,
 * TrackingDisabled, AutoID_<table> and LastAutoID. SQLite triggers cannot assign NEW, so the
 * before-insert trigger only computes and stores the next ID. After-insert triggers then rewrite
 * the inserted row to that ID. Further after-triggers log inserts, updates and deletes to
 * `tracking`. ProvisionDatabase must run first because every trigger reads `syncdata`.
 */
using Warehouse.Data.SQLite;
using Warehouse.Sync.Common;
using System;

namespace Warehouse.Sync.Data.SQLite
{
    internal class Provisioner : SQL.Provisioner
    {
        public Provisioner(DataProvider dProvider) : base(dProvider) { }

        public override void ProvisionDatabase(bool useBigIds)
        {
            dProvider.ExecuteNonQuery(@"
DROP TABLE IF EXISTS `tracking`");
            dProvider.ExecuteNonQuery(@"
CREATE TABLE `tracking` (
  `ID` INTEGER PRIMARY KEY AUTOINCREMENT,
  `Table` VARCHAR(45) NULL,
  `TableID` VARCHAR(45) NULL,
  `ChangeType` CHAR NULL,
  `ForeignIDs` VARCHAR(255) NULL)");

            dProvider.ExecuteNonQuery(@"
DROP TABLE IF EXISTS `syncdata`");
            dProvider.ExecuteNonQuery(@"
CREATE TABLE `syncdata` (
  `Key` VARCHAR(50) PRIMARY KEY,
  `IntValue` INTEGER NULL)");

            if (!dProvider.GetAllColumns("objects").Contains("ManagingReplicaID"))
            {
                try { dProvider.ExecuteNonQuery("ALTER TABLE `objects` ADD COLUMN `ManagingReplicaID` CHAR(36) NULL"); }
                catch { }
            }
            else
            {
                // When the column already exists, every row's ManagingReplicaID is reset to an
                // empty string.
                dProvider.ExecuteNonQuery("UPDATE objects SET ManagingReplicaID = ''");
            }
        }

        public override void ProvisionTable(TableDescriptor table, int offset, int step, bool useBigIds)
        {
            if (table == null)
                throw new ArgumentNullException("table");

            // Uses the same formula as MySQL, with % for mod: the stored AutoID_<table> plus step
            // if free, else the largest ID with ID % step = offset plus step, else offset. The
            // result is also copied to LastAutoID.
            if (!table.CustomIdGeneration)
            {
                dProvider.ExecuteNonQuery(string.Format(@"DROP TRIGGER IF EXISTS {0}_before_insert_idgenerate_trigger;
CREATE TRIGGER {0}_before_insert_idgenerate_trigger BEFORE INSERT ON {0}
FOR EACH ROW
WHEN IFNULL((SELECT IntValue FROM `syncdata` WHERE Key = 'AutoIdDisabled'),0) <> 1
BEGIN
    INSERT OR REPLACE INTO `syncdata` (`Key`, `IntValue`)
      VALUES('AutoID_{0}',(SELECT IFNULL(IFNULL(
        (SELECT s.IntValue
        FROM `syncdata` as s
        WHERE s.`Key` = 'AutoID_{0}' AND NOT EXISTS (SELECT {1} FROM {0} WHERE {1} = s.IntValue + {3})),
        (SELECT MAX({1}) FROM {0} WHERE ({1} % {3}) = {2})),
        {2} - {3}) + {3}));

    INSERT OR REPLACE INTO `syncdata` (`Key`, `IntValue`)
      VALUES ('LastAutoID', (SELECT `IntValue` FROM `syncdata` WHERE `Key` = 'AutoID_{0}'));
END", table.Table, table.IdField, offset, step));
                // While auto-ID is disabled, LastAutoID is set to NULL so that no stale generated
                // ID is reported.
                dProvider.ExecuteNonQuery(string.Format(@"DROP TRIGGER IF EXISTS {0}_before_insert_idclear_trigger;
CREATE TRIGGER {0}_before_insert_idclear_trigger BEFORE INSERT ON {0}
FOR EACH ROW
WHEN IFNULL((SELECT IntValue FROM `syncdata` WHERE Key = 'AutoIdDisabled'),0) = 1
BEGIN
    INSERT OR REPLACE INTO `syncdata` (`Key`, `IntValue`)
      VALUES ('LastAutoID', NULL);
END", table.Table));
                // Rewrites the new row's ID to the generated value when tracking is already
                // disabled, so no extra work is needed to hide the update.
                dProvider.ExecuteNonQuery(string.Format(@"DROP TRIGGER IF EXISTS {0}_after_insert_idupdate_trigger;
CREATE TRIGGER {0}_after_insert_idupdate_trigger AFTER INSERT ON {0}
FOR EACH ROW
WHEN IFNULL((SELECT IntValue FROM `syncdata` WHERE Key = 'AutoIdDisabled'),0) <> 1 AND IFNULL((SELECT IntValue FROM `syncdata` WHERE Key = 'TrackingDisabled'),0) = 1
BEGIN
    UPDATE {0} SET `{1}` = IFNULL((SELECT IntValue FROM `syncdata` WHERE Key = 'AutoID_{0}'), NEW.`{1}`) WHERE {0}.`{1}` = NEW.`{1}`;
END", table.Table, table.IdField));
                // When tracking is on, it is switched off around the ID rewrite so the update
                // trigger does not log a 'U' row, then set back to 0.
                dProvider.ExecuteNonQuery(string.Format(@"DROP TRIGGER IF EXISTS {0}_after_insert_idupdate_disable_tracking_trigger;
CREATE TRIGGER {0}_after_insert_idupdate_disable_tracking_trigger AFTER INSERT ON {0}
FOR EACH ROW
WHEN IFNULL((SELECT IntValue FROM `syncdata` WHERE Key = 'AutoIdDisabled'),0) <> 1 AND IFNULL((SELECT IntValue FROM `syncdata` WHERE Key = 'TrackingDisabled'),0) <> 1
BEGIN
    INSERT OR REPLACE INTO `syncdata` (`Key`, `IntValue`) VALUES('TrackingDisabled', 1);

    UPDATE {0} SET `{1}` = IFNULL((SELECT IntValue FROM `syncdata` WHERE Key = 'AutoID_{0}'), NEW.`{1}`) WHERE {0}.`{1}` = NEW.`{1}`;

    INSERT OR REPLACE INTO `syncdata` (`Key`, `IntValue`) VALUES('TrackingDisabled', 0);
END",
                    table.Table, table.IdField));
            }

            // Logs 'I' with the ID from AutoID_<table> when present, since NEW still holds the
            // pre-rewrite ID; otherwise NEW's ID is used. TrackingDisabled is raised while the log
            // row is written and set to 0 afterwards.
            dProvider.ExecuteNonQuery(string.Format(@"DROP TRIGGER IF EXISTS {0}_insert_trigger;
CREATE TRIGGER {0}_insert_trigger AFTER INSERT ON {0}
FOR EACH ROW
WHEN IFNULL((SELECT IntValue FROM `syncdata` WHERE Key = 'TrackingDisabled'),0) <> 1
BEGIN
    INSERT OR REPLACE INTO `syncdata` (`Key`, `IntValue`) VALUES('TrackingDisabled', 1);

    INSERT INTO `tracking` (`Table`, `TableId`, `ChangeType`, `ForeignIDs`)
      VALUES ('{0}', IFNULL((SELECT IntValue FROM `syncdata` WHERE Key = 'AutoID_{0}'), NEW.`{1}`), 'I', {2});

    INSERT OR REPLACE INTO `syncdata` (`Key`, `IntValue`) VALUES('TrackingDisabled', 0);
END",
                    table.Table, table.IdField, GetForeignIdValueClause(table, useNewValues: true)));
            // Logs updates as 'U' under NEW's ID, unless TrackingDisabled is 1.
            dProvider.ExecuteNonQuery(string.Format(@"DROP TRIGGER IF EXISTS {0}_update_trigger;
CREATE TRIGGER {0}_update_trigger AFTER UPDATE ON {0}
FOR EACH ROW
WHEN IFNULL((SELECT IntValue FROM `syncdata` WHERE Key = 'TrackingDisabled'),0) <> 1
BEGIN
    INSERT INTO `tracking` (`Table`, `TableId`, `ChangeType`, `ForeignIDs`)
      VALUES ('{0}', NEW.`{1}`, 'U', {2});
END",
                    table.Table, table.IdField, GetForeignIdValueClause(table, useNewValues: true)));
            // Logs deletes as 'D' under OLD's ID, with foreign IDs from OLD values.
            dProvider.ExecuteNonQuery(string.Format(@"DROP TRIGGER IF EXISTS {0}_delete_trigger;
CREATE TRIGGER {0}_delete_trigger AFTER DELETE ON {0}
FOR EACH ROW
WHEN IFNULL((SELECT IntValue FROM `syncdata` WHERE Key = 'TrackingDisabled'),0) <> 1
BEGIN
    INSERT INTO `tracking` (`Table`, `TableId`, `ChangeType`, `ForeignIDs`)
      VALUES ('{0}', OLD.`{1}`, 'D', {2});
END",
                    table.Table, table.IdField, GetForeignIdValueClause(table, useNewValues: false)));
        }
        
        /// <summary>
        /// Only the column drop ignores errors; a failure to drop either table propagates.
        /// </summary>
        public override void DeProvisionDatabase()
        {
            try { dProvider.ExecuteNonQuery("ALTER TABLE `objects` DROP COLUMN `ManagingReplicaID`"); }
            catch { }
            dProvider.ExecuteNonQuery("DROP TABLE IF EXISTS `tracking`");
            dProvider.ExecuteNonQuery("DROP TABLE IF EXISTS `syncdata`");
        }
        
        /// <summary>
        /// Removes all seven triggers that ProvisionTable can create; IF EXISTS covers tables with
        /// custom IDs that never got the first four.
        /// </summary>
        public override void DeProvisionTable(TableDescriptor table)
        {
            if (table == null)
                throw new ArgumentNullException("table");

            dProvider.ExecuteNonQuery(string.Format("DROP TRIGGER IF EXISTS {0}_before_insert_idgenerate_trigger", table.Table));
            dProvider.ExecuteNonQuery(string.Format("DROP TRIGGER IF EXISTS {0}_before_insert_idclear_trigger", table.Table));
            dProvider.ExecuteNonQuery(string.Format("DROP TRIGGER IF EXISTS {0}_after_insert_idupdate_trigger", table.Table));
            dProvider.ExecuteNonQuery(string.Format("DROP TRIGGER IF EXISTS {0}_after_insert_idupdate_disable_tracking_trigger", table.Table));
            dProvider.ExecuteNonQuery(string.Format("DROP TRIGGER IF EXISTS {0}_insert_trigger;", table.Table));
            dProvider.ExecuteNonQuery(string.Format("DROP TRIGGER IF EXISTS {0}_update_trigger;", table.Table));
            dProvider.ExecuteNonQuery(string.Format("DROP TRIGGER IF EXISTS {0}_delete_trigger;", table.Table));
        }
    }
}
