/*
 * Lists users with find filters on user code and user name; ExecuteReport forwards the query to
 * the data provider and generates an Android view model from its result.
 */
using System.Text;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Reporting;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Android.Business.Reporting
{
	public class ReportQueryBGNRAListUsers : ReportQueryBase
	{
		public ReportQueryBGNRAListUsers ()
		{
			this.Name = Translator.GetString (StringTable.GetString2 (-1981890948), null);

			// No ordering is registered here, unlike the locations and vendors lists.
			AppendFilter (new FilterFind (true, true, DataFilterLabel.UserCode, DataField.UserCode));
			AppendFilter (new FilterFind (true, true, DataFilterLabel.UserName, DataField.UserName));
		}

		public override DataQueryResult ExecuteReport (DataQuery dataQuery)
		{
			return new AndroidDataQueryResult (
				   BusinessDomain.DataAccessProvider.ReportBGNRAListUsers (dataQuery)).AutoGenerateViewModel ();
		}
	}
}
