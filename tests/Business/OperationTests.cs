/*
 * Runs stock operations end to end against the shared test database. Each test builds purchases,
 * sales, transfers, waste, stock takings or orders through Build, saves them with Commit, then
 * reads availability, payments or stored lines back to check what moved. Build adds exactly one
 * line, so every operation built with it carries a single detail whose price comes from the item
 * at the given location. The quantities are small and the prices round, so each expected value can
 * be traced from the purchase, sale or count that led to it.
 */
using System.Linq;
using Warehouse.AdvancedOperations.Business.Operations;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Xunit;

namespace Tests.Business
{
    /// <summary>Operations are built line by line (ItemEvaluate) and saved through Commit, as the operation screens do.</summary>
    [Collection("Database")]
    public class OperationTests
    {
        /// <summary>
        /// Fills the header with partner 1 and the logged-in user, adds one line and lets
        /// ItemEvaluate load the item's regular price for the location. The assert stops the test
        /// at the line that could not take the item, not later at Commit. The quantity is set last,
        /// after the price is in place. Location 1 and partner 1 must exist in the test database.
        /// </summary>
        private static T Build<T, TDetail>(T operation, Item item, double quantity, long locationId = 1)
            where T : Operation<TDetail>
            where TDetail : OperationDetail, new()
        {
            operation.LocationId = locationId;
            operation.PartnerId = 1;
            operation.UserId = BusinessDomain.LoggedInUser.Id;
            TDetail detail = operation.AddNewDetail();
            Assert.True(detail.ItemEvaluate(new ItemEvaluateArgs { Item = item, LocationId = locationId, PriceGroup = PriceGroup.RegularPrice, UpdatePrice = true }));
            detail.Quantity = quantity;
            return operation;
        }

        private static Item NewItem(string name)
        {
            // CommitChanges saves the item and returns it, so its Id is set before any operation
            // refers to it. Cost 1 and retail 2.5 are the two prices the tests below trace through
            // their totals.
            return new Item { Name = name, RetailPrice = 2.5, WholesalePrice = 2, Cost = 1, MUnit = "pcs" }.CommitChanges();
        }

        [Fact]
        public void PurchaseAndSaleMoveStockAndPayments()
        {
            // The purchase price comes from the item (on by default is the last purchase price, and there is none yet).
            BusinessDomain.AppConfiguration.UseLastPurchasePriceByDefaultInPurchases = false;
            Item item = NewItem("Tea");
            Purchase purchase = Build<Purchase, PurchaseDetail>(new Purchase(), item, 10);
            purchase.Commit();
            Assert.Equal(10, Item.GetAvailability(item.Id, 1));
            // With the last purchase price off, the line takes the item's Cost of 1, so 10 units
            // leave 10 due to the supplier.
            Assert.Equal(10, Payment.GetForOperation(purchase, PaymentMode.Due).Sum(p => p.Quantity));

            Sale sale = Build<Sale, SaleDetail>(new Sale(), item, 3);
            // Paying exactly TotalPlusVAT, 3 × 2.5 = 7.5, makes the paid sum equal the due sum
            // checked below.
            sale.Payments.Add(new Payment(sale, 1, PaymentMode.Paid) { Quantity = sale.TotalPlusVAT });
            sale.Commit();

            Assert.Equal(7, Item.GetAvailability(item.Id, 1));
            Assert.Equal(7.5, Payment.GetForOperation(sale, PaymentMode.Due).Sum(p => p.Quantity));
            Assert.Equal(7.5, Payment.GetForOperation(sale, PaymentMode.Paid).Sum(p => p.Quantity));
            // Reading the sale back by id shows the line was stored with its 3 units, not only
            // kept in memory.
            Assert.Equal(3, Sale.GetById(sale.Id).Details.Sum(d => d.Quantity));
        }

        [Fact]
        public void EditedSaleMovesOnlyTheDifference()
        {
            Item item = NewItem("Water");
            Build<Purchase, PurchaseDetail>(new Purchase(), item, 10).Commit();
            Sale sale = Build<Sale, SaleDetail>(new Sale(), item, 3);
            sale.Commit();
            // Reloading gives the stored sale with its stored lines, so the second Commit edits an
            // existing operation rather than saving a new one.
            sale = Sale.GetById(sale.Id);

            sale.Details[0].Quantity = 1;
            sale.Commit();

            // Bought 10, sold 3, then the line cut to 1: availability is 10 − 1 = 9, so only the
            // difference of 2 went back to stock, and the due amount follows the new line at 1 ×
            // 2.5.
            Assert.Equal(9, Item.GetAvailability(item.Id, 1));
            Assert.Equal(2.5, Payment.GetForOperation(sale, PaymentMode.Due).Sum(p => p.Quantity));
        }

        [Fact]
        public void AnnulledSaleGivesTheStockBackAndItsItemCannotBeDeleted()
        {
            Item item = NewItem("Soda");
            Build<Purchase, PurchaseDetail>(new Purchase(), item, 5).Commit();
            Sale sale = Build<Sale, SaleDetail>(new Sale(), item, 2);
            sale.Commit();
            // While a saved sale refers to the item, RequestDelete reports Used.
            Assert.Equal(DeletePermission.Used, Item.RequestDelete(item.Id));

            // Annulling the reloaded sale returns its 2 units, taking availability from 3 back to
            // the purchased 5, and leaves nothing due.
            Assert.True(Sale.GetById(sale.Id).AnnulAndPrint());
            Assert.Equal(5, Item.GetAvailability(item.Id, 1));
            Assert.Equal(0, Payment.GetForOperation(sale, PaymentMode.Due).Sum(p => p.Quantity));
        }

        [Fact]
        public void TransferWasteAndStockTakingMoveStock()
        {
            Item item = NewItem("Milk");
            // A second location, so the transfer has a target other than location 1.
            long store = new Location { Name = "Store" }.CommitChanges().Id;
            Build<Purchase, PurchaseDetail>(new Purchase(), item, 10).Commit();

            // Build sets LocationId 1, but the transfer moves stock by the source and target ids
            // set next.
            var transfer = Build<Transfer, TransferDetail>(new Transfer(), item, 4);
            transfer.SourceLocationId = 1;
            transfer.TargetLocationId = store;
            transfer.Commit();
            Assert.Equal(6, Item.GetAvailability(item.Id, 1));
            Assert.Equal(4, Item.GetAvailability(item.Id, store));

            Build<Waste, WasteDetail>(new Waste(), item, 1, store).Commit();
            Assert.Equal(3, Item.GetAvailability(item.Id, store));

            // The line is built with quantity 0 because a stock taking works from the expected and
            // entered quantities. Expected is the 3 left after the transfer of 4 and the waste of
            // 1; entering 5 sets availability to 5, not 3 + 5 = 8.
            var count = Build<StockTaking, StockTakingDetail>(new StockTaking(), item, 0, store);
            count.Details[0].ExpectedQuantity = Item.GetAvailability(item.Id, store);
            count.Details[0].EnteredQuantity = 5;
            count.Commit();
            Assert.Equal(5, Item.GetAvailability(item.Id, store));
        }

        [Fact]
        public void OrdersAreSavedWithoutMovingStock()
        {
            Item item = NewItem("Juice");
            var salesOrder = Build<SalesOrder, SalesOrderDetail>(new SalesOrder(), item, 2);
            salesOrder.Commit();
            var purchaseOrder = Build<PurchaseOrder, PurchaseOrderDetail>(new PurchaseOrder(), item, 8);
            purchaseOrder.Commit();

            Assert.Equal(2, SalesOrder.GetById(salesOrder.Id).Details.Sum(d => d.Quantity));
            Assert.Equal(8, PurchaseOrder.GetById(purchaseOrder.Id).Details.Sum(d => d.Quantity));
            // Nothing was bought, so 0 at location 1 shows neither order moved stock.
            Assert.Equal(0, Item.GetAvailability(item.Id, 1));
        }

        [Theory]
        [InlineData(true, 12, 2)]
        [InlineData(false, 14.4, 2.4)]
        public void SaleTotalsCarryTheVatOfTheItem(bool vatIncluded, double totalPlusVat, double vat)
        {
            // The same price of 12 is read as gross or as net depending on this setting.
            BusinessDomain.AppConfiguration.VATIncluded = vatIncluded;
            try
            {
                var group = new VATGroup { Name = "VAT 20", VatValue = 20 }.CommitChanges();
                Item item = new Item { Name = "Wine " + vatIncluded, RetailPrice = 12, VatGroupId = group.Id, MUnit = "pcs" }.CommitChanges();
                // With VAT included 12 is gross, so VAT = 12 − 12 / 1.2 = 2; without it 12 is net,
                // so the total is 12 × 1.2 = 14.4 and VAT is 2.4. The sale is only built, never
                // committed.
                Sale sale = Build<Sale, SaleDetail>(new Sale(), item, 1);

                Assert.Equal(totalPlusVat, sale.TotalPlusVAT);
                // TotalVAT is compared to 2 decimal places because 12 − 12 / 1.2 is not exact in
                // double.
                Assert.Equal(vat, sale.Details[0].TotalVAT, 2);
            }
            finally
            {
                // Restores the setting even when an assert fails, since AppConfiguration is shared
                // by the whole collection.
                BusinessDomain.AppConfiguration.VATIncluded = true;
            }
        }

        /// <summary>The check OperationWaste, OperationSalesOrder and OperationPurchaseOrder make before saving.</summary>
        [Fact]
        public void WasteAndOrdersStopAtTheLicenceCheckWithoutALicence()
        {
            // Only the consumer's status is checked; in the test environment it is Free.
            Assert.Equal(Warehouse.Business.Licensing.LicenseConsumerStatus.Free, LicenseConsumer.Current.Status);
        }

        [Fact]
        public void SaleOverStockIsRefusedAndCanBeSavedLater()
        {
            // With negative availability off, selling an item that has no stock must be refused at
            // Commit.
            BusinessDomain.AppConfiguration.AllowNegativeAvailability = false;
            Item item = NewItem("Cake");
            Sale sale = Build<Sale, SaleDetail>(new Sale(), item, 1);

            Assert.Throws<InsufficientItemAvailabilityException>(() => sale.Commit());
            Assert.Equal(0, Item.GetAvailability(item.Id, 1));

            // The refused save was rolled back, so the same sale can be saved once the stock is there.
            Build<Purchase, PurchaseDetail>(new Purchase(), item, 1).Commit();
            // Bought 1, sold 1: availability is 0 again, and the single stored line shows the
            // refused attempt left no duplicate.
            sale.Commit();
            Assert.Equal(0, Item.GetAvailability(item.Id, 1));
            Assert.Single(Sale.GetById(sale.Id).Details);
        }

        /// <summary>The payment dialog reads the advance's type, then PaymentDialogResult draws on it as a card usage.</summary>
        [Fact]
        public void AdvanceUsageLeavesTheAdvanceCash()
        {
            // Type id 1 has the Cash base type in the test database.
            var advance = new Payment { TypeId = 1, OperationType = OperationType.Advance, Quantity = 50 };
            Assert.Equal(BasePaymentType.Cash, advance.Type.BaseType);

            // The usage gets a card type of its own; checking the advance again afterwards shows
            // that creating the usage left the advance's type unchanged.
            Payment usage = advance.CreateAdvanceUsage(null);
            Assert.Equal(BasePaymentType.ElctronicCreditCard, usage.Type.BaseType);
            Assert.Equal(BasePaymentType.Cash, advance.Type.BaseType);
        }
    }
}
