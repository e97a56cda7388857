/*
 * Defines the purchases detail report with the same operation number, date, location and user
 * filters as payments by sales but no ECR receipt filter, sending the query to the data provider
 * and wrapping the result for Android.
 */
using System.Text;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Reporting;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Android.Business.Reporting
{
	public class ReportQueryBGNRAPurchasesDetail : ReportQueryBase
	{
		public ReportQueryBGNRAPurchasesDetail ()
		{
			this.Name = Translator.GetString (StringTable.GetString2 (-1981891045), null);

			AppendFilter (new FilterRange (true, true, DataFilterLabel.OperationNumber, DataField.Operation_OperationNumber));
			AppendFilter (new FilterDateTimeRange (true, true, DataFilterLabel.OperationDate, DataField.Operation_OperationDate));
			AppendFilter (new FilterFind (true, true, DataFilterLabel.LocationName, DataField.LocationName));
			AppendFilter (new FilterFind (true, true, DataFilterLabel.OperationsUserName, DataField.UserName_Operation));

			// Ordering follows operation number, then location name, then the operation's user
			// name.
			AppendOrder (new Order (new DbField[] { DataField.Operation_OperationNumber, DataField.LocationName, DataField.UserName_Operation }));
		}

		public override DataQueryResult ExecuteReport (DataQuery dataQuery)
		{
			return new AndroidDataQueryResult (
				   BusinessDomain.DataAccessProvider.ReportBGNRAPurchasesDetail (dataQuery)).AutoGenerateViewModel ();
		}
	}
}
