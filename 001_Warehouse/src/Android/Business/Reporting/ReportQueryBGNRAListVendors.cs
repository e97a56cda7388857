/*
 * Lists vendors, filterable by partner code, name and the PartnerBulstat field, by passing the
 * query to the data provider and wrapping the result for Android.
 */
using System.Text;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Reporting;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Android.Business.Reporting
{
	public class ReportQueryBGNRAListVendors : ReportQueryBase
	{
		public ReportQueryBGNRAListVendors ()
		{
			this.Name = Translator.GetString (StringTable.GetString2 (-1981890999), null);

			AppendFilter (new FilterFind (true, true, DataFilterLabel.PartnerCode, DataField.PartnerCode));
			AppendFilter (new FilterFind (true, true, DataFilterLabel.PartnerName, DataField.PartnerName));
			AppendFilter (new FilterFind (true, true, DataFilterLabel.PartnerBulstat, DataField.PartnerBulstat));

			// The default order uses the same three fields the filters cover, in the same
			// sequence.
			AppendOrder (new Order (new DbField[] { DataField.PartnerCode, DataField.PartnerName, DataField.PartnerBulstat }));
		}

		public override DataQueryResult ExecuteReport (DataQuery dataQuery)
		{
			return new AndroidDataQueryResult (
				   BusinessDomain.DataAccessProvider.ReportBGNRAListVendors (dataQuery)).AutoGenerateViewModel ();
		}
	}
}
