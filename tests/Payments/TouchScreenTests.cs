/*
 * Tests that a touch-screen report button survives a save and read-back, and prints the day's
 * sales to a printer the device-server fixture listens for. They also test that an operator's
 * kitchen display settings right stays granted after a kiosk adjustment of the restriction tree.
 * Both tests swap the global BusinessDomain.LoggedInUser, and the second also swaps
 * RestrictionTree; each restores them in a finally block. The "Database" collection keeps these
 * tests from running in parallel with the other tests in that collection.
 */
using System.Linq;
using Tests.Devices;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.DataBinding;
using Warehouse.TouchScreen;
using Xunit;

namespace Tests.Payments
{
    /// <summary>The touch-screen layout and its end-of-day report button.</summary>
    [Collection("Database")]
    public class TouchScreenTests : IClassFixture<DeviceServerFixture>
    {
        /// <summary>
        /// Shared by every test in the class; supplies Save, Ports and Received for the fake
        /// printer.
        /// </summary>
        private readonly DeviceServerFixture devices;

        public TouchScreenTests(DeviceServerFixture devices)
        {
            this.devices = devices;
        }

        [Fact]
        public void EndOfDayReportButtonIsSavedReadBackAndPrintsTheDaysSales()
        {
            var button = new Entity
            {
                Type = "ItemOperatorReport",
                Name = "Day end",
                X = 2,
                Y = 3,
                ReportIds = new[] { (int)EndOfDayReportBase.Actions.PrintAllSales, (int)EndOfDayReportBase.Actions.PrintSalesByItem }
            };
            button.CommitChanges();
            // The button is read back through Entity.Get, so the assertion checks stored values;
            // Single throws unless exactly one entity has that id.
            Entity saved = Entity.Get().Single(e => e.Id == button.Id);
            // ReportIds are joined with commas, so both their values and their stored order are
            // checked.
            Assert.Equal(new[] { "ItemOperatorReport", "Day end", "2", "3", "1,12" },
                new[] { saved.Type, saved.Name, saved.X.ToString(), saved.Y.ToString(), string.Join(",", saved.ReportIds) });

            // An operator report covers the logged-in cashier's sales: a cashier of this test alone.
            User owner = BusinessDomain.LoggedInUser;
            BusinessDomain.LoggedInUser = new User { Name = "Evening cashier", UserLevel = UserAccessLevel.Operator }.CommitChanges();
            // The purchase of 3 puts stock in place before the sale of the same 3.
            Item item = new Item { Name = "Tea", RetailPrice = 2.5, WholesalePrice = 2.5, MUnit = "pcs" }.CommitChanges();
            var purchase = new Purchase { LocationId = 1, PartnerId = 1, UserId = BusinessDomain.LoggedInUser.Id };
            purchase.AddNewDetail().ItemEvaluate(new ItemEvaluateArgs { Item = item, LocationId = 1, PriceGroup = PriceGroup.RegularPrice, UpdatePrice = true });
            purchase.Details[0].Quantity = 3;
            purchase.Commit();
            var sale = new Sale { LocationId = 1, PartnerId = 1, UserId = BusinessDomain.LoggedInUser.Id };
            SaleDetail detail = sale.AddNewDetail();
            detail.ItemEvaluate(new ItemEvaluateArgs { Item = item, LocationId = 1, PriceGroup = PriceGroup.RegularPrice, UpdatePrice = true });
            detail.Quantity = 3;
            // The payment is set to the sale's full total with VAT: 3 x 2.50 = 7.50, the figure
            // the report must show.
            var payment = new Payment(sale, PaymentType.CashId, PaymentMode.Paid) { Quantity = sale.TotalPlusVAT };
            BusinessDomain.DeviceManager.FinalizeOperation(new FinalizeOperationOptions
            { Action = FinalizeAction.SaveToSales, Sale = sale, FinalPayments = new BindList<Payment> { payment }, PrimaryPaymentTypeId = PaymentType.CashId });

            // The printer entity points at the fixture's local "icl" port, so printed bytes reach
            // the fixture.
            var printer = devices.Save("EthernetIclPrinter", d => { d.NetworkAddress = "127.0.0.1"; d.NetworkPort = devices.Ports["icl"]; d.PrintCustomerOrders = true; });
            var titles = new System.Collections.Generic.List<string>();
            // Received runs the action and returns what the fixture captured, as space-separated
            // hex bytes.
            string received = devices.Received(() =>
            {
                try
                {
                    // The printer must be initialised before any report can print.
                    Assert.True(BusinessDomain.DeviceManager.InitCustomerOrderPrinter());
                    var report = new Report(saved);
                    // Each stored action is printed in order, and titles.Add collects each
                    // progress message.
                    foreach (int id in saved.ReportIds)
                        Assert.True(report.Print((EndOfDayReportBase.Actions)id, titles.Add));
                }
                finally
                {
                    // The printer is deinitialised before its entity is deleted, and the original
                    // user is restored even if an assertion fails.
                    BusinessDomain.DeviceManager.DeinitCustomerOrderPrinter();
                    printer.Delete();
                    BusinessDomain.LoggedInUser = owner;
                }
            });

            // The titles follow the order of ReportIds.
            Assert.Equal(new[] { "Printing sales report...", "Printing sales by item report..." }, titles);
            // Each hex byte becomes a character, and control bytes become '|'. For example, "20 41
            // 0A" gives " A|", so the text can be matched with one regular expression.
            string printed = new string(received.Split(' ').Select(h => (char)System.Convert.ToByte(h, 16)).Select(c => c < ' ' ? '|' : c).ToArray());
            // The fiscal printer's non-fiscal text: the cashier's sales report with the day's 3 x 2.50, then the report by items.
            Assert.Matches("  Sales  .*Default.*TotalWithVat +7.50.*Sales by items", printed);
        }

        /// <summary>With the kiosk on, an operator's kitchen display settings right, granted and saved as EditNewUser does,
        /// stays granted: the kiosk's settings are a right of their own.</summary>
        [Fact]
        public void KitchenDisplaySettingsGrantedWithTheKioskOnStaysGranted()
        {
            RestrictionNode tree = BusinessDomain.RestrictionTree;
            User owner = BusinessDomain.LoggedInUser;
            try
            {
                // A tree with only the transfer node, so the adjustment acts on a known tree.
                BusinessDomain.RestrictionTree = new RestrictionNode("root", null, new RestrictionNode("mnuOperTransfer", null));
                LayoutConfigurationBase.AdjustRestrictionTree("mnuOperTransfer", true);
                User cook = new User { Name = "Cook", UserLevel = UserAccessLevel.Operator }.CommitChanges();
                // First the level defaults are set, then the grant is applied over them and saved.
                // The reload makes HasAccess read the stored state rather than the in-memory edit.
                BusinessDomain.RestrictionTree.ResetLevelRestrictions(cook.Id, cook.UserLevel);
                BusinessDomain.RestrictionTree.SetRestriction(cook.Id, "mnuOperKitchenDisplaySettings", UserRestrictionState.Allowed);
                BusinessDomain.RestrictionTree.SaveRestrictions();
                BusinessDomain.RestrictionTree.ReloadRestrictions();

                // HasAccess checks the logged-in user, so the cook must be logged in first.
                BusinessDomain.LoggedInUser = cook;
                Assert.True(BusinessDomain.RestrictionTree.HasAccess("mnuOperKitchenDisplaySettings"));
            }
            finally
            {
                // The global tree and user are restored for the other tests.
                BusinessDomain.RestrictionTree = tree;
                BusinessDomain.LoggedInUser = owner;
            }
        }

        /// <summary>The report of a touch-screen button, as the app's EndOfDayReport runs it once the cashier is confirmed.</summary>
        private class Report : EndOfDayReportBase
        {
            public Report(Entity entity) : base(entity)
            {
            }

            public bool Print(Actions action, System.Action<string> onMessage)
            {
                // Exposes the protected TryPrintReport, passing 1 and a callback that does
                // nothing.
                return TryPrintReport(action, onMessage, 1, p => { });
            }
        }
    }
}
