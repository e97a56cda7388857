/*
 * Produces the transfers report. Its filters cover operation number, date, source and target
 * location, and user. ExecuteReport adds hidden item, location, partner and user filters and
 * queries transfers with or without purchase prices, depending on the logged-in user. It then
 * looks up column positions and formats each row into display strings.
 */
using System;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Business.Reporting;
using Warehouse.Data;

namespace Android.Business.Reporting
{
	public class ReportQueryTransfers : ReportQueryBase
	{
		public ReportQueryTransfers()
		{
			Name = Translator.GetString(StringTable.GetString2(-1981891434));

			AppendFilter(new FilterRange(true, true, DataFilterLabel.OperationNumber, DataField.OperationNumber));
			AppendFilter(new FilterDateRange(true, true, DataFilterLabel.OperationDate, DataField.OperationDate));
			AppendFilter(new FilterFind(true, true, DataFilterLabel.SourceLocationName, DataField.SourceLocation));
			AppendFilter(new FilterFind(true, true, DataFilterLabel.TargetLocationName, DataField.TargetLocation));
			AppendFilter(new FilterFind(true, false, DataFilterLabel.OperationsUserName, DataField.OperationsUserName));
			AppendOrder(new Order(DataField.OperationDate, DataField.ItemName, DataField.ItemCode));
		}

		public override DataQueryResult ExecuteReport(DataQuery dataQuery)
		{
			dataQuery.Filters.Add(new DataFilter(DataField.ItemCode) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.Barcode1) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.Barcode2) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.Barcode3) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.ItemGroup1) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.ItemGroup2) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.ItemGroup3) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.ItemType) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.LocationType) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.PartnerType) { ShowColumns = false });
			dataQuery.Filters.Add(new DataFilter(DataField.OperationsUser) { ShowColumns = false });
			// Purchase prices are requested only when the logged-in user may see them. The same
			// flag later decides which total column is read.
			var dataAccessReport = BusinessDomain.DataAccessProvider.ReportTransfers(dataQuery, !BusinessDomain.LoggedInUser.HideItemsPurchasePrice);

			// Column positions are resolved once, by field, and captured by the row lambda below.
			// They depend on which columns the provider returned.
			var indexIndent = dataAccessReport.Columns.IndexOf(c => c.Field == DataField.OperationNumber);
			var indexDate = dataAccessReport.Columns.IndexOf(c => c.Field == DataField.OperationDate);
			var indexSource = dataAccessReport.Columns.IndexOf(c => c.Field == DataField.SourceLocation);
			var indexTarget = dataAccessReport.Columns.IndexOf(c => c.Field == DataField.TargetLocation);
			var indexName = dataAccessReport.Columns.IndexOf(c => c.Field == DataField.ItemName);
			var indexSalePrice = dataAccessReport.Columns.IndexOf(c => c.Field == DataField.ItemSale1Price);
			// If purchase prices are hidden, the second amount comes from ItemSale1Total instead
			// of OperationTotal. It is formatted as a sale price in both cases.
			var indexCost = BusinessDomain.LoggedInUser.HideItemsPurchasePrice ? dataAccessReport.Columns.IndexOf(c => c.Field == DataField.ItemSale1Total) : dataAccessReport.Columns.IndexOf(c => c.Field == DataField.OperationTotal);
			// Each row becomes six strings: the formatted operation number, the formatted date,
			// the source, the target, the item name, and one string that joins the sale price and
			// the cost through a format string. Export lists seven column indexes instead, which
			// keeps the two amounts separate.
			var viewModel =
				new AndroidDataQueryResult(dataAccessReport)
				{
					CellViewModel = r => new[] { Operation.GetFormattedOperationNumber(r[indexIndent]), BusinessDomain.GetFormattedDate(r[indexDate]), r[indexSource].ToString(), r[indexTarget].ToString(), r[indexName].ToString(), string.Format(StringTable.GetString2(-1981891450), Currency.ToString(Convert.ToDouble(r[indexSalePrice]), PriceType.Sale), Currency.ToString(Convert.ToDouble(r[indexCost]), PriceType.Sale)) },
					ExportColumnIndexes = new[] { indexIndent, indexDate, indexSource, indexTarget, indexName, indexSalePrice, indexCost },
				};

			return viewModel;
		}
	}
}
