/*
 * Prints fiscal memory reports on a cash receipt printer or sales data controller. Each report
 * class reads one range filter from the query and swaps an invalid or reversed range for a
 * default. It then hands a driver call to the base class's ExecuteReport helper. That helper runs
 * the call as a background action with a progress message, wrapped in the device manager's
 * receipt-printer and device command handlers. The output goes to the device, so each query
 * returns an empty result.
 */
using System;
using System.Linq;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Reporting;
using Warehouse.Data;

namespace LanviTia.Reporting
{
    public abstract class ReportFiscalBase : ReportQueryBase
    {
        /// <summary>
        /// The driver is passed to action inside the receipt-printer and device command wrappers.
        /// On failure, allowRetry selects Retry/Abort prompt buttons; otherwise Abort/Ignore is
        /// used.
        /// </summary>
        protected void ExecuteReport(Action<ICashReceiptPrinterController> action, bool connectFiscalDevice = true, bool allowRetry = true)
        {
            ApplicationDomain.InvokeBackgroundAction(() =>
            {
                BusinessDomain.DeviceManager.TryReceiptPrinterCommand(_ =>
                {
                    // A sales data controller driver is used when it implements
                    // ICashReceiptPrinterController. Otherwise the cash receipt printer driver is
                    // used.
                    var cashReceiptDriver = BusinessDomain.DeviceManager.SalesDataControllerDriver as ICashReceiptPrinterController ?? BusinessDomain.DeviceManager.CashReceiptPrinterDriver;
                    BusinessDomain.DeviceManager.TryDeviceCommand(() =>
                    {
                        action(cashReceiptDriver);
                    }, false, true);
                }, connectFiscalDevice, allowRetry ? MessageButtons.RetryAbort : MessageButtons.AbortIgnore);
            }, Translator.GetString("Executing report..."), 500, false);
        }
    }

    /// <summary>
    /// Prints a detailed fiscal memory report for a date range taken from the date filter added in
    /// the constructor.
    /// </summary>
    public class ReportFiscalDetailFMReportByDates : ReportFiscalBase
    {
        public override string ReportType => typeof(ReportFiscalDetailFMReportByDates).FullName;
        public override string ReportTypeName => "Detail Report by Dates";

        public ReportFiscalDetailFMReportByDates()
        {
            Name = Translator.GetString("Detail Report by Dates");
            AppendFilter(new FilterDateRange(true, true, DataFilterLabel.Date, DataField.DateTime));
        }

        public override DataQueryResult ExecuteReport(DataQuery dataQuery)
        {
            // First throws if no filter covers DateTime; the constructor adds one, so queries
            // built from this report have it. Values must be an object array whose first two items
            // are DateTime start and end values, or the casts throw.
            var filter = dataQuery.Filters.First(f => f.FilteredFields.Contains(DataField.DateTime));
            var values = (object[])filter.Values;
            var startDate = (DateTime)values[0];
            var endDate = (DateTime)values[1];
            // DateTime.MinValue is treated as an unset bound, so a range with either bound missing
            // also takes the fallback.
            if (!filter.IsValid || startDate == DateTime.MinValue || endDate == DateTime.MinValue || startDate > endDate)
            {
                var today = DateTime.Today;
                // Invalid ranges fall back to the previous calendar month. For example, on 15
                // March the start is 1 March moved back a month, giving 1 February.
                startDate = today.AddDays(1 - today.Day).AddMonths(-1);
                // Going back by the day of the month gives the last day of the previous month,
                // e.g. on 15 March it gives 28 or 29 February.
                endDate = today.AddDays(-today.Day);
            }

            ExecuteReport(cashReceiptDriver => cashReceiptDriver.DetailFMReportByDates(startDate, endDate));

            // The report is printed on the device, so the query returns no rows.
            return Android.Business.Reporting.AndroidDataQueryResult.Empty;
        }
    }

    /// <summary>
    /// Prints a detailed fiscal memory report for a range of Z-report numbers.
    /// </summary>
    public class ReportFiscalDetailFMReportByNumbers : ReportFiscalBase
    {
        public override string ReportType => typeof(ReportFiscalDetailFMReportByNumbers).FullName;
        public override string ReportTypeName => "Detail Report by Numbers";

        public ReportFiscalDetailFMReportByNumbers()
        {
            Name = Translator.GetString("Detail Report by Numbers");
            AppendFilter(new FilterRange(true, true, DataFilterLabel.InvoiceRange, DataField.ZReportNumber));
        }

        public override DataQueryResult ExecuteReport(DataQuery dataQuery)
        {
            var filter = dataQuery.Filters.First(f => f.FilteredFields.Contains(DataField.ZReportNumber));
            var values = (object[])filter.Values;
            // Convert.ToInt32 returns 0 for a null value and throws for text that is not a number.
            var start = Convert.ToInt32(values[0]);
            var end = Convert.ToInt32(values[1]);
            // A reversed range such as 12 to 5, an invalid filter or an int.MinValue bound falls
            // back to numbers 0 to 10.
            if (!filter.IsValid || start == int.MinValue || end == int.MinValue || start > end)
            {
                start = 0;
                end = 10;
            }

            ExecuteReport(cashReceiptDriver => cashReceiptDriver.DetailFMReportByNumbers(start, end));

            return Android.Business.Reporting.AndroidDataQueryResult.Empty;
        }
    }

    /// <summary>
    /// Works like the detailed report by numbers, with the same filter and fallback range, but
    /// requests the short fiscal memory report.
    /// </summary>
    public class ReportFiscalShortFMReportByNumbers : ReportFiscalBase
    {
        public override string ReportType => typeof(ReportFiscalShortFMReportByNumbers).FullName;
        public override string ReportTypeName => "Short Report by Numbers";

        public ReportFiscalShortFMReportByNumbers()
        {
            Name = Translator.GetString("Short Report by Numbers");
            AppendFilter(new FilterRange(true, true, DataFilterLabel.InvoiceRange, DataField.ZReportNumber));
        }

        public override DataQueryResult ExecuteReport(DataQuery dataQuery)
        {
            var filter = dataQuery.Filters.First(f => f.FilteredFields.Contains(DataField.ZReportNumber));
            var values = (object[])filter.Values;
            var start = Convert.ToInt32(values[0]);
            var end = Convert.ToInt32(values[1]);
            if (!filter.IsValid || start == int.MinValue || end == int.MinValue || start > end)
            {
                start = 0;
                end = 10;
            }

            // Same 0 to 10 fallback as the detailed variant, but the driver's short report is
            // printed.
            ExecuteReport(cashReceiptDriver => cashReceiptDriver.ShortFMReportByNumbers(start, end));

            return Android.Business.Reporting.AndroidDataQueryResult.Empty;
        }
    }
}
