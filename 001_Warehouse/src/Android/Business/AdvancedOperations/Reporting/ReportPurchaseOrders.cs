/*
 * Builds the purchase-order report shown on Android. The constructor registers the filters and
 * sort order that ReportQueryBase offers for this report. ExecuteReport takes a DataQuery, appends
 * a fixed set of extra filters, and runs it through
 * DataProviderExtender.ReportPurchaseOrdersByTotal. It then wraps the result in an
 * AndroidDataQueryResult to produce a view model with a chosen set of columns. The name,
 * ReportType and ReportTypeName all come from StringTable.GetString2 lookups keyed by fixed
 * numbers.
 */
using System;
using Warehouse.Business;
using Warehouse.Business.Reporting;
using Warehouse.Data;

namespace Android.Business.AdvancedOperations.Reporting
{
    /// <summary>
    /// Purchase orders report.
    /// </summary>
    public class ReportPurchaseOrders : ReportQueryBase
    {
        public ReportPurchaseOrders()
        {
            // The name is resolved through StringTable.GetString2 first, then passed through
            // Translator.GetString before it is stored.
            Name = Translator.GetString(StringTable.GetString2(-1981898013));
            // Every filter here is built with the same two leading true flags. The operation
            // number gets a range filter, the date a date-range filter, and the partner, location
            // and user text fields get find filters.
            AppendFilter(new FilterRange(true, true, DataFilterLabel.OperationNumber, DataField.OperationNumber));
            AppendFilter(new FilterDateRange(true, true, DataFilterLabel.OperationDate, DataField.OperationDate));
            AppendFilter(new FilterFind(true, true, DataFilterLabel.PartnerName, DataField.PartnerName));
            AppendFilter(new FilterFind(true, true, DataFilterLabel.LocationName, DataField.LocationName));
            AppendFilter(new FilterFind(true, true, DataFilterLabel.OperationsUserName, DataField.UserName));
            // Adds the filters tied to OperationType.OrderPurchase. The sales report passes
            // OperationType.OrderSales at this point and is otherwise built the same way.
            AppendOperTypeAddonFilters(OperationType.OrderPurchase);
            // The sort order uses the same five fields that the filters above cover.
            AppendOrder(new Order(DataField.OperationNumber, DataField.OperationDate, DataField.PartnerName, DataField.LocationName, DataField.UserName));
        }

        public override String ReportType
        {
            get
            {
                return StringTable.GetString2(-1981898042);
            }
        }

        public override String ReportTypeName
        {
            get
            {
                return StringTable.GetString2(-1981898108);
            }
        }

        public override DataQueryResult ExecuteReport(DataQuery dataQuery)
        {
            // The caller's DataQuery is changed in place: eleven filters are appended to its
            // Filters list, each with ShowColumns set to false, before the query reaches the data
            // provider.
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

            // The prepared query, including the appended filters, is handed to the
            // purchase-orders-by-total provider method.
            var dataQueryResult = Warehouse.AdvancedOperations.Business
                .Configuration.DataProviderExtender.ReportPurchaseOrdersByTotal(dataQuery);

            // GenerateViewModel receives the columns in this sequence: operation number, date,
            // location and partner, then a translated caption string, then the purchase quantity
            // total field.
            return new Android.Business.Reporting.AndroidDataQueryResult(dataQueryResult)
                .GenerateViewModel(DataField.OperationNumber, 
                    DataField.OperationDate, DataField.LocationName,
                    DataField.PartnerName, Warehouse.Business.Translator.GetString(StringTable.GetString2(-1981898137)), DataField.OrderPurchaseQuantityInLocationUnitTotal);
        }
    }
}
