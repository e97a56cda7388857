using System;
using System.Linq;
using Android.Business.Reporting;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Business.Reporting;
using Warehouse.Data;
using Xunit;

namespace Tests.Reports
{
    /// <summary>
    /// The reports run as the report screen runs them (filters set, GetDataQuery, ExecuteReport, the view model)
    /// on operations committed through Purchase, Transfer, Sale and StockTaking.
    /// </summary>
    [Collection("Database")]
    public class ReportTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so the data lives in static fields and the
        /// constructor commits it only on the first run.
        /// </summary>
        private static Item coffee;
        private static Location store, bar;

        public ReportTests()
        {
            if (coffee != null)
                return;

            var vat = new VATGroup { Name = "R20", VatValue = 20 }.CommitChanges();
            coffee = new Item { Name = "RptCoffee", Code = "RPT1", RetailPrice = 3, Cost = 1.5, VatGroupId = vat.Id, MUnit = "pcs" }.CommitChanges();
            store = new Location { Name = "RptStore" }.CommitChanges();
            bar = new Location { Name = "RptBar" }.CommitChanges();
            var vendor = new Partner { Name = "RptVendor Ltd" }.CommitChanges();
            var clientA = new Partner { Name = "RptClient A" }.CommitChanges();
            var clientB = new Partner { Name = "RptClient B" }.CommitChanges();

            // Worked numbers: 10 bought at 1.5 in the store gives 15 total in. 4 moved to the bar
            // are worth 4 x 1.5 = 6. In the bar client A buys 2 + 1 = 3 and client B buys 1, and
            // the count finds 1 worth 1.5.
            Commit(new Purchase(), store, vendor, 10, d => d.PriceIn = 1.5);
            var transfer = new Transfer { TargetLocationId = bar.Id };
            Commit(transfer, store, null, 4, null);
            Commit(new Sale(), bar, clientA, 2, d => d.PriceOut = 3);
            Commit(new Sale(), bar, clientB, 1, d => d.PriceOut = 3);
            Commit(new Sale(), bar, clientA, 1, d => d.PriceOut = 3);
            Commit(new StockTaking(), bar, null, 1, d => d.PriceIn = 1.5);
        }

        private static void Commit<T>(Operation<T> operation, Location location, Partner partner, double quantity, Action<T> setPrice)
            where T : OperationDetail, new()
        {
            operation.LocationId = location.Id;
            // Operations without a partner, the transfer and the count, are booked on partner 1.
            operation.PartnerId = partner?.Id ?? 1;
            operation.UserId = BusinessDomain.LoggedInUser.Id;
            operation.LoggedInUserId = BusinessDomain.LoggedInUser.Id;
            operation.Date = DateTime.Today;
            var detail = operation.AddNewDetail();
            // The item is read again for each detail rather than taken from the committed
            // instance.
            detail.ItemEvaluate(new ItemEvaluateArgs { Item = Item.GetById(coffee.Id), LocationId = location.Id, UpdatePrice = true });
            detail.Quantity = quantity;
            // The price is set after ItemEvaluate and the quantity, so the given price is the one
            // committed.
            setPrice?.Invoke(detail);
            operation.Commit();
        }

        /// <summary>Sets the text of the report's find filter on the field, builds the query and runs the report.</summary>
        private static AndroidDataQueryResult Run(ReportQueryBase report, DataField field, string text)
        {
            // Single throws unless exactly one find filter of the report covers the field.
            report.Filters.OfType<FilterFind>().Single(f => f.FilteredFields.Contains(field)).Text = text;
            return (AndroidDataQueryResult)report.ExecuteReport(report.GetDataQuery());
        }

        private static string[][] Cells(AndroidDataQueryResult result)
        {
            return result.Result.Select(r => result.CellViewModel(r)).ToArray();
        }

        [Fact]
        public void SalesByPartnersSumsTheFilteredPartnersSales()
        {
            var result = Run(new ReportQuerySalesByPartners(), DataField.PartnerName, "RptClient A");

            var row = Assert.Single(Cells(result));
            Assert.Equal("RptClient A", row[0]);
            Assert.Equal(3.0, Convert.ToDouble(result.GetExportValues(result.Result.Single())[1]));
        }

        [Fact]
        public void StockTakingsShowTheCountAtTheLocationWithItsValue()
        {
            var result = Run(new ReportQueryStockTakings(), DataField.LocationName, "RptBar");

            var values = result.GetExportValues(Assert.Single(result.Result));
            Assert.Equal("RptBar", values[2]);
            Assert.Equal(1.5, Convert.ToDouble(values[3]));
        }

        [Fact]
        public void TransfersShowSourceTargetAndItem()
        {
            var result = Run(new ReportQueryTransfers(), DataField.TargetLocation, "RptBar");

            var row = Assert.Single(Cells(result));
            Assert.Equal(new[] { "RptStore", "RptBar", "RptCoffee" }, row.Skip(2).Take(3).ToArray());
            Assert.Equal(6.0, Convert.ToDouble(result.GetExportValues(result.Result.Single())[6]));
        }

        [Fact]
        public void PurchasesDetailListsTheLinesAtTheLocation()
        {
            var result = Run(new ReportQueryBGNRAPurchasesDetail(), DataField.LocationName, "RptStore");

            var row = result.Result.Single();
            var names = result.Columns.Select(c => c.Field.Field).ToList();
            Assert.Equal("RptVendor Ltd", row[names.IndexOf("PartnerName")]);
            Assert.Equal(10.0, Convert.ToDouble(row[names.IndexOf("OperationDetailQuantity")]));
            Assert.Equal(15.0, Convert.ToDouble(row[names.IndexOf("OperationDetailTotalIn")]));
        }

        [Fact]
        public void VendorListHoldsPartnersWithPurchasesOnly()
        {
            Assert.Single(Run(new ReportQueryBGNRAListVendors(), DataField.PartnerName, "RptVendor").Result);
            // "RptClient" matches both clients, and neither has a purchase.
            Assert.Empty(Run(new ReportQueryBGNRAListVendors(), DataField.PartnerName, "RptClient").Result);
        }
    }
}
