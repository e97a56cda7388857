using System;
using System.Collections.Generic;
using System.Globalization;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// Turns a report's result into the label and value lines a receipt printer prints (e.g. the
    /// end of day reports).
    /// </summary>
    public static class ReceiptReport
    {
        /// <summary>
        /// One group of lines per result row, for the given fields in their order (fields the
        /// result lacks are skipped). With two fields the row is one line: the first field's value
        /// as the label and the second's as the value ("Cash", "120.00"). With more fields the
        /// first field's value opens the row and each further field is a line of its column title
        /// and value.
        /// </summary>
        public static KeyValuePair<string, string>[] GetReportLines(DataQueryResult qSet, params DataField[] fields)
        {
            var lines = new List<KeyValuePair<string, string>>();
            if (qSet == null || qSet.Result == null || qSet.Columns == null || fields == null || fields.Length == 0)
                return lines.ToArray();

            var indexes = new List<int>();
            foreach (DataField field in fields)
            {
                for (int i = 0; i < qSet.Columns.Length; i++)
                {
                    if (qSet.Columns[i] != null && qSet.Columns[i].Field != null && qSet.Columns[i].Field.StrongField == field)
                    {
                        indexes.Add(i);
                        break;
                    }
                }
            }

            if (indexes.Count == 0)
                return lines.ToArray();

            foreach (LazyTableDataRow row in qSet.Result)
            {
                string first = FormatValue(qSet.Columns[indexes[0]].Field, row[indexes[0]]);
                if (indexes.Count == 1)
                {
                    lines.Add(new KeyValuePair<string, string>(first, string.Empty));
                    continue;
                }

                if (indexes.Count == 2)
                {
                    lines.Add(new KeyValuePair<string, string>(first, FormatValue(qSet.Columns[indexes[1]].Field, row[indexes[1]])));
                    continue;
                }

                lines.Add(new KeyValuePair<string, string>(first, string.Empty));
                for (int i = 1; i < indexes.Count; i++)
                {
                    int index = indexes[i];
                    lines.Add(new KeyValuePair<string, string>(ReportProvider.GetReportFieldColumnName(qSet, index),
                        FormatValue(qSet.Columns[index].Field, row[index])));
                }
            }

            return lines.ToArray();
        }

        private static string FormatValue(DbField field, object value)
        {
            if (value == null || value is DBNull)
                return string.Empty;

            switch (ReportProvider.GetDataFieldType(field))
            {
                case DataType.Date:
                    return BusinessDomain.GetFormattedDate(value);
                case DataType.DateTime:
                    return BusinessDomain.GetFormattedDateTime(value);
                case DataType.Time:
                    return BusinessDomain.GetFormattedTime(value);
                case DataType.GrossQuantity:
                    return Quantity.ToString(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                case DataType.PurchaseValue:
                    return Currency.ToString(Convert.ToDouble(value, CultureInfo.InvariantCulture), PriceType.Purchase);
                case DataType.SalesValue:
                    return Currency.ToString(Convert.ToDouble(value, CultureInfo.InvariantCulture), PriceType.Sale);
                case DataType.Percent:
                    return Percent.ToString(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                case DataType.OperationNumber:
                    return Operation.GetFormattedOperationNumber(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                case DataType.OperationType:
                    return Translator.GetOperationTypeName((OperationType)Convert.ToInt32(value, CultureInfo.InvariantCulture));
                case DataType.PaymentType:
                    if (value is string)
                        return (string)value;
                    return PaymentType.Cache.GetById(Convert.ToInt64(value, CultureInfo.InvariantCulture))?.Name ?? string.Empty;
            }

            // Amounts (totals, VAT, cost, margin, turnover) come as floating point numbers.
            if (value is double || value is float || value is decimal)
                return Currency.ToString(Convert.ToDouble(value, CultureInfo.InvariantCulture), PriceType.SaleTotal);

            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }
}
