/*
 * Lists workstations, filterable by workstation code and name; the constructor registers the
 * filters and ExecuteReport hands the query to the data provider, wrapping its result for Android
 * display.
 */
using System.Text;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Reporting;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Android.Business.Reporting
{
	public class ReportQueryBGNRAListWorkstations : ReportQueryBase
	{
		public ReportQueryBGNRAListWorkstations ()
		{
			this.Name = Translator.GetString (StringTable.GetString2 (-1981891036), null);

			AppendFilter (new FilterFind (true, true, DataFilterLabel.WorkstationCode, DataField.WorkstationCode));
			AppendFilter (new FilterFind (true, true, DataFilterLabel.WorkstationName, DataField.WorkstationName));
		}

		public override DataQueryResult ExecuteReport (DataQuery dataQuery)
		{
			// Unlike the in-memory enum lists, this result comes from the data provider.
			return new AndroidDataQueryResult (
				   BusinessDomain.DataAccessProvider.ReportBGNRAListWorkstations (dataQuery)).AutoGenerateViewModel ();
		}
	}
}
