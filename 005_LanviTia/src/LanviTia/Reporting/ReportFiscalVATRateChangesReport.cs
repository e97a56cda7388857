/*
 * VAT rate changes report that runs the printer driver's VATRateChangesReport through the
 * ReportFiscalBase ExecuteReport overload, ignores the query and returns an empty result.
 */
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;

namespace LanviTia.Reporting
{
	public class ReportFiscalVATRateChangesReport : ReportFiscalBase
	{
		public override string ReportType
		{
			// The full type name acts as the type key. ReportTypeName stays untranslated while
			// Name is translated.
			get { return typeof(ReportFiscalVATRateChangesReport).FullName; }
		}

		public override string ReportTypeName
		{
			get { return "VAT Changes Report"; }
		}

		public ReportFiscalVATRateChangesReport()
		{
			Name = Translator.GetString("VAT Changes Report");
		}

		public override DataQueryResult ExecuteReport(DataQuery dataQuery)
		{
			ExecuteReport(delegate (ICashReceiptPrinterController cashReceiptDriver)
			{
				cashReceiptDriver.VATRateChangesReport();
			});
			return Android.Business.Reporting.AndroidDataQueryResult.Empty;
		}
	}
}
