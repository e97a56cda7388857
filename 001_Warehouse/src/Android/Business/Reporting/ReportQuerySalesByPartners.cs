/*
 * Defines a sales report built around partners. The constructor registers the user-facing filters
 * and the sort order. ExecuteReport extends the incoming query, runs it through the data access
 * provider and turns the result into an Android view model keyed on partner name and quantity.
 */
using Warehouse.Business;
using Warehouse.Business.Reporting;
using Warehouse.Data;

namespace Android.Business.Reporting
{
	public class ReportQuerySalesByPartners : ReportQueryBase
	{
		public ReportQuerySalesByPartners()
		{
			Name = Translator.GetString(StringTable.GetString2(-1981891378));

			// Partner name is the only filter in this report whose second flag is true; all the
			// others pass false.
			AppendFilter(new FilterDateRange(true, false, DataFilterLabel.OperationDate, DataField.OperationDate));
			AppendFilter(new FilterFind(true, false, DataFilterLabel.ItemCode, DataField.ItemCode));
			AppendFilter(new FilterFind(true, false, DataFilterLabel.ItemName, DataField.ItemName));
			// One search input is matched against all three barcode fields.
			AppendFilter(new FilterFind(true, false, DataFilterLabel.ItemBarcode, new DbField[] { DataField.Barcode1, DataField.Barcode2, DataField.Barcode3 }));
			AppendFilter(new FilterFind(true, false, DataFilterLabel.LocationName, DataField.LocationName));
			AppendFilter(new FilterFind(true, false, DataFilterLabel.OperationsUserName, DataField.OperationsUserName));
			AppendFilter(new FilterFind(true, true, DataFilterLabel.PartnerName, DataField.PartnerName));

			AppendOrder(new Order(DataField.OperationDate, DataField.ItemCode, DataField.ItemName, DataField.LocationName, DataField.PartnerName, DataField.OperationsUserName));
		}

		public override DataQueryResult ExecuteReport(DataQuery dataQuery)
		{
			// Each of these filters is built from a field alone and flagged ShowColumns = false.
			// They are added to the caller's query object itself, not to a copy, before the
			// provider runs it.
			dataQuery.Filters.Add(new DataFilter(DataField.ItemGroup1) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.ItemGroup2) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.ItemGroup3) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.ItemType) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.LocationType) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.OperationsUser) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.PartnerType) { ShowColumns = false });
			var dataAccessReport = BusinessDomain.DataAccessProvider.ReportSalesByPartners(dataQuery);

			return new AndroidDataQueryResult(dataAccessReport).GenerateViewModel(DataField.PartnerName, DataField.Quantity);
		}
	}
}
