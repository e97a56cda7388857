using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Warehouse.Data.Model;

namespace Warehouse.Data
{
    /// <summary>
    /// Queries that lists and report extenders build themselves: the provider runs them and
    /// applies the filters and order of a DataQuery over their result columns.
    /// </summary>
    public abstract partial class DataProvider
    {
        #region Running queries

        /// <summary>
        /// Wraps a query so that the valid filters of dataQuery (on the query's result columns,
        /// named after their fields) and its order apply to it.
        /// </summary>
        protected string ApplyDataQuery(DataQuery dataQuery, string commandText, List<DbParam> parameters)
        {
            var where = GetFilterConditions(dataQuery, parameters);
            var orderBy = dataQuery?.OrderBy != null ? GetOrderBy(dataQuery, null) : string.Empty;
            if (where == null && string.IsNullOrEmpty(orderBy))
                return commandText;

            return "SELECT * FROM ( " + commandText + " ) dq" + (where == null ? string.Empty : " WHERE " + where) + orderBy;
        }

        /// <summary>
        /// Runs a query whose result is shown as a table: the result has a column per result
        /// column and a row of values per row; the query's filters and order apply.
        /// </summary>
        public DataQueryResult ExecuteDataQuery(DataQuery dataQuery, string commandText, params DbParam[] parameters)
        {
            var all = new List<DbParam>(parameters ?? new DbParam[0]);
            var table = ExecuteDataTable(ApplyDataQuery(dataQuery, commandText, all), all.ToArray());
            var columns = table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
            var rows = table.Rows.Cast<DataRow>().Select(r => new LazyTableDataRow(r.ItemArray.Select(v => v is DBNull ? null : v).ToArray()));
            return new DataQueryResult(dataQuery)
            {
                Columns = columns.Select(c => new ColumnInfo { Field = new DbField(c) }).ToArray(),
                Result = new ArrayTableModel(rows.ToList(), columns)
            };
        }

        /// <summary>Runs a query with the filters and order of dataQuery and reads its rows into T.</summary>
        public LazyListModel<T> ExecuteDataQuery<T>(DataQuery dataQuery, string commandText, params DbParam[] parameters)
        {
            var all = new List<DbParam>(parameters ?? new DbParam[0]);
            return ToModel(ExecuteList<T>(ApplyDataQuery(dataQuery, commandText, all), all.ToArray()));
        }

        /// <summary>Runs a query with the filters and order of dataQuery and reads its rows into T.</summary>
        public LazyListModel<T> ExecuteLazyModel<T>(DataQuery dataQuery, string commandText, params DbParam[] parameters)
        {
            return ExecuteDataQuery<T>(dataQuery, commandText, parameters);
        }

        #endregion

        #region SQL parts of operation queries

        /// <summary>The lot columns of operation lines (lot table alias lt).</summary>
        public virtual string GetReportLotSelect(DataQuery dataQuery)
        {
            return "lt.LotBatchNumber AS Lot, lt.LotSerialNumber AS LotSerialNumber, lt.LotExpirationDate AS LotExpirationDate, lt.LotLocation AS LotLocation";
        }

        /// <summary>The join of the lots to the operation lines (alias o).</summary>
        public virtual string GetReportLotJoin(DataQuery dataQuery)
        {
            return " LEFT JOIN Lots lt ON lt.LotId = o.LotId ";
        }

        public virtual string GetReportLotGroup(DataQuery dataQuery)
        {
            return "lt.LotBatchNumber, lt.LotSerialNumber, lt.LotExpirationDate, lt.LotLocation";
        }

        #endregion
    }
}
