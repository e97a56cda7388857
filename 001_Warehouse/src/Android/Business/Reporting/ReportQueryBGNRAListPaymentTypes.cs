/*
 * Lists payment types with a find filter on payment type name, passing the caller's query to the
 * data provider and wrapping the result for Android.
 */
using System.Text;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Reporting;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Android.Business.Reporting
{
	public class ReportQueryBGNRAListPaymentTypes : ReportQueryBase
	{
		public ReportQueryBGNRAListPaymentTypes ()
		{
			this.Name = Translator.GetString (StringTable.GetString2 (-1981890853), null);

			AppendFilter (new FilterFind (true, true, DataFilterLabel.PaymentTypesName, DataField.PaymentTypesName));
		}

		public override DataQueryResult ExecuteReport (DataQuery dataQuery)
		{
			// The filter is only declared here and reaches the provider inside the query.
			return new AndroidDataQueryResult (
				   BusinessDomain.DataAccessProvider.ReportBGNRAListPaymentTypes (dataQuery)).AutoGenerateViewModel ();
		}
	}
}
