using System;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business
{
    /// <summary>
    /// What reports share: the query they start from (with the configured price settings), the
    /// kind of value each report field holds (which decides how it is shown), and the titles of
    /// the result columns.
    /// </summary>
    public static class ReportProvider
    {
        /// <summary>
        /// An empty query with the configured price settings (VAT included, currency precision,
        /// rounding).
        /// </summary>
        public static DataQuery CreateDataQuery()
        {
            var dataQuery = new DataQuery();
            var configuration = BusinessDomain.AppConfiguration;
            if (configuration != null)
            {
                dataQuery.VatIsIncluded = configuration.VATIncluded;
                dataQuery.CurrencyPrecision = configuration.CurrencyPrecision;
                dataQuery.RoundPrices = configuration.RoundedPrices;
            }

            return dataQuery;
        }

        /// <summary>
        /// The title of a result column.
        /// </summary>
        public static string GetReportFieldColumnName(DataQueryResult result, int columnIndex)
        {
            if (result == null || result.Columns == null || columnIndex < 0 || columnIndex >= result.Columns.Length || result.Columns[columnIndex] == null)
                return string.Empty;

            var field = result.Columns[columnIndex].Field;
            if (field == null)
                return string.Empty;

            return field.StrongField == (DataField)(-1) ? field.Field : Translator.GetReportFieldColumnName(field);
        }

        /// <summary>
        /// The kind of value a report field holds, from its name: dates, times, quantities,
        /// purchase and sale values, percents, operation numbers and types, payment types and
        /// user levels; OBJECT for anything else (shown as text).
        /// </summary>
        public static DataType GetDataFieldType(DbField field)
        {
            if (field == null || string.IsNullOrEmpty(field.Field))
                return DataType.OBJECT;

            var name = field.Field;
            switch (name)
            {
                case "OperationTypeID":
                case "UserAccessLevelTypeID":
                    return DataType.OBJECT;
                case "OperationNumber":
                case "Operation_OperationNumber":
                case "OPER_NO":
                case "DocumentOperationNumber":
                    return DataType.OperationNumber;
                case "OperationType":
                case "PaymentOperationType":
                    return DataType.OperationType;
                case "PAY_PAYT_ID":
                case "PaymentType":
                case "PaymentTypeId":
                    return DataType.PaymentType;
                case "UserAccessLevel":
                case "UserAccessLevelTypeName":
                case "UserLevel":
                    return DataType.UserAccessLevel;
                case "OPER_DATETIME":
                case "OPER_TIMESTAMP":
                case "AppLogTimeStamp":
                case "CreatedAt":
                case "TimeStamp":
                case "DateTime":
                    return DataType.DateTime;
                case "OperationDetailPriceIn":
                case "ItemPurchasePrice":
                case "OperationTotal":
                case "OPER_PURCHASE_TOTALAMOUNT_WITHTAX_CURRENCY":
                case "LocationInStockAmount1":
                    return DataType.PurchaseValue;
                case "OperationDetailPriceOut":
                case "OperationTotalOut":
                case "ItemSale1Price":
                case "ItemSale1Total":
                case "OPER_TOTALAMOUNT_WITHTAX_CURRENCY":
                case "OPDET_SALES":
                case "LocationInStockAmount2":
                    return DataType.SalesValue;
                case "PAY_AMOUNT":
                case "PaymentQuantity":
                    return DataType.SalesValue;
            }

            if (name.EndsWith("Percent", StringComparison.Ordinal) || name.EndsWith("Discount", StringComparison.Ordinal))
                return DataType.Percent;

            if (name.EndsWith("Quantity", StringComparison.Ordinal) || name.EndsWith("QuantityInLocationUnitTotal", StringComparison.Ordinal))
                return DataType.GrossQuantity;

            if (name.EndsWith("DateTime", StringComparison.Ordinal) || name.EndsWith("TimeStamp", StringComparison.OrdinalIgnoreCase))
                return DataType.DateTime;

            if (name.EndsWith("Date", StringComparison.Ordinal) || name.EndsWith("_DATE", StringComparison.Ordinal) || name.StartsWith("DelPlanDate", StringComparison.Ordinal))
                return DataType.Date;

            if (name.EndsWith("Time", StringComparison.Ordinal))
                return DataType.Time;

            return DataType.OBJECT;
        }
    }
}
