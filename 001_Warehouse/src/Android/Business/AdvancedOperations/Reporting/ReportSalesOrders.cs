/*
 * Builds the sales-order report shown on Android, following the same pattern as the purchase-order
 * report. The constructor registers the filters and sort order offered by ReportQueryBase.
 * ExecuteReport appends a fixed set of extra filters to the given DataQuery and runs it through
 * DataProviderExtender.ReportSalesOrdersByTotal. The result is wrapped in an
 * AndroidDataQueryResult to build a view model. The name, ReportType and ReportTypeName come from
 * StringTable.GetString2 lookups keyed by fixed numbers.
 */
using System;
using Warehouse.Business;
using Warehouse.Business.Reporting;
using Warehouse.Data;

namespace Android.Business.AdvancedOperations.Reporting
{
    /// <summary>
    /// Sales orders report.
    /// </summary>
    public class ReportSalesOrders : ReportQueryBase
    {
        public ReportSalesOrders()
        {
            // The name is resolved through StringTable.GetString2 and then translated via
            // Translator.GetString before it is assigned.
            Name = Translator.GetString(StringTable.GetString2(-1981898134));
            // These filters use the same two leading true flags throughout. Operation number is a
            // range, date is a date range, and partner, location and user are find filters.
            AppendFilter(new FilterRange(true, true, DataFilterLabel.OperationNumber, DataField.OperationNumber));
            AppendFilter(new FilterDateRange(true, true, DataFilterLabel.OperationDate, DataField.OperationDate));
            AppendFilter(new FilterFind(true, true, DataFilterLabel.PartnerName, DataField.PartnerName));
            AppendFilter(new FilterFind(true, true, DataFilterLabel.LocationName, DataField.LocationName));
            AppendFilter(new FilterFind(true, true, DataFilterLabel.OperationsUserName, DataField.UserName));
            // OperationType.OrderSales selects the operation-type filters for sales orders, where
            // the purchase report passes OrderPurchase.
            AppendOperTypeAddonFilters(OperationType.OrderSales);
            // The sort order offers the same five fields that the filters cover.
            AppendOrder(new Order(DataField.OperationNumber, DataField.OperationDate,
                DataField.PartnerName, DataField.LocationName, DataField.UserName));
        }

        public override String ReportType
        {
            get
            {
                return StringTable.GetString2(-1981898176);
            }
        }

        public override String ReportTypeName
        {
            get
            {
                return StringTable.GetString2(-1981898239);
            }
        }

        public override DataQueryResult ExecuteReport(DataQuery dataQuery)
        {
            // The incoming DataQuery is modified in place. Eleven filters, each with ShowColumns
            // set to false, are appended before the query goes to the provider.
            dataQuery.Filters.Add(new DataFilter(DataField.DelPlanDate1)
                { ShowColumns = false });
            dataQuery.Filters.Add(new DataFilter(DataField.DelPlanDate2)
                { ShowColumns = false });
            dataQuery.Filters.Add(new DataFilter(DataField.Job1Id)
                { ShowColumns = false });
            dataQuery.Filters.Add(new DataFilter(DataField.Job2Id)
                { ShowColumns = false });
            dataQuery.Filters.Add(new DataFilter(DataField.Job3Id)
                { ShowColumns = false });
            dataQuery.Filters.Add(new DataFilter(DataField.Job4Id)
                { ShowColumns = false });
            dataQuery.Filters.Add(new DataFilter(DataField.OperCurrencyCode)
                { ShowColumns = false });
            dataQuery.Filters.Add(new DataFilter(DataField.OperCurrencyName)
                { ShowColumns = false });
            dataQuery.Filters.Add(new DataFilter(DataField.OperCurrencyRate)
                { ShowColumns = false });
            dataQuery.Filters.Add(new DataFilter(DataField.Memo)
                { ShowColumns = false });
            dataQuery.Filters.Add(new DataFilter(DataField.HasAttachments)
                { ShowColumns = false });

            // Runs the sales-orders-by-total provider method on the query with the appended
            // filters.
            var dataQueryResult = Warehouse.AdvancedOperations.Business
                .Configuration.DataProviderExtender.ReportSalesOrdersByTotal(dataQuery);

            // The view model columns are operation number, date, location and partner, then a
            // translated caption (using the same string key as the purchase report), then the
            // sales quantity total field.
            return new Android.Business.Reporting.AndroidDataQueryResult(dataQueryResult)
                .GenerateViewModel(DataField.OperationNumber, 
                    DataField.OperationDate, DataField.LocationName, DataField.PartnerName,
                    Warehouse.Business.Translator.GetString(StringTable.GetString2(-1981898137)), DataField.OrderSalesQuantityInLocationUnitTotal);
        }
    }
}
