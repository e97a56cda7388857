using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Warehouse.Data.SQL
{
    /// <summary>
    /// Base of the providers that talk SQL to a relational database (SQLite, MySQL, MS SQL). The
    /// statements and the mapper live in Warehouse.Data.DataProvider; this class holds what only
    /// SQL databases have.
    /// </summary>
    public abstract partial class DataProvider : Warehouse.Data.DataProvider
    {
        /// <summary>Most parameters one statement may carry; null when there is no limit.</summary>
        public virtual int? MaxParams => null;

        /// <summary>Most rows one multi-row INSERT may carry.</summary>
        public virtual int MaxInsertedRows => 1000;

        /// <summary>SQL that casts an expression to a 64 bit integer.</summary>
        public virtual string GetCastAsLongStatement(string expression)
        {
            return "CAST(" + expression + " AS INTEGER)";
        }

        /// <summary>SQL that tells whether an expression holds a number.</summary>
        public virtual string GetIsNumericStatement(string expression)
        {
            return "(" + expression + " GLOB '*[0-9]*' AND NOT " + expression + " GLOB '*[^0-9.-]*')";
        }

        /// <summary>Decimal places of purchase prices in computed report columns.</summary>
        public virtual int PurchaseCurrencyPrecision => 4;

        /// <summary>Clause appended to a DELETE so that it removes rows in chunks (SQLite deletes all at once).</summary>
        public virtual string LimitDelete => string.Empty;

        /// <summary>
        /// Inserts many rows with one statement per chunk: the columns, then one parameter list per
        /// row (in the order of the columns); suffix ends each statement.
        /// </summary>
        public void BulkInsert(string table, string[] columns, List<List<DbParam>> rows, string suffix = null)
        {
            if (rows == null || rows.Count == 0)
                return;

            var perStatement = Math.Max(1, Math.Min(MaxInsertedRows, (MaxParams ?? int.MaxValue) / Math.Max(1, columns.Length)));
            BeginTransaction();
            try
            {
                for (var start = 0; start < rows.Count; start += perStatement)
                {
                    var parameters = new List<DbParam>();
                    var values = new List<string>();
                    foreach (var row in rows.Skip(start).Take(perStatement))
                    {
                        var names = new List<string>();
                        foreach (var value in row)
                        {
                            var name = "@b" + parameters.Count.ToString(CultureInfo.InvariantCulture);
                            parameters.Add(new DbParam(name, value?.Value));
                            names.Add(name);
                        }
                        values.Add("( " + string.Join(", ", names) + " )");
                    }
                    ExecuteNonQuery("INSERT INTO " + table + " ( " + string.Join(", ", columns) + " ) VALUES " + string.Join(", ", values) + (suffix ?? string.Empty),
                        parameters.ToArray());
                }
                CommitTransaction();
            }
            catch
            {
                RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Average purchase price of the item's stock: the purchase lines (in the location when not
        /// 0, of the lot when not 0) weighted by quantity; 0 when there are none.
        /// </summary>
        public double CalculateAveragePrice(long itemId, long locationId, long lotId, bool perLocation, bool perLot, DateTime? toDate, bool includePending)
        {
            var sql = "SELECT COALESCE(SUM(OperationDetailQuantity * OperationDetailPriceIn) / NULLIF(SUM(OperationDetailQuantity), 0), 0) FROM Operations " +
                "WHERE OperationType = @purchase AND ItemId = @item" + (locationId > 0 ? " AND LocationId = @location" : string.Empty) +
                (lotId > 0 ? " AND LotId = @lot" : string.Empty) + (toDate.HasValue ? " AND OperationDate <= @to" : string.Empty);
            return ExecuteScalar<double>(sql, new DbParam("@purchase", OperationType.Purchase), new DbParam("@item", itemId), new DbParam("@location", locationId),
                new DbParam("@lot", lotId), new DbParam("@to", toDate));
        }

        /// <summary>
        /// Gives the SQL literal of a parameter that can be written into the statement itself
        /// (numbers only), so that long lists do not exceed MaxParams; for any other value it gives
        /// the parameter's name, and the parameter is passed with the statement.
        /// </summary>
        public bool TryGetInlinedParameter(DbParam parameter, out string value)
        {
            var dbValue = ToDbValue(parameter?.Value);
            switch (dbValue)
            {
                case long l:
                    value = l.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    return true;
                case int i:
                    value = i.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    return true;
                case double d:
                    value = d.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
                    return true;
                default:
                    value = NormalizeParameterName(parameter?.ParameterName);
                    return false;
            }
        }
    }
}
