/*
 * Operators report that runs the printer driver's OperatorsReport through the ReportFiscalBase
 * ExecuteReport overload, ignores the query and returns an empty result.
 */
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;

namespace LanviTia.Reporting
{
	public class ReportFiscalOperatorsReport : ReportFiscalBase
	{
		public override string ReportType
		{
			// The full type name acts as the type key. ReportTypeName stays untranslated while
			// Name is translated.
			get { return typeof(ReportFiscalOperatorsReport).FullName; }
		}

		public override string ReportTypeName
		{
			get { return "Operators Report"; }
		}

		public ReportFiscalOperatorsReport()
		{
			Name = Translator.GetString("Operators Report");
		}

		public override DataQueryResult ExecuteReport(DataQuery dataQuery)
		{
			ExecuteReport(delegate (ICashReceiptPrinterController cashReceiptDriver)
			{
				cashReceiptDriver.OperatorsReport();
			});
			return Android.Business.Reporting.AndroidDataQueryResult.Empty;
		}
	}
}
