using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Warehouse.Data.Model;

namespace Warehouse.Data
{
    /// <summary>
    /// The reports: each one is a list of result columns (named after their fields) over the
    /// operations, payments or catalogs. The filters of the report's query restrict the rows (text
    /// filters look for the text in the field, range filters take the rows between their bounds),
    /// and a filter that does not show its columns takes its fields out of the result. A report
    /// with totals sums them over the rows that have the same values in the shown columns.
    /// </summary>
    public abstract partial class DataProvider
    {
        #region Report query builder

        /// <summary>
        /// One column of a report: the field it is named after, its SQL over the report's tables,
        /// and whether it is a total (summed over the rows the other shown columns group).
        /// </summary>
        protected sealed class ReportColumn
        {
            public ReportColumn(DbField field, string expression, bool isTotal)
            {
                Name = field.Field;
                Expression = expression;
                IsTotal = isTotal;
            }

            public string Name { get; private set; }

            public string Expression { get; private set; }

            public bool IsTotal { get; private set; }
        }

        /// <summary>A column with the value of an expression.</summary>
        protected static ReportColumn RCol(DbField field, string expression)
        {
            return new ReportColumn(field, expression, false);
        }

        /// <summary>A total column: the sum of an expression.</summary>
        protected static ReportColumn RSum(DbField field, string expression)
        {
            return new ReportColumn(field, "COALESCE(SUM(" + expression + "), 0)", true);
        }

        /// <summary>
        /// Runs a report: the shown columns from the tables in <paramref name="from"/>, the rows
        /// that pass <paramref name="where"/> and the query's filters, totals grouped by the shown
        /// columns that are not totals, in the query's order (else in the order of
        /// <paramref name="defaultOrder"/>, by the ones shown).
        /// </summary>
        protected DataQueryResult ExecuteReport(DataQuery dataQuery, string from, string where, IList<ReportColumn> columns, DbField[] defaultOrder, List<DbParam> parameters)
        {
            dataQuery = dataQuery ?? new DataQuery();
            parameters = parameters ?? new List<DbParam>();

            var hidden = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var filter in dataQuery.Filters)
                if (filter != null && !filter.ShowColumns)
                    foreach (var field in filter.FilteredFields)
                        if (field != null)
                            hidden.Add(field.Field);

            var shown = columns.Where(c => !hidden.Contains(c.Name)).ToList();
            if (shown.Count == 0)
                shown = columns.ToList();

            var conditions = new List<string>();
            if (!string.IsNullOrEmpty(where))
                conditions.Add("( " + where + " )");

            var havingConditions = new List<string>();
            foreach (var filter in dataQuery.Filters)
            {
                if (filter == null || !filter.IsValid || filter.Values.Length == 0)
                    continue;

                var filtered = filter.FilteredFields
                    .Where(f => f != null)
                    .Select(f => columns.FirstOrDefault(c => string.Equals(c.Name, f.Field, StringComparison.OrdinalIgnoreCase)))
                    .Where(c => c != null)
                    .ToList();
                if (filtered.Count == 0)
                    continue;

                var parts = filtered.Select(c => GetReportFilterCondition(c.Expression, filter, parameters)).Where(c => c != null).ToList();
                if (parts.Count == 0)
                    continue;

                var condition = parts.Count == 1 ? parts[0] : "( " + string.Join(" OR ", parts) + " )";
                if (filtered.Any(c => c.IsTotal))
                    havingConditions.Add(condition);
                else
                    conditions.Add(condition);
            }

            var sql = "SELECT " + string.Join(", ", shown.Select(c => c.Expression + " AS " + Quote(c.Name))) + " FROM " + from;
            if (conditions.Count > 0)
                sql += " WHERE " + string.Join(" AND ", conditions);

            if (columns.Any(c => c.IsTotal))
            {
                var groups = shown.Where(c => !c.IsTotal).Select(c => c.Expression).ToList();
                if (groups.Count > 0)
                    sql += " GROUP BY " + string.Join(", ", groups);
                if (havingConditions.Count > 0)
                    sql += " HAVING " + string.Join(" AND ", havingConditions);
            }
            else if (havingConditions.Count > 0)
                sql += (conditions.Count > 0 ? " AND " : " WHERE ") + string.Join(" AND ", havingConditions);

            var order = new List<string>();
            if (dataQuery.OrderBy != null && shown.Any(c => string.Equals(c.Name, dataQuery.OrderBy.Field, StringComparison.OrdinalIgnoreCase)))
                order.Add(Quote(shown.First(c => string.Equals(c.Name, dataQuery.OrderBy.Field, StringComparison.OrdinalIgnoreCase)).Name) +
                    (dataQuery.OrderDirection == SortDirection.Descending ? " DESC" : string.Empty));
            foreach (var field in defaultOrder ?? new DbField[0])
            {
                var column = shown.FirstOrDefault(c => string.Equals(c.Name, field.Field, StringComparison.OrdinalIgnoreCase));
                if (column != null && !order.Contains(Quote(column.Name)))
                    order.Add(Quote(column.Name));
            }
            if (order.Count > 0)
                sql += " ORDER BY " + string.Join(", ", order);

            var names = shown.Select(c => c.Name).ToArray();
            // Read now, and again after Restart (the report screen's refresh after a document was annulled).
            var rows = new ArrayTableModel(ReadReportRows(sql, parameters), names);
            _ = rows.Count;
            return new DataQueryResult(dataQuery)
            {
                Columns = names.Select(n => new ColumnInfo { Field = new DbField(n) }).ToArray(),
                Result = rows
            };
        }

        /// <summary>The rows of a report's SQL, read each time they are enumerated.</summary>
        private IEnumerable<LazyTableDataRow> ReadReportRows(string sql, List<DbParam> parameters)
        {
            foreach (DataRow row in ExecuteDataTable(sql, parameters.ToArray()).Rows)
                yield return new LazyTableDataRow(row.ItemArray.Select(ToReportValue).ToArray());
        }

        /// <summary>
        /// The SQL condition of a filter on one expression: text filters (Contains) look for the
        /// text, range filters (InRange) take the values between the bounds (an empty bound, null
        /// or DateTime.MinValue, is open), several values or In make a list, the rest compare.
        /// Null when the filter does not restrict anything.
        /// </summary>
        protected static string GetReportFilterCondition(string expression, DataFilter filter, List<DbParam> parameters)
        {
            var values = filter.Values;
            switch (filter.Logic)
            {
                case DataFilterLogic.Contains:
                    {
                        var text = values[0] == null ? string.Empty : Convert.ToString(values[0], CultureInfo.InvariantCulture).Trim();
                        if (text.Length == 0)
                            return null;

                        // '!' escapes the wildcards: a backslash would need quoting differently per database.
                        var name = AddReportParameter(parameters, "%" + text.Replace("!", "!!").Replace("%", "!%").Replace("_", "!_") + "%");
                        return expression + " LIKE " + name + " ESCAPE '!'";
                    }
                case DataFilterLogic.InRange:
                    {
                        var parts = new List<string>();
                        if (!IsOpenBound(values[0]))
                            parts.Add(expression + " >= " + AddReportParameter(parameters, values[0]));
                        if (values.Length > 1 && !IsOpenBound(values[1]))
                            parts.Add(expression + " <= " + AddReportParameter(parameters, values[1]));

                        return parts.Count == 0 ? null : "( " + string.Join(" AND ", parts) + " )";
                    }
            }

            if (values.Length > 1 || filter.Logic == DataFilterLogic.In)
                return expression + (filter.Logic == DataFilterLogic.NotEqual ? " NOT IN " : " IN ") + InList("r", values, parameters);

            if (values[0] == null)
                return expression + (filter.Logic == DataFilterLogic.NotEqual ? " IS NOT NULL" : " IS NULL");

            string op;
            switch (filter.Logic)
            {
                case DataFilterLogic.NotEqual:
                    op = " <> ";
                    break;
                case DataFilterLogic.Greater:
                    op = " > ";
                    break;
                case DataFilterLogic.GreaterOrEqual:
                    op = " >= ";
                    break;
                case DataFilterLogic.Less:
                    op = " < ";
                    break;
                case DataFilterLogic.LessOrEqual:
                    op = " <= ";
                    break;
                default:
                    op = " = ";
                    break;
            }
            return expression + op + AddReportParameter(parameters, values[0]);
        }

        private static readonly System.Text.RegularExpressions.Regex storedDateTime =
            new System.Text.RegularExpressions.Regex(@"^\d{4}-\d{2}-\d{2}( \d{2}:\d{2}:\d{2}(\.\d+)?)?$");

        /// <summary>
        /// A value of a result cell: null for DBNull, and a date that comes back as stored text
        /// (the result of MIN or MAX over a date column loses its type) as a DateTime.
        /// </summary>
        private static object ToReportValue(object value)
        {
            if (value is DBNull)
                return null;

            var text = value as string;
            DateTime date;
            if (text != null && storedDateTime.IsMatch(text) &&
                DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date;

            return value;
        }

        private static bool IsOpenBound(object value)
        {
            return value == null || value is DBNull || value is DateTime && (DateTime)value == DateTime.MinValue ||
                value is string && ((string)value).Trim().Length == 0;
        }

        private static string AddReportParameter(List<DbParam> parameters, object value)
        {
            var name = "@r" + parameters.Count.ToString(CultureInfo.InvariantCulture);
            parameters.Add(new DbParam(name, value));
            return name;
        }

        #endregion

        #region Report SQL parts

        /// <summary>
        /// Operation lines (o) with their item (i) and its group (ig), partner (p), location (l),
        /// target location of transfers (tl), user (u), operating user (ou) and header state (n).
        /// </summary>
        private const string ReportOperationsFrom = "Operations o " +
            "LEFT JOIN OperationNumbers n ON n.OperationType = o.OperationType AND n.OperationNumber = o.OperationNumber " +
            "LEFT JOIN goods i ON i.ItemId = o.ItemId " +
            "LEFT JOIN goodsgroups ig ON ig.ItemsGroupId = i.GroupId " +
            "LEFT JOIN Partners p ON p.PartnerId = o.PartnerId " +
            "LEFT JOIN objects l ON l.ID = o.LocationId " +
            "LEFT JOIN objects tl ON tl.ID = o.TargetLocationId " +
            "LEFT JOIN Users u ON u.UserId = o.UserId " +
            "LEFT JOIN Users ou ON ou.UserId = o.OperationsUser";

        /// <summary>The name of the user who made the operation (the operating user, else the operation's user).</summary>
        private const string ReportOperationUserName = "COALESCE(ou.UserName, u.UserName)";

        private const string ReportQuantity = "o.OperationDetailQuantity";

        /// <summary>
        /// The operation lines of the types in a state that counts (saved, not parked, drafted,
        /// annulled or deleted); with <paramref name="states"/> only the lines in those states.
        /// </summary>
        private static string ReportOperationsWhere(List<DbParam> parameters, OperationType[] types, OperationState[] states = null)
        {
            var where = "o.OperationType IN " + InList("rt", types.Cast<object>(), parameters);
            if (states != null)
                return where + " AND COALESCE(n.OperationState, " + ((int)OperationState.Saved).ToString(CultureInfo.InvariantCulture) + ") IN " +
                    InList("rs", states.Cast<object>(), parameters);

            var excluded = new[] { OperationState.Draft, OperationState.NewDraft, OperationState.Pending, OperationState.NewPending, OperationState.Temporary,
                OperationState.Cancelled, OperationState.Deleted, OperationState.Invalid, OperationState.PooledAnnulled };
            return where + " AND COALESCE(n.OperationState, " + ((int)OperationState.Saved).ToString(CultureInfo.InvariantCulture) + ") NOT IN " +
                InList("rs", excluded.Cast<object>(), parameters);
        }

        /// <summary>A line's sale value: with its VAT when the query asks for VAT and the stored prices are without it.</summary>
        private static string ReportSaleValue(DataQuery dataQuery, bool withVat)
        {
            return withVat && !(dataQuery?.VatIsIncluded ?? false)
                ? ReportQuantity + " * (COALESCE(o.OperationDetailPriceOut, 0) + COALESCE(o.OperationDetailVatOut, 0))"
                : ReportQuantity + " * COALESCE(o.OperationDetailPriceOut, 0)";
        }

        /// <summary>A line's purchase value: with its VAT when the query asks for VAT and the stored prices are without it.</summary>
        private static string ReportPurchaseValue(DataQuery dataQuery, bool withVat)
        {
            return withVat && !(dataQuery?.VatIsIncluded ?? false)
                ? ReportQuantity + " * (COALESCE(o.OperationDetailPriceIn, 0) + COALESCE(o.OperationDetailVatIn, 0))"
                : ReportQuantity + " * COALESCE(o.OperationDetailPriceIn, 0)";
        }

        /// <summary>The item columns of operation lines (code, name, barcodes, group, type).</summary>
        private static IEnumerable<ReportColumn> ReportItemColumns()
        {
            yield return RCol(DataField.ItemCode, "i.ItemCode");
            yield return RCol(DataField.ItemName, "i.ItemName");
            yield return RCol(DataField.Barcode1, "i.ItemBarcode1");
            yield return RCol(DataField.Barcode2, "i.ItemBarcode2");
            yield return RCol(DataField.Barcode3, "i.ItemBarcode3");
            yield return RCol(DataField.ItemGroup1, "ig.ItemsGroupName");
            yield return RCol(DataField.ItemType, "i.ItemType");
        }

        /// <summary>The item columns of the document reports, under their document names.</summary>
        private static IEnumerable<ReportColumn> ReportDocumentItemColumns()
        {
            yield return RCol(DataField.OPDET_ITEM_CODE, "i.ItemCode");
            yield return RCol(DataField.OPDET_ITEM_NAME, "i.ItemName");
            yield return RCol(DataField.OPDET_ITEM_BARCODE, "i.ItemBarcode1");
            yield return RCol(DataField.OPDET_ITEM_ADDITIONAL_BARCODE_1, "i.ItemBarcode2");
            yield return RCol(DataField.OPDET_ITEM_ADDITIONAL_BARCODE_2, "i.ItemBarcode3");
        }

        #endregion

        #region Operation reports

        /// <summary>
        /// Sold quantity and value per partner; the filters' hidden columns (date, item, location,
        /// user) group the rows further when shown.
        /// </summary>
        public DataQueryResult ReportSalesByPartners(DataQuery dataQuery)
        {
            var parameters = new List<DbParam>();
            var columns = new List<ReportColumn> { RCol(DataField.OperationDate, "o.OperationDate") };
            columns.AddRange(ReportItemColumns());
            columns.Add(RCol(DataField.LocationName, "l.LocationName"));
            columns.Add(RCol(DataField.OperationsUserName, ReportOperationUserName));
            columns.Add(RCol(DataField.PartnerName, "p.PartnerName"));
            columns.Add(RCol(DataField.PartnerType, "p.PartnerType"));
            columns.Add(RSum(DataField.Quantity, ReportQuantity));
            columns.Add(RSum(DataField.OperationTotalOut, ReportSaleValue(dataQuery, true)));

            return ExecuteReport(dataQuery, ReportOperationsFrom, ReportOperationsWhere(parameters, new[] { OperationType.Sale }), columns,
                new DbField[] { DataField.PartnerName, DataField.OperationDate, DataField.ItemName }, parameters);
        }

        /// <summary>
        /// Stock takings per operation: number, date, location, user and the value of the counted
        /// quantities at purchase prices (LocationInStockAmount1) or at sale prices
        /// (LocationInStockAmount2).
        /// </summary>
        public DataQueryResult ReportStockTakingsByTotal(DataQuery dataQuery, bool purchasePrice)
        {
            var parameters = new List<DbParam>();
            var columns = new List<ReportColumn>
                {
                    RCol ( DataField.OperationNumber, "o.OperationNumber" ),
                    RCol ( DataField.OperationDate, "o.OperationDate" ),
                    RCol ( DataField.LocationName, "l.LocationName" ),
                    RCol ( DataField.OperationsUserName, ReportOperationUserName )
                };
            columns.AddRange(ReportItemColumns());
            columns.Add(purchasePrice
                ? RSum(DataField.LocationInStockAmount1, ReportQuantity + " * COALESCE(o.OperationDetailPriceIn, 0)")
                : RSum(DataField.LocationInStockAmount2, ReportQuantity + " * COALESCE(o.OperationDetailPriceOut, 0)"));

            return ExecuteReport(dataQuery, ReportOperationsFrom, ReportOperationsWhere(parameters, new[] { OperationType.StockTaking }), columns,
                new DbField[] { DataField.OperationNumber, DataField.OperationDate, DataField.ItemName }, parameters);
        }

        /// <summary>
        /// Transfers, one row per moved item: number, date, source and target location, user,
        /// item, quantity, sale price and sale value, and with purchase prices the purchase price
        /// and value (OperationTotal).
        /// </summary>
        public DataQueryResult ReportTransfers(DataQuery dataQuery, bool showPurchasePrices)
        {
            var parameters = new List<DbParam>();
            var columns = new List<ReportColumn>
                {
                    RCol ( DataField.OperationNumber, "o.OperationNumber" ),
                    RCol ( DataField.OperationDate, "o.OperationDate" ),
                    RCol ( DataField.SourceLocation, "l.LocationName" ),
                    RCol ( DataField.TargetLocation, "tl.LocationName" ),
                    RCol ( DataField.OperationsUserName, ReportOperationUserName )
                };
            columns.AddRange(ReportItemColumns());
            columns.Add(RSum(DataField.Quantity, ReportQuantity));
            columns.Add(new ReportColumn(DataField.ItemSale1Price, "MAX(COALESCE(o.OperationDetailPriceOut, 0))", true));
            columns.Add(RSum(DataField.ItemSale1Total, ReportSaleValue(dataQuery, false)));
            if (showPurchasePrices)
            {
                columns.Add(new ReportColumn(DataField.ItemPurchasePrice, "MAX(COALESCE(o.OperationDetailPriceIn, 0))", true));
                columns.Add(RSum(DataField.OperationTotal, ReportPurchaseValue(dataQuery, false)));
            }

            return ExecuteReport(dataQuery, ReportOperationsFrom, ReportOperationsWhere(parameters, new[] { OperationType.Transfer }), columns,
                new DbField[] { DataField.OperationDate, DataField.OperationNumber, DataField.ItemName }, parameters);
        }

        /// <summary>
        /// The columns of a document report (one row per operation once the item columns are
        /// hidden): number, date, partner, location, user, items, and the total with VAT.
        /// </summary>
        private DataQueryResult ReportDocumentsByTotal(DataQuery dataQuery, OperationType[] types, DbField totalField, string totalExpression)
        {
            var parameters = new List<DbParam>();
            var columns = new List<ReportColumn>
                {
                    RCol ( DataField.OPER_NO, "o.OperationNumber" ),
                    RCol ( DataField.OPER_DATE, "o.OperationDate" ),
                    RCol ( DataField.PARTNER_NAME, "p.PartnerName" ),
                    RCol ( DataField.LOC_NAME, "l.LocationName" ),
                    RCol ( DataField.OPUSER_NAME, ReportOperationUserName )
                };
            columns.AddRange(ReportDocumentItemColumns());
            columns.Add(RSum(totalField, totalExpression));
            // A row is the document (number and type) that the report screen's long press opens.
            columns.Add(RCol(DataField.OPERATION_INT_ID, "o.OperationNumber"));
            dataQuery.SetComplexId(DbTable.TB_OPERATION, DataField.OPERATION_INT_ID, DataField.OPERATION_TYPE, types[0]);

            return ExecuteReport(dataQuery, ReportOperationsFrom, ReportOperationsWhere(parameters, types), columns,
                new DbField[] { DataField.OPER_NO, DataField.OPER_DATE, DataField.OPDET_ITEM_NAME }, parameters);
        }

        /// <summary>Purchases by document with their total with VAT.</summary>
        public DataQueryResult ReportPurchasesByTotal(DataQuery dataQuery)
        {
            return ReportDocumentsByTotal(dataQuery, new[] { OperationType.Purchase }, DataField.OPER_PURCHASE_TOTALAMOUNT_WITHTAX_CURRENCY, ReportPurchaseValue(dataQuery, true));
        }

        /// <summary>Sales by document with their total with VAT.</summary>
        public DataQueryResult ReportSalesByTotal(DataQuery dataQuery)
        {
            return ReportDocumentsByTotal(dataQuery, new[] { OperationType.Sale }, DataField.OPER_TOTALAMOUNT_WITHTAX_CURRENCY, ReportSaleValue(dataQuery, true));
        }

        /// <summary>The columns of the sales-by reports: date, item, location, user, partner and the sold value (OPDET_SALES).</summary>
        private DataQueryResult ReportSalesBy(DataQuery dataQuery, DbField[] defaultOrder)
        {
            var parameters = new List<DbParam>();
            var columns = new List<ReportColumn> { RCol(DataField.OPER_DATE, "o.OperationDate") };
            columns.AddRange(ReportDocumentItemColumns());
            columns.Add(RCol(DataField.LOC_NAME, "l.LocationName"));
            columns.Add(RCol(DataField.OPUSER_NAME, ReportOperationUserName));
            columns.Add(RCol(DataField.PARTNER_NAME, "p.PartnerName"));
            columns.Add(RSum(DataField.Quantity, ReportQuantity));
            columns.Add(RSum(DataField.OPDET_SALES, ReportSaleValue(dataQuery, true)));

            return ExecuteReport(dataQuery, ReportOperationsFrom, ReportOperationsWhere(parameters, new[] { OperationType.Sale }), columns, defaultOrder, parameters);
        }

        /// <summary>Sold quantity and value per item (and per the other columns left shown).</summary>
        public DataQueryResult ReportSalesByItems(DataQuery dataQuery)
        {
            return ReportSalesBy(dataQuery, new DbField[] { DataField.OPDET_ITEM_NAME, DataField.OPER_DATE });
        }

        /// <summary>Sold quantity and value per location (and per the other columns left shown).</summary>
        public DataQueryResult ReportSalesByLocations(DataQuery dataQuery)
        {
            return ReportSalesBy(dataQuery, new DbField[] { DataField.LOC_NAME, DataField.OPER_DATE });
        }

        #endregion

        #region BG/NRA reports

        /// <summary>The columns of the BG/NRA operation overviews: one row per operation with its total.</summary>
        private DataQueryResult ReportBGNRAOverview(DataQuery dataQuery, OperationType[] types, OperationState[] states, bool purchase)
        {
            var parameters = new List<DbParam>();
            var columns = new List<ReportColumn>
                {
                    RCol ( DataField.OPER_NO, "o.OperationNumber" ),
                    // The time of the operation is that of its first line.
                    new ReportColumn ( DataField.OPER_DATETIME, "MIN(o.CreatedAt)", true ),
                    RCol ( DataField.LOC_NAME, "l.LocationName" ),
                    RCol ( DataField.PARTNER_NAME, "p.PartnerName" ),
                    RCol ( DataField.OPUSER_NAME, ReportOperationUserName ),
                    purchase
                        ? RSum ( DataField.OPER_PURCHASE_TOTALAMOUNT_WITHTAX_CURRENCY, ReportPurchaseValue ( dataQuery, true ) )
                        : RSum ( DataField.OPER_TOTALAMOUNT_WITHTAX_CURRENCY, ReportSaleValue ( dataQuery, true ) )
                };

            return ExecuteReport(dataQuery, ReportOperationsFrom, ReportOperationsWhere(parameters, types, states), columns,
                new DbField[] { DataField.OPER_NO }, parameters);
        }

        public DataQueryResult ReportBGNRAPurchasesOverview(DataQuery dataQuery)
        {
            return ReportBGNRAOverview(dataQuery, new[] { OperationType.Purchase }, null, true);
        }

        public DataQueryResult ReportBGNRASalesOverview(DataQuery dataQuery)
        {
            return ReportBGNRAOverview(dataQuery, new[] { OperationType.Sale }, null, false);
        }

        /// <summary>Returned sales (returns by customers), one row per return.</summary>
        public DataQueryResult ReportBGNRAReturnedSales(DataQuery dataQuery)
        {
            return ReportBGNRAOverview(dataQuery, new[] { OperationType.Return, OperationType.SalesReturn }, null, false);
        }

        /// <summary>Annulled sales: number, time, location, user and total of the sales that were cancelled.</summary>
        public DataQueryResult ReportBGNRAAnnulledSales(DataQuery dataQuery)
        {
            var parameters = new List<DbParam>();
            var columns = new List<ReportColumn>
                {
                    RCol ( DataField.OperationNumber, "o.OperationNumber" ),
                    new ReportColumn ( DataField.OperationDateTime, "MIN(o.CreatedAt)", true ),
                    RCol ( DataField.LocationName, "l.LocationName" ),
                    RCol ( DataField.OperationUserName, ReportOperationUserName ),
                    RSum ( DataField.OperationTotalOut, ReportSaleValue ( dataQuery, true ) )
                };
            return ExecuteReport(dataQuery, ReportOperationsFrom,
                ReportOperationsWhere(parameters, new[] { OperationType.Sale }, new[] { OperationState.Cancelled, OperationState.PooledAnnulled }), columns,
                new DbField[] { DataField.OperationNumber }, parameters);
        }

        /// <summary>Sale lines: number, time, location, user, item, quantity, price, VAT and value.</summary>
        public DataQueryResult ReportBGNRASalesDetail(DataQuery dataQuery)
        {
            var parameters = new List<DbParam>();
            var columns = new List<ReportColumn>
                {
                    RCol ( DataField.OPER_NO, "o.OperationNumber" ),
                    RCol ( DataField.OPER_TIMESTAMP, "o.CreatedAt" ),
                    RCol ( DataField.LOC_NAME, "l.LocationName" ),
                    RCol ( DataField.OPUSER_NAME, ReportOperationUserName ),
                    RCol ( DataField.OPDET_ITEM_CODE, "i.ItemCode" ),
                    RCol ( DataField.OPDET_ITEM_NAME, "i.ItemName" ),
                    RCol ( DataField.OperationDetailQuantity, ReportQuantity ),
                    RCol ( DataField.OperationDetailPriceOut, "o.OperationDetailPriceOut" ),
                    RCol ( DataField.OperationDetailVatOut, "o.OperationDetailVatOut" ),
                    RCol ( DataField.OperationDetailTotalOut, ReportSaleValue ( dataQuery, true ) )
                };
            return ExecuteReport(dataQuery, ReportOperationsFrom, ReportOperationsWhere(parameters, new[] { OperationType.Sale }), columns,
                new DbField[] { DataField.OPER_NO, DataField.OPER_TIMESTAMP }, parameters);
        }

        /// <summary>Purchase lines: number, date, location, partner, user, item, quantity, price and value.</summary>
        public DataQueryResult ReportBGNRAPurchasesDetail(DataQuery dataQuery)
        {
            var parameters = new List<DbParam>();
            var columns = new List<ReportColumn>
                {
                    RCol ( DataField.Operation_OperationNumber, "o.OperationNumber" ),
                    RCol ( DataField.Operation_OperationDate, "o.OperationDate" ),
                    RCol ( DataField.LocationName, "l.LocationName" ),
                    RCol ( DataField.PartnerName, "p.PartnerName" ),
                    RCol ( DataField.UserName_Operation, ReportOperationUserName ),
                    RCol ( DataField.ItemCode, "i.ItemCode" ),
                    RCol ( DataField.ItemName, "i.ItemName" ),
                    RCol ( DataField.OperationDetailQuantity, ReportQuantity ),
                    RCol ( DataField.OperationDetailPriceIn, "o.OperationDetailPriceIn" ),
                    RCol ( DataField.OperationDetailTotalIn, ReportPurchaseValue ( dataQuery, true ) )
                };
            return ExecuteReport(dataQuery, ReportOperationsFrom, ReportOperationsWhere(parameters, new[] { OperationType.Purchase }), columns,
                new DbField[] { DataField.Operation_OperationNumber, DataField.Operation_OperationDate }, parameters);
        }

        /// <summary>
        /// Stock moves per day, location and item: the quantity that came in and the quantity that
        /// went out of the location.
        /// </summary>
        public DataQueryResult ReportBGNRAItemsFlow(DataQuery dataQuery)
        {
            var parameters = new List<DbParam>();
            var all = Enum.GetValues(typeof(OperationType)).Cast<OperationType>().Where(t => GetStockSign(t) != 0).Distinct().ToArray();
            var columns = new List<ReportColumn>
                {
                    RCol ( DataField.OperationDate, "o.OperationDate" ),
                    RCol ( DataField.LocationName, "l.LocationName" ),
                    RCol ( DataField.ItemCode, "i.ItemCode" ),
                    RCol ( DataField.ItemName, "i.ItemName" ),
                    RSum ( DataField.QuantityIn, "CASE WHEN o.StockApplied > 0 THEN o.StockApplied ELSE 0 END" ),
                    RSum ( DataField.QuantityOut, "CASE WHEN o.StockApplied < 0 THEN -o.StockApplied ELSE 0 END" )
                };
            return ExecuteReport(dataQuery, ReportOperationsFrom, ReportOperationsWhere(parameters, all), columns,
                new DbField[] { DataField.OperationDate, DataField.LocationName, DataField.ItemCode }, parameters);
        }

        /// <summary>
        /// The payments made for sales: sale number and date, location, user, payment type and
        /// amount.
        /// </summary>
        public DataQueryResult ReportBGNRAPaymentsBySales(DataQuery dataQuery)
        {
            var parameters = new List<DbParam> { new DbParam("@paySale", OperationType.Sale), new DbParam("@payPaid", PaymentMode.Paid) };
            const string from = "Payments pay " +
                "LEFT JOIN objects l ON l.ID = pay.PaymentLocationId " +
                "LEFT JOIN Users u ON u.UserId = pay.PaymentUserId " +
                "LEFT JOIN PaymentTypes pt ON pt.PaymentTypeId = pay.PaymentType";
            var columns = new List<ReportColumn>
                {
                    RCol ( DataField.Operation_OperationNumber, "pay.PaymentOperationId" ),
                    RCol ( DataField.Operation_OperationDate, "(SELECT MIN(o.OperationDate) FROM Operations o WHERE o.OperationType = pay.PaymentOperationType AND o.OperationNumber = pay.PaymentOperationId)" ),
                    RCol ( DataField.LocationName, "l.LocationName" ),
                    RCol ( DataField.UserName_Operation, "u.UserName" ),
                    RCol ( DataField.PaymentDate, "pay.PaymentDate" ),
                    RCol ( DataField.PaymentType, "pt.PaymentType_Name" ),
                    RCol ( DataField.PaymentQuantity, "pay.PaymentQuantity" )
                };
            return ExecuteReport(dataQuery, from, "pay.PaymentOperationType = @paySale AND pay.PaymentMode = @payPaid", columns,
                new DbField[] { DataField.Operation_OperationNumber, DataField.PaymentDate }, parameters);
        }

        #endregion

        #region List reports

        public DataQueryResult ReportBGNRAListLocations(DataQuery dataQuery)
        {
            var columns = new List<ReportColumn>
                {
                    RCol ( DataField.LocationCode, "l.LocationCode" ),
                    RCol ( DataField.LocationName, "l.LocationName" )
                };
            return ExecuteReport(dataQuery, "objects l", "COALESCE(l.DeletedFlag, 0) = 0", columns,
                new DbField[] { DataField.LocationCode, DataField.LocationName }, new List<DbParam>());
        }

        public DataQueryResult ReportBGNRAListPaymentTypes(DataQuery dataQuery)
        {
            var columns = new List<ReportColumn>
                {
                    RCol ( DataField.PaymentTypeCode, "pt.PaymentTypeCode" ),
                    RCol ( DataField.PaymentTypesName, "pt.PaymentType_Name" )
                };
            return ExecuteReport(dataQuery, "PaymentTypes pt", null, columns, new DbField[] { DataField.PaymentTypesName }, new List<DbParam>());
        }

        public DataQueryResult ReportBGNRAListUsers(DataQuery dataQuery)
        {
            var columns = new List<ReportColumn>
                {
                    RCol ( DataField.UserCode, "u.UserCode" ),
                    RCol ( DataField.UserName, "u.UserName" ),
                    RCol ( DataField.UserAccessLevel, "u.UserLevel" )
                };
            return ExecuteReport(dataQuery, "Users u", "COALESCE(u.DeletedFlag, 0) = 0", columns,
                new DbField[] { DataField.UserCode, DataField.UserName }, new List<DbParam>());
        }

        public DataQueryResult ReportBGNRAListWorkstations(DataQuery dataQuery)
        {
            var columns = new List<ReportColumn>
                {
                    RCol ( DataField.WorkstationCode, "w.WorkstationCode" ),
                    RCol ( DataField.WorkstationName, "w.WorkstationName" )
                };
            return ExecuteReport(dataQuery, "Workstations w", "COALESCE(w.WorkstationDeleted, 0) = 0", columns,
                new DbField[] { DataField.WorkstationCode, DataField.WorkstationName }, new List<DbParam>());
        }

        /// <summary>The partners that have operations of the types (clients: sales; vendors: purchases).</summary>
        private DataQueryResult ReportBGNRAListPartners(DataQuery dataQuery, OperationType[] types)
        {
            var parameters = new List<DbParam>();
            var columns = new List<ReportColumn>
                {
                    RCol ( DataField.PartnerCode, "p.PartnerCode" ),
                    RCol ( DataField.PartnerName, "p.PartnerName" ),
                    RCol ( DataField.PartnerBulstat, "p.PartnerBulstat" ),
                    RCol ( DataField.PartnerTaxNumber, "p.PartnerTaxNumber" ),
                    RCol ( DataField.PartnerCity, "p.PartnerCity" ),
                    RCol ( DataField.PartnerAddress, "p.PartnerAddress" )
                };
            var where = "COALESCE(p.DeletedFlag, 0) = 0 AND p.PartnerId IN ( SELECT o.PartnerId FROM Operations o WHERE o.OperationType IN " +
                InList("rt", types.Cast<object>(), parameters) + " )";
            return ExecuteReport(dataQuery, "Partners p", where, columns, new DbField[] { DataField.PartnerCode, DataField.PartnerName }, parameters);
        }

        public DataQueryResult ReportBGNRAListClients(DataQuery dataQuery)
        {
            return ReportBGNRAListPartners(dataQuery, new[] { OperationType.Sale, OperationType.Return });
        }

        public DataQueryResult ReportBGNRAListVendors(DataQuery dataQuery)
        {
            return ReportBGNRAListPartners(dataQuery, new[] { OperationType.Purchase, OperationType.PurchaseReturn });
        }

        public DataQueryResult ReportBGNRAListItems(DataQuery dataQuery)
        {
            var columns = new List<ReportColumn>
                {
                    RCol ( DataField.ItemCode, "i.ItemCode" ),
                    RCol ( DataField.ItemName, "i.ItemName" ),
                    RCol ( DataField.ItemMeasUnit, "i.ItemMeasUnit" ),
                    RCol ( DataField.ItemRegularPrice, "i.ItemRegularPrice" ),
                    RCol ( DataField.VATGroupName, "v.VATGroupName" )
                };
            return ExecuteReport(dataQuery, "goods i LEFT JOIN VATGroups v ON v.VATGroupId = i.ItemVatGroupId", "COALESCE(i.DeletedFlag, 0) = 0", columns,
                new DbField[] { DataField.ItemCode, DataField.ItemName }, new List<DbParam>());
        }

        /// <summary>The application log: time, message, user and the user's level.</summary>
        public DataQueryResult ReportAppLogEntries(DataQuery dataQuery)
        {
            var columns = new List<ReportColumn>
                {
                    RCol ( DataField.AppLogTimeStamp, "a.AppLogTimeStamp" ),
                    RCol ( DataField.AppLogMessage, "a.AppLogMessage" ),
                    RCol ( DataField.UserName, "u.UserName" ),
                    RCol ( DataField.UserAccessLevel, "u.UserLevel" )
                };
            return ExecuteReport(dataQuery, "ApplicationLog a LEFT JOIN Users u ON u.UserId = a.AppLogUserId", null, columns,
                new DbField[] { DataField.AppLogTimeStamp }, new List<DbParam>());
        }

        #endregion

        #region Turnover

        /// <summary>
        /// The paid amounts per business day, user and payment type. A business day starts at the
        /// time of day of <paramref name="businessDayStartEndTime"/> (a payment before it belongs
        /// to the day before). With <paramref name="useOperationUser"/> the user is the one who
        /// made the operation, else the one who took the payment.
        /// </summary>
        public DataQueryResult ReportTurnover(DataQuery dataQuery, DateTime businessDayStartEndTime, bool useOperationUser)
        {
            var parameters = new List<DbParam> { new DbParam("@payPaid", PaymentMode.Paid) };
            var from = "Payments pay " +
                "LEFT JOIN Partners p ON p.PartnerId = pay.PaymentPartnerId " +
                "LEFT JOIN objects l ON l.ID = pay.PaymentLocationId " +
                "LEFT JOIN Users pu ON pu.UserId = pay.PaymentUserId";
            var userName = "pu.UserName";
            if (useOperationUser)
            {
                from += " LEFT JOIN ( SELECT OperationType, OperationNumber, MIN(COALESCE(NULLIF(OperationsUser, 0), UserId)) AS OperUserId FROM Operations GROUP BY OperationType, OperationNumber ) ou " +
                    "ON ou.OperationType = pay.PaymentOperationType AND ou.OperationNumber = pay.PaymentOperationId " +
                    "LEFT JOIN Users opu ON opu.UserId = ou.OperUserId";
                userName = "COALESCE(opu.UserName, pu.UserName)";
            }

            // The payments are read with their time; the business day is worked out below, so
            // that it does not depend on the date functions of the database.
            var rows = ExecuteReport(dataQuery, from, "pay.PaymentMode = @payPaid",
                new List<ReportColumn>
                    {
                        RCol ( DataField.PAY_DATE, "pay.PaymentDate" ),
                        RCol ( "PaymentTimeStamp", "COALESCE(pay.PaymentCreateDate, pay.PaymentDate)" ),
                        RCol ( DataField.PARTNER_NAME, "p.PartnerName" ),
                        RCol ( DataField.LOC_NAME, "l.LocationName" ),
                        RCol ( DataField.OPUSER_BUSINESS_DATE_NAME, userName ),
                        RCol ( DataField.PAY_PAYT_ID, "pay.PaymentType" ),
                        RCol ( DataField.PAY_AMOUNT, "pay.PaymentQuantity" )
                    },
                null, parameters);

            return GroupTurnover(rows, businessDayStartEndTime.TimeOfDay);
        }

        /// <summary>Sums the read payments per business day and the other shown columns.</summary>
        private static DataQueryResult GroupTurnover(DataQueryResult payments, TimeSpan dayStart)
        {
            var names = payments.Columns.Select(c => c.Field.Field).ToList();
            var dateIndex = names.IndexOf(DataField.PAY_DATE.ToString());
            var timeIndex = names.IndexOf("PaymentTimeStamp");
            var amountIndex = names.IndexOf(DataField.PAY_AMOUNT.ToString());
            var keep = Enumerable.Range(0, names.Count).Where(i => i != timeIndex).ToList();

            var groups = new Dictionary<string, object[]>();
            var order = new List<string>();
            foreach (var row in payments.Result)
            {
                var values = keep.Select(i => row[i]).ToArray();
                if (dateIndex >= 0)
                {
                    var time = FromDbValue(timeIndex >= 0 ? row[timeIndex] : row[dateIndex], typeof(DateTime));
                    var date = FromDbValue(row[dateIndex], typeof(DateTime));
                    if (time is DateTime)
                    {
                        var moment = (DateTime)time;
                        date = moment.TimeOfDay < dayStart ? moment.Date.AddDays(-1) : moment.Date;
                    }
                    values[keep.IndexOf(dateIndex)] = date;
                }

                var amountPosition = keep.IndexOf(amountIndex);
                var key = string.Join("\u0001", values.Where((v, i) => i != amountPosition).Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)));
                object[] total;
                if (!groups.TryGetValue(key, out total))
                {
                    total = (object[])values.Clone();
                    if (amountPosition >= 0)
                        total[amountPosition] = 0.0;
                    groups.Add(key, total);
                    order.Add(key);
                }
                if (amountPosition >= 0)
                    total[amountPosition] = (double)total[amountPosition] + Convert.ToDouble(values[amountPosition] ?? 0.0, CultureInfo.InvariantCulture);
            }

            var columns = keep.Select(i => names[i]).ToArray();
            return new DataQueryResult(payments)
            {
                Columns = columns.Select(n => new ColumnInfo { Field = new DbField(n) }).ToArray(),
                Result = new ArrayTableModel(order.Select(k => new LazyTableDataRow(groups[k])).ToList(), columns)
            };
        }

        #endregion

        #region End of day reports

        /// <summary>The user who made the operation: its operating user, else the operation's user.</summary>
        private const string ReportOperationUserId = "COALESCE(NULLIF(o.OperationsUser, 0), o.UserId)";

        /// <summary>
        /// The scope columns of the end of day reports. The report asks for the user who created
        /// the sale (the operation's user column) and the restaurant location (the operation's
        /// location). Their filters apply to these columns; the OperationOption filter has no
        /// column in the schema and is left out.
        /// </summary>
        private static IEnumerable<ReportColumn> ReportEndOfDayScopeColumns()
        {
            yield return RCol(DataField.CreatedByUserId, "o.UserId");
            yield return RCol(DataField.RestaurantLocationId, "o.LocationId");
        }

        /// <summary>
        /// The sales, one row per sale: the user who made it, its time and location, its cost
        /// (purchase value), value before discount (TotalGross), value (Total), VAT, value with
        /// VAT and margin (value less cost).
        /// </summary>
        public DataQueryResult ReportSalesByUser(DataQuery dataQuery)
        {
            var parameters = new List<DbParam>();
            var columns = new List<ReportColumn>
                {
                    RCol ( DataField.OperationNumber, "o.OperationNumber" ),
                    RCol ( DataField.OperationUserId, ReportOperationUserId ),
                    RCol ( DataField.OperationTime, "o.OperationDate" ),
                    RCol ( DataField.RestaurantLocationName, "l.LocationName" )
                };
            columns.AddRange(ReportEndOfDayScopeColumns());
            columns.Add(RSum(DataField.Cost, ReportPurchaseValue(dataQuery, false)));
            columns.Add(RSum(DataField.Margin, ReportSaleValue(dataQuery, false) + " - " + ReportPurchaseValue(dataQuery, false)));
            // The stored price is after the line's discount percent; the gross value is before it.
            columns.Add(RSum(DataField.TotalGross, "CASE WHEN COALESCE(o.OperationDetailDiscount, 0) < 100 THEN " +
                ReportSaleValue(dataQuery, false) + " * 100.0 / (100 - COALESCE(o.OperationDetailDiscount, 0)) ELSE 0 END"));
            columns.Add(RSum(DataField.Vat, ReportQuantity + " * COALESCE(o.OperationDetailVatOut, 0)"));
            columns.Add(RSum(DataField.TotalWithVat, ReportSaleValue(dataQuery, true)));
            columns.Add(RSum(DataField.Total, ReportSaleValue(dataQuery, false)));

            return ExecuteReport(dataQuery, ReportOperationsFrom, ReportOperationsWhere(parameters, new[] { OperationType.Sale }), columns,
                new DbField[] { DataField.OperationTime, DataField.OperationNumber }, parameters);
        }

        /// <summary>The sold value per location of the sales.</summary>
        public DataQueryResult ReportSalesByRestaurantLocations(DataQuery dataQuery)
        {
            var parameters = new List<DbParam>();
            var columns = new List<ReportColumn> { RCol(DataField.RestaurantLocationName, "l.LocationName") };
            columns.AddRange(ReportEndOfDayScopeColumns());
            columns.Add(RSum(DataField.Total, ReportSaleValue(dataQuery, false)));

            return ExecuteReport(dataQuery, ReportOperationsFrom, ReportOperationsWhere(parameters, new[] { OperationType.Sale }), columns,
                new DbField[] { DataField.RestaurantLocationName }, parameters);
        }

        /// <summary>
        /// The sold quantity and the number of sales per main item group: the top level group of
        /// the item's group, whose code is the first level (3 characters) of the group's code.
        /// </summary>
        public DataQueryResult ReportSalesByMainItemGroups(DataQuery dataQuery)
        {
            var parameters = new List<DbParam>();
            const string from = ReportOperationsFrom + " LEFT JOIN goodsgroups mg ON mg.ItemsGroupCode = SUBSTR(ig.ItemsGroupCode, 1, 3)";
            var columns = new List<ReportColumn> { RCol(DataField.ItemGroupName, "COALESCE(mg.ItemsGroupName, ig.ItemsGroupName)") };
            columns.AddRange(ReportEndOfDayScopeColumns());
            columns.Add(RSum(DataField.Quantity, ReportQuantity));
            columns.Add(new ReportColumn(DataField.Count, "COUNT(DISTINCT o.OperationNumber)", true));

            return ExecuteReport(dataQuery, from, ReportOperationsWhere(parameters, new[] { OperationType.Sale }), columns,
                new DbField[] { DataField.ItemGroupName }, parameters);
        }

        /// <summary>
        /// The corrections, one row per correcting operation (void, voided quantity, sales
        /// return): its type, its operating user (0 when it has none) and its value. The filters
        /// give the scope; <paramref name="option"/> names the same scope and adds nothing.
        /// </summary>
        public DataQueryResult ReportCorrectionsByTotal(DataQuery dataQuery, Warehouse.Business.Entities.OperationOption option)
        {
            var parameters = new List<DbParam>();
            var columns = new List<ReportColumn>
                {
                    RCol ( DataField.OperationNumber, "o.OperationNumber" ),
                    RCol ( DataField.OperationType, "o.OperationType" ),
                    RCol ( DataField.OperationUserId, "COALESCE(o.OperationsUser, 0)" )
                };
            columns.AddRange(ReportEndOfDayScopeColumns());
            columns.Add(RSum(DataField.Total, ReportSaleValue(dataQuery, false)));

            return ExecuteReport(dataQuery, ReportOperationsFrom,
                ReportOperationsWhere(parameters, new[] { OperationType.Void, OperationType.VoidQty, OperationType.SalesReturn }), columns,
                new DbField[] { DataField.OperationType, DataField.OperationNumber }, parameters);
        }

        /// <summary>
        /// The sold quantity per discount of the sale lines that have one. The schema keeps no
        /// discount names, so a discount is named by its percent.
        /// </summary>
        public DataQueryResult ReportSalesByDiscount(DataQuery dataQuery)
        {
            var parameters = new List<DbParam>();
            var columns = new List<ReportColumn>
                {
                    RCol ( DataField.SaleDiscount_Name, "o.OperationDetailDiscount" ),
                    RCol ( DataField.SaleDiscount_Percent, "o.OperationDetailDiscount" )
                };
            columns.AddRange(ReportEndOfDayScopeColumns());
            columns.Add(RSum(DataField.Quantity, ReportQuantity));

            return ExecuteReport(dataQuery, ReportOperationsFrom,
                ReportOperationsWhere(parameters, new[] { OperationType.Sale }) + " AND COALESCE(o.OperationDetailDiscount, 0) <> 0", columns,
                new DbField[] { DataField.SaleDiscount_Percent }, parameters);
        }

        /// <summary>
        /// The paid payments with their payment type and the user and location they belong to
        /// (p). With <paramref name="useOperationUser"/> the user is the one who made the
        /// operation, else the one who took the payment.
        /// </summary>
        private static string ReportEndOfDayPaymentsFrom(bool useOperationUser, out string userId)
        {
            var from = "Payments pay " +
                "LEFT JOIN PaymentTypes pt ON pt.PaymentTypeId = pay.PaymentType";
            userId = "pay.PaymentUserId";
            if (useOperationUser)
            {
                from += " LEFT JOIN ( SELECT OperationType, OperationNumber, MIN(" + ReportOperationUserId.Replace("o.", string.Empty) + ") AS OperUserId FROM Operations GROUP BY OperationType, OperationNumber ) ou " +
                    "ON ou.OperationType = pay.PaymentOperationType AND ou.OperationNumber = pay.PaymentOperationId";
                userId = "COALESCE(ou.OperUserId, pay.PaymentUserId)";
            }
            return from + " LEFT JOIN Users pu ON pu.UserId = " + userId;
        }

        /// <summary>
        /// The scope columns of the turnover reports: the payment's user and location. The
        /// PaymentType_Type filter (payment, paid in, safe leave cash) has no column in the
        /// schema, where every payment is a payment, and is left out.
        /// </summary>
        private static IEnumerable<ReportColumn> ReportEndOfDayPaymentScopeColumns(string userId)
        {
            yield return RCol(DataField.PaymentType_UserId, userId);
            yield return RCol(DataField.PaymentType_RestaurantLocationId, "pay.PaymentLocationId");
        }

        /// <summary>
        /// The paid amounts per payment type. The filters give the scope;
        /// <paramref name="option"/> names the same scope and adds nothing.
        /// </summary>
        public DataQueryResult ReportTurnoverByPaymentType(DataQuery dataQuery, Warehouse.Business.Entities.OperationOption option, bool useOperationUser)
        {
            var parameters = new List<DbParam> { new DbParam("@eodPaid", PaymentMode.Paid) };
            string userId;
            var from = ReportEndOfDayPaymentsFrom(useOperationUser, out userId);
            var columns = new List<ReportColumn> { RCol(DataField.PaymentType_Name, "pt.PaymentType_Name") };
            columns.AddRange(ReportEndOfDayPaymentScopeColumns(userId));
            columns.Add(RSum(DataField.Total, "pay.PaymentQuantity"));

            return ExecuteReport(dataQuery, from, "pay.PaymentMode = @eodPaid", columns, new DbField[] { DataField.PaymentType_Name }, parameters);
        }

        /// <summary>
        /// The paid amounts per user: taken (positive) and given back (negative) in cash and in
        /// the other payment types, and their total. The filters give the scope;
        /// <paramref name="option"/> names the same scope and adds nothing.
        /// </summary>
        public DataQueryResult ReportTurnoverByUserAndPaymentType(DataQuery dataQuery, Warehouse.Business.Entities.OperationOption option, bool useOperationUser)
        {
            var parameters = new List<DbParam> { new DbParam("@eodPaid", PaymentMode.Paid), new DbParam("@eodCash", BasePaymentType.Cash) };
            string userId;
            var from = ReportEndOfDayPaymentsFrom(useOperationUser, out userId);
            const string cash = "pt.PaymentType_Type = @eodCash";
            var columns = new List<ReportColumn> { RCol(DataField.PaymentType_UserName, "pu.UserName") };
            columns.AddRange(ReportEndOfDayPaymentScopeColumns(userId));
            columns.Add(RSum(DataField.PaymentType_TurnoverInCash, "CASE WHEN " + cash + " AND pay.PaymentQuantity >= 0 THEN pay.PaymentQuantity ELSE 0 END"));
            columns.Add(RSum(DataField.PaymentType_TurnoverOutCash, "CASE WHEN " + cash + " AND pay.PaymentQuantity < 0 THEN pay.PaymentQuantity ELSE 0 END"));
            columns.Add(RSum(DataField.PaymentType_TurnoverInOtherType, "CASE WHEN NOT (" + cash + ") AND pay.PaymentQuantity >= 0 THEN pay.PaymentQuantity ELSE 0 END"));
            columns.Add(RSum(DataField.PaymentType_TurnoverOutOtherTypes, "CASE WHEN NOT (" + cash + ") AND pay.PaymentQuantity < 0 THEN pay.PaymentQuantity ELSE 0 END"));
            columns.Add(RSum(DataField.Total, "pay.PaymentQuantity"));

            return ExecuteReport(dataQuery, from, "pay.PaymentMode = @eodPaid", columns, new DbField[] { DataField.PaymentType_UserName }, parameters);
        }

        #endregion
    }
}
