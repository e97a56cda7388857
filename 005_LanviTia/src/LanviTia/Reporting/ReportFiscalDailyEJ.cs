/*
 * Electronic journal report that runs the printer driver's DailyEJReport through the
 * ReportFiscalBase ExecuteReport overload. It ignores the query, discards both out values and
 * returns an empty result.
 */
using System.Collections.Generic;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;

namespace LanviTia.Reporting
{
	public class ReportFiscalDailyEJ : ReportFiscalBase
	{
		public override string ReportType
		{
			// The full type name acts as the type key. ReportTypeName stays untranslated while
			// Name is translated.
			get { return typeof(ReportFiscalDailyEJ).FullName; }
		}

		public override string ReportTypeName
		{
			get { return "Electronic Journal Report"; }
		}

		public ReportFiscalDailyEJ()
		{
			Name = Translator.GetString("Electronic Journal Report");
		}

		public override DataQueryResult ExecuteReport(DataQuery dataQuery)
		{
			ExecuteReport(delegate (ICashReceiptPrinterController cashReceiptDriver)
			{
                cashReceiptDriver.DailyEJReport(false, out var _, out Dictionary<FiscalPrinterTaxGroup, double> _);
			});
			return Android.Business.Reporting.AndroidDataQueryResult.Empty;
		}
	}
}
