using System;
using System.Collections.Generic;
using System.Globalization;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The daily sales summary a receipt printer prints: the number of sales and their total
    /// with VAT, for the operations the filters select (e.g. those since the last report).
    /// </summary>
    public class DailyReport
    {
        private readonly List<DataFilter> filters = new List<DataFilter>();

        public List<DataFilter> Filters
        {
            get { return filters; }
        }

        /// <summary>
        /// The report as label and value pairs; empty when no sale matches.
        /// </summary>
        public KeyValuePair<string, string>[] GetReportLines()
        {
            DataQueryResult result = BusinessDomain.DataAccessProvider.ReportSalesByTotal(new DataQuery(filters.ToArray()));
            if (result == null || result.Result == null || result.Result.Count == 0 || result.Columns == null || result.Columns.Length == 0)
                return new KeyValuePair<string, string>[0];

            // The first column is the operation number, the last the total with VAT; a sale with
            // several item rows is counted once.
            int totalIndex = result.Columns.Length - 1;
            var sales = new HashSet<string>();
            double total = 0;
            foreach (LazyTableDataRow row in result.Result)
            {
                sales.Add(Convert.ToString(row[0], CultureInfo.InvariantCulture));
                if (row[totalIndex] != null && !(row[totalIndex] is DBNull))
                    total += Convert.ToDouble(row[totalIndex], CultureInfo.InvariantCulture);
            }

            return new[]
            {
                new KeyValuePair<string, string> ( Translator.GetString ( "Sales" ), sales.Count.ToString ( CultureInfo.InvariantCulture ) ),
                new KeyValuePair<string, string> ( Translator.GetString ( "Total" ), Currency.ToString ( total, PriceType.Sale ) )
            };
        }
    }
}
