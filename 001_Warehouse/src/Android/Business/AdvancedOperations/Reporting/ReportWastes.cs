/*
 * Builds the wastes report shown on Android. It registers fewer filters than the order reports: it
 * has no partner filter and no operation-type filters, and it sorts by date, location and user.
 * ExecuteReport appends the same fixed set of extra filters to the DataQuery and reads the
 * logged-in user's HideItemsPurchasePrice setting. That single flag is passed to
 * DataProviderExtender.ReportWastes and also decides the last view-model column, so the query and
 * the displayed columns stay in step.
 */
using System;
using Warehouse.Business;
using Warehouse.Business.Reporting;
using Warehouse.Data;

namespace Android.Business.AdvancedOperations.Reporting
{
    /// <summary>
    ///  Wastes report.
    /// </summary>
    public class ReportWastes : ReportQueryBase
    {
        public ReportWastes()
        {
            // The name is resolved through StringTable.GetString2 and translated via
            // Translator.GetString.
            Name = Translator.GetString(StringTable.GetString2(-1981897753));
            // Only four filters are registered here: operation number range, date range, location
            // find and user find.
            AppendFilter(new FilterRange(true, true, DataFilterLabel.OperationNumber, DataField.OperationNumber));
            AppendFilter(new FilterDateRange(true, true, DataFilterLabel.OperationDate, DataField.OperationDate));
            AppendFilter(new FilterFind(true, true, DataFilterLabel.LocationName, DataField.LocationName));
            AppendFilter(new FilterFind(true, true, DataFilterLabel.OperationsUserName, DataField.UserName));
            // Unlike the order reports, the operation number is absent from the sort order.
            AppendOrder(new Order(DataField.OperationDate, DataField.LocationName, DataField.UserName));
        }

        public override String ReportType
        {
            get
            {
                return StringTable.GetString2(-1981897740);
            }
        }

        public override String ReportTypeName
        {
            get
            {
                return StringTable.GetString2(-1981897814);
            }
        }

        public override DataQueryResult ExecuteReport(DataQuery dataQuery)
        {
            // Eleven filters with ShowColumns set to false are appended to the caller's DataQuery,
            // changing it in place.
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

            // The flag is the inverse of the user's HideItemsPurchasePrice setting. For example, a
            // user with HideItemsPurchasePrice true gives false here.
            var showItemPurchasePriceColumn = !BusinessDomain.LoggedInUser.HideItemsPurchasePrice;

            // The same flag tells the provider whether to include the item purchase price column.
            var dataQueryResult = Warehouse.AdvancedOperations.Business
                .Configuration.DataProviderExtender.ReportWastes(dataQuery,
                    showItemPurchasePriceColumn);

            // The last column follows the flag. When it is true, ItemPurchasePrice is shown. When
            // it is false, as for the example user, HardInputNumber1 is used instead, so the view
            // model never asks for a column the provider was told to leave out.
            return new Android.Business.Reporting.AndroidDataQueryResult(dataQueryResult)
                .GenerateViewModel(DataField.OperationNumber, 
                    DataField.OperationDate, DataField.LocationName, 
                    showItemPurchasePriceColumn ? 
                        DataField.ItemPurchasePrice : DataField.HardInputNumber1);
        }
    }
}
