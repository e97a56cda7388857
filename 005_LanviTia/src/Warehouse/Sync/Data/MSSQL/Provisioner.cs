/*
 * Prepares a SQL Server database for synchronization. Database-level calls create or drop the
 * shared Tracking and SyncData tables and the ManagingReplicaID column on Objects. Table-level
 * calls add or drop per-table triggers. The database must be provisioned first, because
 * ProvisionTable writes straight into SyncData and the triggers write into Tracking. Two flag
 * characters at the start of the session's CONTEXT_INFO steer every trigger.
 */
using System.Linq;
using System;
using System.Collections.Generic;

namespace Warehouse.Sync.Data.MSSQL {
    /// <summary>
    /// MSSQL SQL provisioner, used for schema updates.
    /// </summary>
    /// <seealso cref="Warehouse.Sync.Data.SQL.Provisioner" />
    internal class Provisioner
        : Warehouse.Sync.Data.SQL.Provisioner {
        /// <summary>
        /// Initializes a new instance of the <see cref="Provisioner" /> class.
        /// </summary>
        /// <param name="dProvider">The d provider.</param>
        public Provisioner(Warehouse.Data.MSSQL.DataProvider dProvider)
            : base(dProvider) {
            // Nothing to be done.
        }
        /// <summary>
        /// Provisions database by modifying the schema adding the required tables, triggers and columns.
        /// </summary>
        /// <param name="useBigIds">if set to <c>true</c> [use big ids].</param>
        public override void ProvisionDatabase(bool useBigIds) {
            // Dropping first makes provisioning repeatable, but it discards any change rows
            // already logged.
            this.dProvider.ExecuteNonQuery(@"IF (OBJECT_ID(N'[dbo].[Tracking]') IS NOT NULL) DROP TABLE [dbo].[Tracking]");
            // ID grows with each logged change. ChangeType holds the letter I, U or D written by
            // the triggers, and ForeignIDs holds the text built by GetForeignIdValueClause.
            this.dProvider.ExecuteNonQuery(@"CREATE TABLE [Tracking] (
	[ID] [bigint] IDENTITY(1,1) NOT NULL,
    [Table] nvarchar(45) NULL,
    [TableID] nvarchar(45) NULL,
    [ChangeType] char NULL,
    [ForeignIDs] nvarchar(255) NULL
) ON [PRIMARY]");

            this.CreateSyncData(useBigIds: useBigIds);

            // The column is added only when it is absent, so repeated runs keep existing
            // ManagingReplicaID values.
            var allColumns = this.dProvider.GetAllColumns("objects");
            if (!allColumns.Contains("ManagingReplicaID"))
                this.dProvider.ExecuteNonQuery(@"ALTER TABLE [dbo].[Objects] ADD [ManagingReplicaID] char(36) NULL");
        }

        /// <summary>
        /// Rebuilds the key/value table that holds each table's last assigned id
        /// (AutoID_&lt;table&gt;) and the lock rows, losing any stored counters. IntValue becomes
        /// bigint under useBigIds so stored ids fit the widened columns.
        /// </summary>
        private void CreateSyncData(bool useBigIds) {
            this.dProvider.ExecuteNonQuery(@"IF (OBJECT_ID(N'[dbo].[SyncData]') IS NOT NULL) DROP TABLE [dbo].[SyncData]");
            this.dProvider.ExecuteNonQuery(String.Format(
@"CREATE TABLE [SyncData] (
    [Key] nvarchar(50) NOT NULL,
    [IntValue] {0} NULL
) ON [PRIMARY]",
                useBigIds ? "bigint" : "int"));

            this.dProvider.ExecuteNonQuery(@"ALTER TABLE [dbo].[SyncData] WITH NOCHECK ADD CONSTRAINT [PK_SyncData] PRIMARY KEY CLUSTERED ([Key] ) ON [PRIMARY]");
        }

        /// <summary>
        /// Provisions table by modifying the schema adding the required tables, triggers and columns.
        /// </summary>
        /// <param name="table">The table.</param>
        public override void ProvisionTable(Warehouse.Sync.Common.TableDescriptor table, Int32 offset, Int32 step, bool useBigIds) {
            if (table == null)
                throw (new ArgumentNullException("table"));

            // The table's own id is included only when ids are generated here. All distinct
            // foreign id columns are included too, so referencing columns are widened together
            // with it.
            if (useBigIds) {
                var bigIds = new List<string>();
                if (!table.CustomIdGeneration)
                    bigIds.Add(table.IdField);
                bigIds.AddRange(table.ForeignIds.Select(f => f.LocalIdField).Distinct());

                this.dProvider.ConvertTableForBigIds(table.Table, bigIds.ToArray());
            }

            // Tables with custom id generation keep their inserts unchanged. Only the others get
            // the INSTEAD OF INSERT trigger that assigns ids.
            if (!table.CustomIdGeneration) {
                // The trigger created below ends by rewriting CONTEXT_INFO as the two flag
                // characters followed by the last id it assigned (or @@identity when ids are
                // kept), padded with spaces to 128 characters.
                this.dProvider.ExecuteNonQuery(String.Format(
@"IF (OBJECT_ID(N'[dbo].[{0}_InsteadOfInsertTrigger]') IS NOT NULL)
    DROP TRIGGER [dbo].[{0}_InsteadOfInsertTrigger]", table.Table));

                // The column list is fixed into the trigger text here. A column added to the table
                // later is not copied by the trigger until the table is provisioned again.
                var allColumns = this.dProvider.GetAllColumns(table.Table);
                // Placeholders are {0} table, {1} id column, {2} offset, {3} step and {4} the
                // other columns. If CONTEXT_INFO char 1 is '1', the caller's ids are kept; a
                // missing char counts as '0'. Otherwise, the serializable update of AutoID_Lock
                // makes concurrent inserters wait. Each row then gets the stored AutoID_{0} plus
                // step if that id is free, else the highest id with id % step = offset plus step,
                // else offset. Example: offset 3, step 10, empty table, two rows gives ids 3 and
                // 13, and 13 is stored.
                this.dProvider.ExecuteNonQuery(String.Format(@"CREATE TRIGGER {0}_InsteadOfInsertTrigger ON [{0}] INSTEAD OF INSERT
AS
DECLARE @new_id bigint;
DECLARE @binVar varbinary(128);  
DECLARE @strVar varchar(128);  
DECLARE @strAutoId char;
DECLARE @strTrackingDisabled char;
DECLARE @skip int;
DECLARE @totalInserted int;
SET NOCOUNT ON;

SELECT @totalInserted = (SELECT COUNT(*) FROM inserted);
IF @totalInserted = 0
	RETURN;

SET @strVar = CONVERT(varchar(max), CONTEXT_INFO())
SET @strAutoId = ISNULL((SELECT SUBSTRING(@strVar,1,1)),'0')
IF LEN(@strAutoId) = 0
	SET @strAutoId = '0'

SET @strTrackingDisabled = ISNULL((SELECT SUBSTRING(@strVar,2,1)),'0')
IF LEN(@strTrackingDisabled) = 0
	SET @strTrackingDisabled = '0'

IF @strAutoId <> '1'
BEGIN
    UPDATE [SyncData] WITH (serializable) SET [IntValue] = @@SPID WHERE [Key] = 'AutoID_Lock'
	IF @@rowcount = 0 and @@error = 0
		INSERT INTO [SyncData] ([Key], [IntValue]) VALUES('AutoID_Lock', @@SPID);

	SELECT @new_id = (SELECT s.IntValue
		FROM [SyncData] as s
		WHERE s.[Key] = 'AutoID_{0}' AND NOT EXISTS (SELECT {1} FROM [{0}] WHERE {1} = s.IntValue + {3})) + {3};

    SET IDENTITY_INSERT [{0}] ON

	SET @skip = 0;
	WHILE @skip < @totalInserted
	BEGIN  
		SELECT @new_id = ISNULL(ISNULL(@new_id,
			(SELECT MAX({1}) + {3} FROM [{0}] WHERE ({1} % {3}) = {2})),
			{2});

		INSERT INTO [{0}] ([{1}], {4})
		SELECT TOP 1 @new_id as [{1}], {4} FROM (
				SELECT *, ROW_NUMBER() OVER (ORDER BY [{1}]) AS ROW_NUM
				FROM inserted) x
			WHERE ROW_NUM = @skip + 1

		SET @skip = @skip + 1
		IF @skip < @totalInserted
		BEGIN
			IF EXISTS (SELECT {1} FROM [{0}] WHERE {1} = @new_id + {3})
				SELECT @new_id = null
			ELSE
				SELECT @new_id = @new_id + {3}
		END
	END
	
    SET IDENTITY_INSERT [{0}] OFF

	UPDATE [SyncData] SET [IntValue] = @new_id WHERE [Key] = 'AutoID_{0}'
	IF @@rowcount = 0 and @@error = 0
		INSERT INTO [SyncData] ([Key], [IntValue]) VALUES('AutoID_{0}', @new_id);

    SET @binVar = CONVERT(varbinary(128), LEFT(@strAutoId + @strTrackingDisabled + CONVERT(varchar, @new_id) + REPLICATE(' ', 128), 128));
    SET CONTEXT_INFO @binVar;
END
ELSE
BEGIN
	INSERT INTO [{0}] ([{1}], {4})
	SELECT [{1}], {4} FROM inserted

    SET @binVar = CONVERT(varbinary(128), LEFT(@strAutoId + @strTrackingDisabled + CONVERT(varchar, @@identity) + REPLICATE(' ', 128), 128));
    SET CONTEXT_INFO @binVar;
END", table.Table, table.IdField, offset, step, String.Join(", ", allColumns
                    .Where(c => c != table.IdField)
                    .OrderBy(c => c)
                    .Select(c => @"[" + c + @"]"))));

                // A plain insert against the primary key on Key, so no such row may exist yet, as
                // is the case right after CreateSyncData.
                this.dProvider.ExecuteNonQuery(String.Format(
    @"INSERT INTO [SyncData] ([Key], [IntValue]) VALUES('AutoID_Lock_{0}', 0)", table.Table));
            }

            this.dProvider.ExecuteNonQuery(String.Format(
@"IF (OBJECT_ID(N'[dbo].[{0}_AfterInsertTrigger]') IS NOT NULL)
    DROP TRIGGER [dbo].[{0}_AfterInsertTrigger]", table.Table));
            // Each tracking trigger is skipped when CONTEXT_INFO char 2 is '1'. Otherwise it logs
            // one Tracking row per affected row, with the table name, the row id, the change
            // letter and the foreign id text.
            this.dProvider.ExecuteNonQuery(String.Format(
@"CREATE TRIGGER {0}_AfterInsertTrigger ON [{0}] AFTER INSERT
AS
IF (SELECT ISNULL(SUBSTRING(CONVERT(varchar(max), CONTEXT_INFO()),2,1), '0')) <> '1'
BEGIN
	SET NOCOUNT ON;

	INSERT INTO [Tracking] ([Table], [TableID], [ChangeType], [ForeignIDs])
	SELECT '{0}', [{1}], 'I', {2}
    FROM inserted
END", table.Table, table.IdField, this.GetForeignIdValueClause(table)));

            this.dProvider.ExecuteNonQuery(String.Format(
@"IF (OBJECT_ID(N'[dbo].[{0}_AfterUpdateTrigger]') IS NOT NULL)
    DROP TRIGGER [dbo].[{0}_AfterUpdateTrigger]", table.Table));
            // Updates read from inserted, so ForeignIDs shows the references after the change.
            this.dProvider.ExecuteNonQuery(String.Format(
@"CREATE TRIGGER {0}_AfterUpdateTrigger ON [{0}] AFTER UPDATE
AS
IF (SELECT ISNULL(SUBSTRING(CONVERT(varchar(max), CONTEXT_INFO()),2,1), '0')) <> '1'
BEGIN
	SET NOCOUNT ON;

	INSERT INTO [Tracking] ([Table], [TableID], [ChangeType], [ForeignIDs])
	SELECT '{0}', [{1}], 'U', {2}
    FROM inserted
END", table.Table, table.IdField, this.GetForeignIdValueClause(table)));

            this.dProvider.ExecuteNonQuery(String.Format(
@"IF (OBJECT_ID(N'[dbo].[{0}_AfterDeleteTrigger]') IS NOT NULL)
    DROP TRIGGER [dbo].[{0}_AfterDeleteTrigger]", table.Table));
            // Deletes read from deleted, so the logged ids are those of the removed rows.
            this.dProvider.ExecuteNonQuery(String.Format(
@"CREATE TRIGGER {0}_AfterDeleteTrigger ON [{0}] AFTER DELETE
AS
IF (SELECT ISNULL(SUBSTRING(CONVERT(varchar(max), CONTEXT_INFO()),2,1), '0')) <> '1'
BEGIN
	SET NOCOUNT ON;

	INSERT INTO [Tracking] ([Table], [TableID], [ChangeType], [ForeignIDs])
	SELECT '{0}', [{1}], 'D', {2}
    FROM deleted
END", table.Table, table.IdField, this.GetForeignIdValueClause(table)));
        }

        /// <summary>
        /// Re-provisions database by modifying the schema adding the required tables, triggers and columns.
        /// </summary>
        /// <param name="useBigIds">if set to <c>true</c> [use big ids].</param>
        public override void ReProvisionDatabase(bool useBigIds) {
            // Unlike ProvisionDatabase, this keeps Tracking but rebuilds SyncData. The stored
            // counters and per-table lock rows are therefore gone, and the triggers fall back to
            // MAX-based ids.
            this.CreateSyncData(useBigIds: useBigIds);

            var allColumns = this.dProvider.GetAllColumns("objects");
            if (!allColumns.Contains("ManagingReplicaID"))
                this.dProvider.ExecuteNonQuery(@"ALTER TABLE [dbo].[Objects] ADD [ManagingReplicaID] char(36) NULL");
        }

        /// <summary>
        /// Removes the database provisioning by dropping any elements that were previously added.
        /// </summary>
        public override void DeProvisionDatabase() {
            // The column drop and both table drops each run only if the object exists.
            var allColumns = this.dProvider.GetAllColumns("objects");
            if (allColumns.Contains("ManagingReplicaID"))
                this.dProvider.ExecuteNonQuery(@"ALTER TABLE [dbo].[Objects] DROP COLUMN [ManagingReplicaID]");

            this.dProvider.ExecuteNonQuery(@"IF (OBJECT_ID(N'[dbo].[Tracking]') IS NOT NULL) DROP TABLE [dbo].[Tracking]");
            this.dProvider.ExecuteNonQuery(@"IF (OBJECT_ID(N'[dbo].[SyncData]') IS NOT NULL) DROP TABLE [dbo].[SyncData]");
        }

        /// <summary>
        /// De provisions table by dropping any elements that were previously added.
        /// </summary>
        /// <param name="table">The table.</param>
        public override void DeProvisionTable(Warehouse.Sync.Common.TableDescriptor table) {
            if (table == null)
                throw (new ArgumentNullException("table"));

            // Every drop is guarded, so this also works for tables with custom id generation,
            // which have no INSTEAD OF trigger. The big-id conversion from ProvisionTable is not
            // reversed.
            this.dProvider.ExecuteNonQuery(String.Format(
@"IF (OBJECT_ID(N'[dbo].[{0}_InsteadOfInsertTrigger]') IS NOT NULL)
    DROP TRIGGER [dbo].[{0}_InsteadOfInsertTrigger]", table.Table));
            this.dProvider.ExecuteNonQuery(String.Format(
@"IF (OBJECT_ID(N'[dbo].[{0}_AfterInsertTrigger]') IS NOT NULL)
    DROP TRIGGER [dbo].[{0}_AfterInsertTrigger]", table.Table));
            this.dProvider.ExecuteNonQuery(String.Format(
@"IF (OBJECT_ID(N'[dbo].[{0}_AfterUpdateTrigger]') IS NOT NULL)
    DROP TRIGGER [dbo].[{0}_AfterUpdateTrigger]", table.Table));
            this.dProvider.ExecuteNonQuery(String.Format(
@"IF (OBJECT_ID(N'[dbo].[{0}_AfterDeleteTrigger]') IS NOT NULL)
    DROP TRIGGER [dbo].[{0}_AfterDeleteTrigger]", table.Table));
        }

        /// <summary>
        /// Builds a SQL expression that yields text such as {"CustomerID":"5","StoreID":"7"} for a
        /// row. Each field adds a quoted name, the converted value and '",'; the last piece is then
        /// swapped for '"' to drop the trailing comma. The count check keeps the opening brace when
        /// there are no foreign ids, which gives {}.
        /// </summary>
        protected override string GetForeignIdValueClause(Warehouse.Sync.Common.TableDescriptor table, bool useNewValues = true) {
            var result = new List<string>() { "'{'" };
            result.AddRange(table.ForeignIds.Select(f => f.LocalIdField).Distinct()
                .SelectMany(idField => new[] {
                    String.Format(@"'""{0}"":""'", idField),
                    String.Format(@"CONVERT(varchar, ISNULL([{0}],''))", idField),
                    @"'"",'"}));

            var resultCount = result.Count;
            if (resultCount > 1)
                result[resultCount - 1] = @"'""'";
            result.Add("'}'");

            return this.dProvider.GetConcatStatement(result.ToArray());
        }
    }
}
