using System;
using System.Collections.Generic;
using System.Linq;

namespace Warehouse.Data
{
    public abstract partial class DataProvider
    {
        /// <summary>
        /// One table of the schema: its name, its auto-increment id column, the entity types whose
        /// [DbColumn] members (and those of every type derived from them) give its columns, and
        /// columns that no entity carries.
        /// </summary>
        protected sealed class TableDefinition
        {
            public string Name;
            /// <summary>
            /// When null, the id is the first column map of the first entity type found. When there
            /// is none of either, CREATE TABLE names it "Id".
            /// </summary>
            public string IdColumn;
            /// <summary>
            /// Empty by default, so a table whose columns are all declared in Columns needs no
            /// entity type.
            /// </summary>
            public string[] EntityTypes = new string[0];
            /// <summary>
            /// Columns no entity carries. When an entity member has the same name (case ignored),
            /// the member's type is used and this entry is skipped.
            /// </summary>
            public KeyValuePair<string, Type>[] Columns = new KeyValuePair<string, Type>[0];
        }

        /// <summary>
        /// A column name with the CLR type it maps to; C&lt;long?&gt;("UserId") gives a nullable
        /// long column.
        /// </summary>
        private static KeyValuePair<string, Type> C<TValue>(string name) => new KeyValuePair<string, Type>(name, typeof(TValue));

        /// <summary>
        /// Full type names are looked up in this assembly. A name that does not resolve is skipped
        /// and adds no columns.
        /// </summary>
        private const string Entities = "Warehouse.Business.Entities.";

        /// <summary>The tables the program reads and writes.</summary>
        protected static readonly TableDefinition[] Schema =
        {
            new TableDefinition { Name = "Users", IdColumn = "UserId", EntityTypes = new [] { Entities + "User" } },
            new TableDefinition { Name = "UsersImages", IdColumn = "user_image_id", EntityTypes = new [] { Entities + "UserImage" } },
            new TableDefinition { Name = "UsersProperties", IdColumn = "user_property_id", EntityTypes = new [] { Entities + "UserProperty" } },
            new TableDefinition { Name = "Workstations", EntityTypes = new [] { Entities + "Workstation" } },
            new TableDefinition { Name = "WorkstationsGroups", EntityTypes = new [] { Entities + "WorkstationsGroup" } },
            new TableDefinition { Name = "goodstags", IdColumn = "ItemsTagId", EntityTypes = new [] { Entities + "ItemsTag" } },
            new TableDefinition { Name = "objectstags", IdColumn = "LocationsTag_Id", EntityTypes = new [] { Entities + "LocationsTag" } },
            new TableDefinition { Name = "PartnersTags", IdColumn = "Partners_Tags_Id", EntityTypes = new [] { Entities + "PartnersTag" } },
            new TableDefinition
            {
                Name = "TagsConnections", IdColumn = "TagsConnectionId",
                Columns = new [] { C<string> ( "TagKind" ), C<long> ( "ParentId" ), C<bool> ( "IsGroup" ), C<long> ( "TagId" ), C<long> ( "ConnectionType" ) }
            },
            new TableDefinition { Name = "goodsimages", IdColumn = "Id_ItemImage", EntityTypes = new [] { Entities + "ItemImage" } },
            new TableDefinition { Name = "objectsimages", IdColumn = "LocationImageId", EntityTypes = new [] { Entities + "LocationImage" } },
            new TableDefinition { Name = "PartnersImages", IdColumn = "PartnerImage_Id", EntityTypes = new [] { Entities + "PartnerImage" } },
            new TableDefinition { Name = "goodsproperties", IdColumn = "Id_ItemProperty", EntityTypes = new [] { Entities + "ItemProperty" } },
            new TableDefinition { Name = "objectsproperties", IdColumn = "LocationPropertyId", EntityTypes = new [] { Entities + "LocationsProperty" } },
            new TableDefinition { Name = "PartnersProperties", IdColumn = "Id", EntityTypes = new [] { Entities + "PartnerProperty" } },
            new TableDefinition { Name = "PriceRules", IdColumn = "PriceRule_Id", EntityTypes = new [] { Entities + "PriceRule" } },
            new TableDefinition { Name = "PaymentAccountRules", IdColumn = "PriceRuleId", EntityTypes = new [] { Entities + "PaymentAccountRule" } },
            new TableDefinition { Name = "Vouchers", IdColumn = "VoucherId", EntityTypes = new [] { Entities + "Voucher" } },
            new TableDefinition { Name = "ApplicationLog", IdColumn = "AppLogId", EntityTypes = new [] { Entities + "ApplicationLogEntry" },
                Columns = new [] { C<string> ( "AppLogMessage" ), C<long> ( "AppLogUserId" ), C<DateTime> ( "AppLogTimeStamp" ), C<string> ( "AppLogMessageSource" ) } },
            new TableDefinition { Name = "InternalLog", IdColumn = "LogId", EntityTypes = new [] { Entities + "InternalLogEntry" }, Columns = new [] { C<string> ( "LogText" ) } },
            new TableDefinition { Name = "Configuration", IdColumn = "ConfigurationID", EntityTypes = new [] { Entities + "ConfigEntry" } },
            new TableDefinition
            {
                Name = "CustomConfig", IdColumn = "Id",
                Columns = new [] { C<string> ( "Category" ), C<string> ( "Profile" ), C<string> ( "Key" ), C<string> ( "SubKey" ), C<string> ( "Format" ),
                    C<long?> ( "UserId" ), C<long?> ( "WorkstationId" ), C<byte []> ( "Data" ) }
            },
            new TableDefinition { Name = "Localizations", IdColumn = "LocalizationId", EntityTypes = new [] { Entities + "LocalizationEntry" } },
            new TableDefinition { Name = "Payments", IdColumn = "PaymentId", EntityTypes = new [] { Entities + "Payment" } },
            new TableDefinition { Name = "goods", IdColumn = "ItemId", EntityTypes = new [] { Entities + "Item" },
                Columns = new [] { C<string> ( "ItemMeasUnit" ), C<string> ( "ItemMeasUnit2" ), C<long> ( "GroupId" ), C<long> ( "DeletedFlag" ) } },
            new TableDefinition { Name = "Partners", IdColumn = "PartnerId", EntityTypes = new [] { Entities + "Partner" }, Columns = new [] { C<string> ( "PartnerCode" ), C<string> ( "PartnerName" ), C<long> ( "GroupId" ), C<long> ( "DeletedFlag" ) } },
            new TableDefinition { Name = "objects", IdColumn = "ID", EntityTypes = new [] { Entities + "Location" },
                Columns = new [] { C<string> ( "LocationCode" ), C<string> ( "LocationName" ), C<long> ( "GroupId" ), C<long> ( "DeletedFlag" ), C<string> ( "ManagingReplicaID" ) } },
            new TableDefinition { Name = "VATGroups", IdColumn = "VATGroupId", EntityTypes = new [] { Entities + "VATGroup" },
                Columns = new [] { C<string> ( "VATGroupCode" ), C<string> ( "VATGroupName" ), C<double> ( "VATGroupValue" ) } },
            new TableDefinition { Name = "PaymentTypes", IdColumn = "PaymentTypeId", EntityTypes = new [] { Entities + "PaymentType" },
                Columns = new [] { C<string> ( "PaymentTypeCode" ), C<string> ( "PaymentType_Name" ), C<long> ( "PaymentType_Type" ), C<bool> ( "PaymentTypePrintCashReceiptByDefault" ) } },
            new TableDefinition { Name = "goodsgroups", IdColumn = "ItemsGroupId", EntityTypes = new [] { Entities + "ItemsGroup" } },
            new TableDefinition { Name = "PartnersGroups", IdColumn = "PartnersGroupId", EntityTypes = new [] { Entities + "PartnersGroup" } },
            new TableDefinition { Name = "objectsgroups", IdColumn = "LocationsGroupId", EntityTypes = new [] { Entities + "LocationsGroup" } },
            new TableDefinition { Name = "UsersGroups", IdColumn = "UsersGroupId", EntityTypes = new [] { Entities + "UsersGroup" } },
            new TableDefinition { Name = "UsersTags", IdColumn = "UsersTagId", EntityTypes = new [] { Entities + "UsersTag" } },
            new TableDefinition { Name = "TurnoverTypes", IdColumn = "TurnoverTypeId", EntityTypes = new [] { Entities + "TurnoverType" },
                Columns = new [] { C<string> ( "TurnoverTypeCode" ), C<string> ( "TurnoverTypeName" ), C<long> ( "TurnoverTypeBaseType" ) } },
            new TableDefinition { Name = "PaymentAccounts", IdColumn = "PaymentAccountId", EntityTypes = new [] { Entities + "PaymentAccount" },
                Columns = new [] { C<string> ( "PaymentAccountCode" ), C<string> ( "PaymentAccountName" ) } },
            new TableDefinition { Name = "CashBook", IdColumn = "CashBookEntryId", EntityTypes = new [] { Entities + "CashBookEntry" } },
            new TableDefinition { Name = "Lots", IdColumn = "LotId", EntityTypes = new [] { Entities + "Lot" } },
            new TableDefinition
            {
                // One row per operation number: the header state of the operation.
                Name = "OperationNumbers", IdColumn = "Id",
                Columns = new [] { C<long> ( "OperationType" ), C<long> ( "OperationNumber" ), C<long> ( "LocationId" ), C<long> ( "OperationState" ) }
            },
            new TableDefinition
            {
                // One row per operation line; the header values are repeated on every line.
                Name = "Operations", IdColumn = "OperationDetailId",
                EntityTypes = new [] { "Warehouse.Business.Operations.Operation", "Warehouse.Business.Operations.OperationDetail" },
                Columns = new []
                {
                    C<long> ( "OperationType" ), C<long> ( "OperationNumber" ), C<long> ( "LocationId" ), C<long> ( "PartnerId" ), C<long> ( "UserId" ),
                    C<long> ( "OperationsUser" ), C<DateTime> ( "OperationDate" ), C<long> ( "ItemId" ), C<double> ( "OperationDetailQuantity" ),
                    C<double> ( "OperationDetailPriceIn" ), C<double> ( "OperationDetailPriceOut" ), C<double> ( "OperationDetailDiscount" ),
                    C<double> ( "OperationDetailVatIn" ), C<double> ( "OperationDetailVatOut" ), C<long> ( "OperationDetailReferenceId" ),
                    C<long?> ( "ChildLocationId" ), C<long?> ( "LotId" ), C<long> ( "Operations_Journal" ), C<double> ( "StockApplied" ), C<long?> ( "TargetLocationId" ), C<double> ( "TargetStockApplied" ),
                    C<long> ( "Sign" )
                }
            },
            new TableDefinition { Name = "OperationsProperties", IdColumn = "Id", EntityTypes = new [] { "Warehouse.Business.Operations.OperationProperty" } },
            new TableDefinition
            {
                // Quantity of each item (and lot) in each location.
                Name = "Store", IdColumn = "StoreId",
                Columns = new [] { C<long> ( "ItemId" ), C<long> ( "LocationId" ), C<double> ( "Qtty" ), C<double> ( "Price" ), C<long> ( "LotId" ) }
            },
            new TableDefinition
            {
                // Document (invoice) numbers taken, per location (0 = shared sequence).
                Name = "DocumentNumbers", IdColumn = "DocumentId",
                Columns = new [] { C<long> ( "LocationId" ), C<long> ( "DocumentNumber" ) }
            },
            new TableDefinition
            {
                // Documents (invoices) issued for operations.
                Name = "Documents", IdColumn = "DocumentDocumentId", EntityTypes = new [] { "Warehouse.Business.Documents.InvoiceBase" },
                Columns = new []
                {
                    C<long> ( "DocumentNumber" ), C<DateTime> ( "DocumentDate" ), C<long> ( "DocumentType" ), C<DateTime> ( "TaxDate" ), C<long> ( "PartnerId" ),
                    C<string> ( "Recipient" ), C<string> ( "Provider" ), C<long> ( "PaymentMethod" ), C<long> ( "OperationType" )
                }
            },
            new TableDefinition { Name = "DocumentOperations", IdColumn = "Id", Columns = new [] { C<long> ( "DocumentId" ), C<long> ( "OperationType" ), C<long> ( "OperationNumber" ) } },
            new TableDefinition { Name = "Currencies", IdColumn = "CurrencyId", EntityTypes = new [] { Entities + "Currency" } },
            new TableDefinition { Name = "CompanyRecords", IdColumn = "CompanyId", EntityTypes = new [] { Entities + "CompanyRecord" } },
            new TableDefinition { Name = "PriceRuleUsages", IdColumn = "Id", Columns = new [] { C<long> ( "PriceRuleId" ), C<long> ( "PartnerId" ), C<DateTime> ( "UsageDate" ) } },
            new TableDefinition { Name = "FiscalSaleIds", IdColumn = "Id", Columns = new [] { C<string> ( "DeviceSerialNumber" ), C<long> ( "SaleNumber" ) } },
            new TableDefinition
            {
                // Fiscal receipts printed for operations.
                Name = "ECRReceipts", IdColumn = "ECRReceiptId", EntityTypes = new [] { Entities + "ECRReceipt" },
                Columns = new []
                {
                    C<long> ( "ECRReceiptOperationId" ), C<long> ( "ECRReceiptOperationType" ), C<long> ( "ECRReceiptType" ), C<long> ( "ECRReceiptNumber" ),
                    C<string> ( "ECRReceiptECRID" ), C<string> ( "ECRReceiptFMemoryID" ), C<string> ( "ECRReceiptUID" ), C<string> ( "ECRReceiptDescription" ),
                    C<string> ( "ECRReceiptStatus" ), C<DateTime> ( "ECRReceiptTimestamp" ), C<DateTime> ( "ECRReceiptExecutionTime" ), C<DateTime?> ( "ECRReceiptActualExecutionTime" )
                }
            },
        };

        /// <summary>
        /// The columns of a table: its extra columns, then the stored [DbColumn] members of its
        /// entity types and of all the types of this assembly derived from them; the id first.
        /// </summary>
        protected static List<KeyValuePair<string, Type>> GetTableColumns(TableDefinition table, out string idColumn)
        {
            var columns = new List<KeyValuePair<string, Type>>();
            // Names are compared without case, so "UserId" and "userid" become one column and the
            // first one seen keeps its type.
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            idColumn = table.IdColumn;

            Type[] assemblyTypes;
            // Derived entity types are found by scanning every type of this assembly.
            try
            {
                assemblyTypes = typeof(DataProvider).Assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException ex)
            {
                // Types that need an assembly missing at run time are left out.
                assemblyTypes = ex.Types.Where(t => t != null).ToArray();
            }
            foreach (var typeName in table.EntityTypes)
            {
                // Returns null for an unknown name rather than throwing.
                var baseType = typeof(DataProvider).Assembly.GetType(typeName);
                if (baseType == null)
                    continue;

                // The named type comes first so its columns lead. Derived types follow in the
                // order GetTypes returns them. Open generic types are skipped because they cannot
                // be mapped to columns.
                foreach (var type in new[] { baseType }.Concat(assemblyTypes.Where(t => t != baseType && baseType.IsAssignableFrom(t) && !t.ContainsGenericParameters)))
                    foreach (var map in GetColumnMaps(type))
                    {
                        // The id fallback is taken before the ReadOnly check, so a read-only first
                        // member can still become the id.
                        if (idColumn == null)
                            idColumn = map.Name;
                        // Read-only members are not stored columns. A name already added by a base
                        // or sibling type is not added again.
                        if (!map.ReadOnly && seen.Add(map.Name))
                            columns.Add(new KeyValuePair<string, Type>(map.Name, map.Type));
                    }
            }

            // Extra columns come after the entity columns and never replace one of them.
            foreach (var column in table.Columns)
                if (seen.Add(column.Key))
                    columns.Add(column);

            // An out parameter cannot be used inside a lambda, so it is copied first.
            var id = idColumn;
            // The id is removed wherever it came from, because CREATE TABLE writes it first with
            // the auto-increment type. Without this it would appear twice.
            columns.RemoveAll(c => string.Equals(c.Key, id, StringComparison.OrdinalIgnoreCase));
            return columns;
        }

        /// <summary>CREATE TABLE statements of the whole schema.</summary>
        protected IEnumerable<string> GetCreateTableStatements(bool ifNotExists = false)
        {
            foreach (var table in Schema)
            {
                string idColumn;
                var columns = GetTableColumns(table, out idColumn);
                // The id always comes first; "Id" is used when neither the table nor its entities
                // name one.
                var definitions = new List<string> { Quote(idColumn ?? "Id") + " " + AutoIdColumnType };
                // Column names are quoted; table names are written as they stand.
                definitions.AddRange(columns.Select(c => Quote(c.Key) + " " + GetColumnType(c.Value, null)));
                // With IF NOT EXISTS, a table that already exists is left as it is, so columns
                // added to its definition are not created.
                yield return "CREATE TABLE " + (ifNotExists ? "IF NOT EXISTS " : string.Empty) + table.Name + " ( " + string.Join(", ", definitions) + " )";
            }
        }

        /// <summary>Quotes a column name so that names like Order or Key can be used.</summary>
        protected virtual string Quote(string name)
        {
            return "\"" + name + "\"";
        }

        /// <summary>
        /// Creates a new database with every table of the schema and the default user
        /// (id 1, owner) and selects it. The progress callback gets 0..100.
        /// </summary>
        public virtual void CreateDatabase(string databaseName, CreateDatabaseType type, Action<double> progressCallback)
        {
            // The database is created and selected before the statements run, so the tables go
            // into it. It is made outside the transaction, so a rollback does not remove it.
            CreateEmptyDatabase(databaseName);
            Database = databaseName;

            // Built before the transaction starts, so an error while reading the entity types is
            // raised before anything is written.
            var statements = GetCreateTableStatements().ToList();
            BeginTransaction();
            try
            {
                for (var i = 0; i < statements.Count; i++)
                {
                    ExecuteNonQuery(statements[i]);
                    // The tables take 0..90 of the progress; with 50 statements, the 5th reports
                    // 90 * 5 / 50 = 9. The last 10 are reported only after the commit.
                    progressCallback?.Invoke(90.0 * (i + 1) / statements.Count);
                }

                // The owner is inserted with a fixed id of 1. "Order" is quoted because it is a
                // keyword.
                ExecuteNonQuery("INSERT INTO Users ( UserId, UserName, UserCode, UserLevel, \"Order\", DeletedFlag ) VALUES ( 1, @name, '', @level, 0, 0 )",
                    new DbParam("@name", "Owner"), new DbParam("@level", Warehouse.Business.Entities.UserAccessLevel.Owner));
                // The default rows share the transaction with the tables, so a failure in either
                // rolls back both.
                InsertDefaultRows();
                CommitTransaction();
            }
            catch
            {
                RollbackTransaction();
                throw;
            }
            // Reached only when the commit has succeeded; after a rollback the exception
            // propagates and 100 is never reported.
            progressCallback?.Invoke(100);
        }

        /// <summary>
        /// The rows the program expects in every database: location, partner, item and VAT group 1,
        /// payment types 1 (cash) and 4 (advance payment, the type of a payment drawn from advances),
        /// payment account 1 and the base turnover types (their ids are the BaseTurnoverType values).
        /// </summary>
        private void InsertDefaultRows()
        {
            // These ids are fixed at 1; other rows in this method refer to them, such as the
            // item's VAT group 1.
            InsertRow("objects", Col("ID", 1L), Col("LocationCode", string.Empty), Col("LocationName", "Default"), Col("GroupId", 1L), Col("DeletedFlag", 0L));
            InsertRow("Partners", Col("PartnerId", 1L), Col("PartnerCode", string.Empty), Col("PartnerName", "Default"), Col("PartnerAddress", string.Empty), Col("GroupId", 1L), Col("DeletedFlag", 0L));
            InsertRow("goods", Col("ItemId", 1L), Col("ItemCode", string.Empty), Col("ItemName", "Default"), Col("ItemMeasUnit", string.Empty), Col("ItemMeasUnitRatio", 1.0),
                Col("ItemType", Warehouse.Business.Entities.ItemType.Good), Col("ItemVatGroupId", 1L), Col("GroupId", 1L), Col("ItemParentId", -1L), Col("DeletedFlag", 0L));
            InsertRow("VATGroups", Col("VATGroupId", 1L), Col("VATGroupCode", string.Empty), Col("VATGroupName", "Default"), Col("VATGroupValue", 0.0));
            InsertRow("PaymentTypes", Col("PaymentTypeId", 1L), Col("PaymentTypeCode", string.Empty), Col("PaymentType_Name", "Cash"),
                Col("PaymentType_Type", BasePaymentType.Cash), Col("PaymentTypePrintCashReceiptByDefault", true));
            // Only ids 1 and 4 are inserted; this method inserts no payment types 2 or 3.
            InsertRow("PaymentTypes", Col("PaymentTypeId", 4L), Col("PaymentTypeCode", string.Empty), Col("PaymentType_Name", "Advance Payment"),
                Col("PaymentType_Type", BasePaymentType.AdvancePayment), Col("PaymentTypePrintCashReceiptByDefault", true));
            InsertRow("PaymentAccounts", Col("PaymentAccountId", 1L), Col("PaymentAccountCode", string.Empty), Col("PaymentAccountName", "Default"));
            // One turnover type per enum value. The id is the numeric value of the enum and the
            // name is its ToString. Two enum names with one value would insert that id twice.
            foreach (Warehouse.Business.Entities.BaseTurnoverType type in Enum.GetValues(typeof(Warehouse.Business.Entities.BaseTurnoverType)))
                InsertRow("TurnoverTypes", Col("TurnoverTypeId", (long)type), Col("TurnoverTypeCode", string.Empty), Col("TurnoverTypeName", type.ToString()),
                    Col("TurnoverTypeBaseType", type));
            // A new database gets the current schema version, so CheckCompatibility passes on it
            // straight away.
            InsertRow("Configuration", Col("ConfigurationKey", DatabaseVersionKey), Col("UserID", -1L), Col("ConfigurationValue", SQL.DataProvider.SchemaVersion.ToString()));
        }

        /// <summary>
        /// The key shared by create, check and upgrade. It is stored with UserID -1.
        /// </summary>
        private const string DatabaseVersionKey = "DatabaseVersion";

        /// <summary>
        /// Throws an upgradeable DBVersionException when the selected database was made for an older
        /// schema: its stored DatabaseVersion is missing or lower than the schema version of the program.
        /// </summary>
        public void CheckCompatibility()
        {
            // The query does not filter on UserID, so any row with this key is read.
            string version = ExecuteScalar<string>("SELECT ConfigurationValue FROM Configuration WHERE ConfigurationKey = @key", new DbParam("@key", DatabaseVersionKey));
            int number;
            // A missing or non-integer value counts as older. A version higher than the program's
            // passes without an error.
            if (!int.TryParse(version, out number) || number < SQL.DataProvider.SchemaVersion)
                throw new Warehouse.Business.DBVersionException(SQL.DataProvider.SchemaVersion.ToString(), version) { Upgradeable = true };
        }

        /// <summary>Brings the selected database to the program's schema: adds the tables it lacks and stores the schema version.</summary>
        public void UpgradeDatabase()
        {
            // Only missing tables are created; existing tables are not altered.
            foreach (string statement in GetCreateTableStatements(true))
                ExecuteNonQuery(statement);
            // The old version row is deleted first, so a single row remains after the insert.
            DeleteConfiguration(DatabaseVersionKey, -1);
            InsertRow("Configuration", Col("ConfigurationKey", DatabaseVersionKey), Col("UserID", -1L), Col("ConfigurationValue", SQL.DataProvider.SchemaVersion.ToString()));
        }
    }
}
