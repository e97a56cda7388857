/*
 * Defines the payments-by-sales report: the constructor registers range filters on operation
 * number and date plus find filters on location, ECR receipt ID and the operating user, and
 * ExecuteReport forwards the query to the data provider.
 */
using System.Text;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Reporting;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Android.Business.Reporting
{
	public class ReportQueryBGNRAPaymentsBySales : ReportQueryBase
	{
		public ReportQueryBGNRAPaymentsBySales ()
		{
			this.Name = Translator.GetString (StringTable.GetString2 (-1981891014), null);

			AppendFilter (new FilterRange (true, true, DataFilterLabel.OperationNumber, DataField.Operation_OperationNumber));
			AppendFilter (new FilterDateTimeRange (true, true, DataFilterLabel.OperationDate, DataField.Operation_OperationDate));
			AppendFilter (new FilterFind (true, true, DataFilterLabel.LocationName, DataField.LocationName));
			AppendFilter (new FilterFind (true, true, DataFilterLabel.ECRReceiptECRID, DataField.ECRReceiptECRID));
			// The user filter targets UserName_Operation, the user name field tied to the
			// operation.
			AppendFilter (new FilterFind (true, true, DataFilterLabel.OperationsUserName, DataField.UserName_Operation));

			// Default order is operation number, then location name, then that operation user
			// name.
			AppendOrder (new Order (new DbField[] { DataField.Operation_OperationNumber, DataField.LocationName, DataField.UserName_Operation }));
		}

		public override DataQueryResult ExecuteReport (DataQuery dataQuery)
		{
			// The provider method receives the query carrying whichever of these filters were set.
			return new AndroidDataQueryResult (
				   BusinessDomain.DataAccessProvider.ReportBGNRAPaymentsBySales (dataQuery)).AutoGenerateViewModel ();
		}
	}
}
