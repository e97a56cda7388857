using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Warehouse.Data.Model;

namespace Warehouse.Data
{
    /// <summary>
    /// Plain queries run for callers that build their own SQL, the helper that builds statement
    /// parts, the SQL parts of operation lists, and the store changes of synchronised lines.
    /// </summary>
    public abstract partial class DataProvider
    {
        #region Running queries

        /// <summary>Runs a query and reads its rows into T.</summary>
        public LazyListModel<T> ExecuteLazyModel<T>(string commandText, params DbParam[] parameters)
        {
            return ToModel(ExecuteList<T>(commandText, parameters));
        }

        /// <summary>The first row of a query as column name -> value, or null when there is none.</summary>
        public Dictionary<string, object> ExecuteObject(string commandText, params DbParam[] parameters)
        {
            var table = ExecuteDataTable(commandText, parameters);
            if (table.Rows.Count == 0)
                return null;

            var result = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (DataColumn column in table.Columns)
                result[column.ColumnName] = table.Rows[0][column] is DBNull ? null : table.Rows[0][column];
            return result;
        }

        /// <summary>Builds the statement parts that write objects (see SqlHelper).</summary>
        public virtual SqlHelper GetSqlHelper()
        {
            return new SqlHelper();
        }

        /// <summary>The [DbColumn] members of a type with their attributes.</summary>
        public static DbColumnManager[] GetDBManagers(Type type)
        {
            return DbColumnManager.GetManagers(type);
        }

        #endregion

        #region SQL parts of operation queries

        /// <summary>
        /// Short names of the operation types, as shown before operation numbers in lists; a type
        /// that is not listed has none.
        /// </summary>
        public static readonly Dictionary<OperationType, string> OperationAbbreviations = new Dictionary<OperationType, string>
        {
            { OperationType.Sale, "S" },
            { OperationType.Purchase, "P" },
            { OperationType.Transfer, "T" },
            { OperationType.Waste, "W" },
            { OperationType.StockTaking, "ST" },
            { OperationType.RestaurantOrder, "RO" },
            { OperationType.Return, "R" },
            { OperationType.PurchaseReturn, "PR" },
            { OperationType.WriteOff, "WO" },
            { OperationType.ComplexProduction, "CP" }
        };

        /// <summary>Fields of an operation that are not columns of the Operations table (they are joined or computed).</summary>
        public static readonly DataField[] OperationNonDBFields =
        {
            DataField.PartnerName, DataField.LocationName, DataField.UserName, DataField.ItemCode, DataField.ItemName
        };

        /// <summary>
        /// The operation columns of a list of operations (one row per operation), read from the
        /// Operations table under alias o with its partner p, location l and user u joined.
        /// </summary>
        public virtual string OperationDefaultAliases
        {
            get
            {
                return "o.OperationNumber AS OperationNumber, o.OperationType AS OperationType, o.OperationDate AS OperationDate, " +
                    "o.PartnerId AS PartnerId, o.LocationId AS LocationId, o.UserId AS UserId, MIN(o.CreatedAt) AS CreatedAt, " +
                    "MAX(o.TimeStamp) AS TimeStamp";
            }
        }

        public virtual string OperationDefaultGroupBy
        {
            get { return "o.OperationNumber, o.OperationType, o.OperationDate, o.PartnerId, o.LocationId, o.UserId"; }
        }

        /// <summary>OperationDefaultAliases with the names of the location, the partner and the user.</summary>
        public virtual string OperationMainLocationPartnerAliases
        {
            get { return OperationDefaultAliases + ", l.LocationName AS LocationName, p.PartnerName AS PartnerName, u.UserName AS UserName"; }
        }

        public virtual string OperationMainLocationPartnerGroupBy
        {
            get { return OperationDefaultGroupBy + ", l.LocationName, p.PartnerName, u.UserName"; }
        }

        #endregion

        #region Store changes from synchronised rows

        /// <summary>The value of a column in the helper's parameters, named with or without '@'.</summary>
        private static object GetSyncedValue(SqlHelper helper, string column)
        {
            var parameter = helper.Parameters.LastOrDefault(p => string.Equals((p.ParameterName ?? string.Empty).TrimStart('@'), column, StringComparison.OrdinalIgnoreCase));
            return parameter?.Value;
        }

        /// <summary>The synchronised line in the helper's parameters (item, location, lot, quantity).</summary>
        private StockRow GetSyncedStockRow(SqlHelper helper, bool useLots)
        {
            var lot = useLots ? ToLong(GetSyncedValue(helper, "LotId")) : 1L;
            return new StockRow
            {
                ItemId = ToLong(GetSyncedValue(helper, "ItemId")),
                LocationId = ToLong(GetSyncedValue(helper, "LocationId")),
                LotId = lot > 0 ? lot : 1L,
                Applied = ToDouble(GetSyncedValue(helper, DetailQuantityColumn))
            };
        }

        /// <summary>A transfer line that arrived from another device brings its quantity into its location.</summary>
        public void ApplyTransferInInsertToStore(SqlHelper helper, bool useLots)
        {
            ApplyStock(GetSyncedStockRow(helper, useLots));
        }

        /// <summary>A transfer line removed by another device takes its quantity back out of its location.</summary>
        public void ApplyTransferOutDeleteToStore(SqlHelper helper, bool useLots)
        {
            UndoStock(GetSyncedStockRow(helper, useLots));
        }

        #endregion
    }
}
