/*
 * Short fiscal memory report for a date range. A required date range filter on the start date
 * supplies the two dates passed to the driver's ShortFMReportByDates. An invalid or empty range
 * falls back to the previous calendar month.
 */
using System;
using System.Linq;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Reporting;
using Warehouse.Data;

namespace LanviTia.Reporting
{
	public class ReportFiscalShortFMReportByDates : ReportFiscalBase
	{
		public override string ReportType
		{
			get { return typeof(ReportFiscalShortFMReportByDates).FullName; }
		}

		public override string ReportTypeName
		{
			get { return "Short Report by Dates"; }
		}

		public ReportFiscalShortFMReportByDates()
		{
			Name = Translator.GetString("Short Report by Dates");
            AppendFilter(new FilterDateRange(required: true, allowMinMaxDateRanges: true, fieldFunction: DataFilterLabel.f_DocDate, fields: new DbField[1] { DataField.s_StartDate }));
        }

        public override DataQueryResult ExecuteReport(DataQuery dataQuery)
		{
			// First throws if no filter covers s_StartDate. Values must be an object array whose
			// first two items are the start and end DateTime.
			DataFilter dataFilter = dataQuery.Filters.First((DataFilter f) => f.FilteredFields.Contains(DataField.s_StartDate));
            DateTime dateTime = (DateTime)((object[])dataFilter.Values)[0];
            DateTime dateTime2 = (DateTime)((object[])dataFilter.Values)[1];
            if (!dataFilter.IsValid || dateTime == DateTime.MinValue || dateTime2 == DateTime.MinValue || dateTime > dateTime2)
            {
                // The fallback covers the whole previous calendar month. On the 15th, AddDays(-14)
                // gives the 1st and AddMonths(-1) the 1st of the previous month, while
                // AddDays(-15) gives the previous month's last day.
                DateTime today = DateTime.Today;
                dateTime = today.AddDays(1 - today.Day).AddMonths(-1);
                dateTime2 = today.AddDays(-today.Day);
            }
            ExecuteReport(delegate (ICashReceiptPrinterController cashReceiptDriver)
            {
                cashReceiptDriver.ShortFMReportByDates(dateTime, dateTime2);
            });
			return Android.Business.Reporting.AndroidDataQueryResult.Empty;
		}
    }
}
