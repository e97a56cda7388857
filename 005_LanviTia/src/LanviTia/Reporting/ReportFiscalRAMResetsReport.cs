/*
 * RAM resets report that runs the printer driver's RAMResetsReport through the ReportFiscalBase
 * ExecuteReport overload, ignores the query and returns an empty result.
 */
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;

namespace LanviTia.Reporting
{
	public class ReportFiscalRAMResetsReport : ReportFiscalBase
	{
		public override string ReportType
		{
			// The full type name acts as the type key. ReportTypeName stays untranslated while
			// Name is translated.
			get { return typeof(ReportFiscalRAMResetsReport).FullName; }
		}

		public override string ReportTypeName
		{
			get { return "RAM Resets Report"; }
		}

		public ReportFiscalRAMResetsReport()
		{
			Name = Translator.GetString("RAM Resets Report");
		}

		public override DataQueryResult ExecuteReport(DataQuery dataQuery)
		{
			ExecuteReport(delegate (ICashReceiptPrinterController cashReceiptDriver)
			{
				cashReceiptDriver.RAMResetsReport();
			});
			return Android.Business.Reporting.AndroidDataQueryResult.Empty;
		}
	}
}
