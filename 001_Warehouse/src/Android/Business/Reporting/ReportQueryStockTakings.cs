/*
 * Builds the stock-taking report. The constructor sets up number, date, location and user filters,
 * plus the add-on filters for the stock-taking operation type. ExecuteReport adds hidden item and
 * location filters, runs the totals query at the price chosen in the app configuration, and
 * projects number, date, location and one amount column.
 */
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Reporting;
using Warehouse.Data;

namespace Android.Business.Reporting
{
	public class ReportQueryStockTakings : ReportQueryBase
	{
		public ReportQueryStockTakings()
		{
			Name = Translator.GetString(StringTable.GetString2(-1981891424));

			AppendFilter(new FilterRange(true, true, DataFilterLabel.OperationNumber, DataField.OperationNumber));
			AppendFilter(new FilterDateRange(true, true, DataFilterLabel.OperationDate, DataField.OperationDate));
			AppendFilter(new FilterFind(true, true, DataFilterLabel.LocationName, DataField.LocationName));
			AppendFilter(new FilterFind(true, true, DataFilterLabel.OperationsUserName, DataField.OperationsUserName));
			// Appends the add-on filters for OperationType.StockTaking after the fixed filters.
			AppendOperTypeAddonFilters(OperationType.StockTaking);
			AppendOrder(new Order(DataField.OperationNumber, DataField.OperationDate, DataField.ItemName, DataField.ItemCode));
		}

		public override DataQueryResult ExecuteReport(DataQuery dataQuery)
		{
			dataQuery.Filters.Add(new DataFilter(DataField.ItemCode) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.ItemName) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.Barcode1) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.Barcode2) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.Barcode3) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.ItemGroup1) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.ItemGroup2) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.ItemGroup3) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.ItemType) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.LocationType) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.OperationsUser) { ShowColumns = false });
			// This is true only when the configured stock-taking price is Purchase. The same flag
			// sets the provider's price and picks the amount column below, so the two stay in
			// step.
			var priceType = BusinessDomain.AppConfiguration.StockTakingPrice == PriceType.Purchase;
			var dataAccessReport = BusinessDomain.DataAccessProvider.ReportStockTakingsByTotal(dataQuery, priceType);

			// With Purchase the last column is LocationInStockAmount1; with any other price type,
			// for example Sale, it is LocationInStockAmount2.
			return new AndroidDataQueryResult(dataAccessReport).GenerateViewModel(DataField.OperationNumber, DataField.OperationDate, DataField.LocationName, priceType ? DataField.LocationInStockAmount1 : DataField.LocationInStockAmount2);
		}
	}
}
