/*
 * Lists locations for the report screen: the constructor sets a localized title, find filters on
 * location code and name and a default order, and ExecuteReport passes the query to the data
 * provider.
 */
using System.Text;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Reporting;
using Warehouse.Data;

namespace Android.Business.Reporting
{
	public class ReportQueryBGNRAListLocations : ReportQueryBase
	{
		public ReportQueryBGNRAListLocations ()
		{
			this.Name = Translator.GetString (StringTable.GetString2 (-1981890833), null);

			AppendFilter (new FilterFind (true, true, DataFilterLabel.LocationCode, DataField.LocationCode));
			AppendFilter (new FilterFind (true, true, DataFilterLabel.LocationName, DataField.LocationName));

			AppendOrder (new Order (new DbField[] { DataField.LocationCode, DataField.LocationName }));
		}

		public override DataQueryResult ExecuteReport (DataQuery dataQuery)
		{
			// The provider runs the query with the filters and order set in the constructor, and
			// the Android wrapper then generates the view model used for display.
			return new AndroidDataQueryResult (
				   BusinessDomain.DataAccessProvider.ReportBGNRAListLocations (dataQuery)).AutoGenerateViewModel ();
		}
	}
}
