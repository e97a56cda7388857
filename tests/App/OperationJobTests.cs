using System;
using System.IO;
using Mono.Data.Sqlite;
using Warehouse.Data;
using Xunit;

namespace Tests.App
{
    /// <summary>The operations other than sale, opened from the drawer after login, with items put on the grid.</summary>
    public class OperationJobTests
    {
        /// <summary>Two items made on the item screen: Apple (barcode 1001) and Banana (1002).</summary>
        const string Items = "item left_drawer 9\nwait 2000\n" +
            "click btnFab\nwait 1500\ntype txtName Apple\ntype txtBarCode1 1001\ntype txtMesUnit pcs\ntype txtRegularPrice 2.50\nmenu Save\nwait 2000\n" +
            "click btnFab\nwait 1500\ntype txtName Banana\ntype txtBarCode1 1002\ntype txtMesUnit pcs\ntype txtRegularPrice 3\nmenu Save\nwait 2000\n";

        /// <summary>On the operation screen: both items put on the first empty grid buttons ("Add item"; the item list is
        /// sorted by name, Apple and Banana first).</summary>
        const string Grid = "wait 2500\n" +
            "longclick \"\"\ndialog 0\nwait 2000\nitem livBaseList 0\nwait 1500\n" +
            "longclick \"\"\ndialog 0\nwait 2000\nitem livBaseList 1\nwait 1500\n";

        /// <summary>The drawer row of the operation, then the location "Default" and the partner "Default" where the
        /// choosers show (the only ones are chosen by themselves once the layout settings are read; a tap on a
        /// list the screen lacks is only noted by the host).</summary>
        static string Open(int drawerRow)
        {
            return "item left_drawer " + drawerRow + "\nwait 2500\nitem android:list 0\nwait 2500\nitem android:list 0\nwait 2500\n";
        }

        static double Stock(string data, string item)
        {
            return Convert.ToDouble(AppHost.Scalar(data, "SELECT IFNULL(SUM(s.Qtty), 0) FROM Store s JOIN goods i ON i.ItemId = s.ItemId WHERE i.ItemName = '" + item + "'"));
        }

        /// <summary>A saved operation makes way for a new one: the location chooser, or (the only location chosen by
        /// itself) an empty operation screen.</summary>
        static bool NextOperation(string screen)
        {
            return screen.Contains("== LanviTia.Activities.ChooseEditLocations") || screen.Contains("listViewOrder ListView (0 rows)");
        }

        [Fact]
        public void PurchaseOfTwoItemsRefusesANegativeQuantityThenSavesAndAddsTheStock()
        {
            string data = AppHost.Shop();
            string output = AppHost.LoggedIn(data, Items + Open(1) + Grid +
                "click \"Apple\\n0.00\"\nwait 800\nclick \"Banana\\n0.00\"\nwait 800\nclick \"Apple\\n0.00\"\nwait 800\n" +
                "item listViewOrder 1\nwait 500\nclick btnQuantity\nclick btnNumpadMinus\nclick btnNumpad3\ndialog positive\nwait 500\nmenu btnFinish\nwait 1000\n" +
                "click btnQuantity\nclick btnNumpadClear\nclick btnNumpad4\ndialog positive\nwait 500\n" +
                "click btnPriceIn\nclick btnNumpad2\nclick btnNumpadDot\nclick btnNumpad1\ndialog positive\nwait 500\nmenu btnFinish\nwait 3000");

            Assert.Contains("== LanviTia.Activities.OperationPurchase \"Purchase\" / \"Default\"", output);
            Assert.Contains("toast: \"The quantity of item \\\"Banana\\\" is not valid!\"", output);
            Assert.True(NextOperation(AppHost.After(output, "wait 3000")), output);
            Assert.Equal(1L, AppHost.Scalar(data, "SELECT COUNT(DISTINCT OperationNumber) FROM Operations WHERE OperationType = " + (int)OperationType.Purchase));
            Assert.Equal(2.0, Stock(data, "Apple"));
            Assert.Equal(4.0, Stock(data, "Banana"));
            Assert.Equal(2.1, Convert.ToDouble(AppHost.Scalar(data, "SELECT ItemPurchasePrice FROM goods WHERE ItemName = 'Banana'")));
        }

        [Fact]
        public void StockTakingOfTwoItemsSetsTheCountedStock()
        {
            string data = AppHost.Shop();
            string output = AppHost.LoggedIn(data, Items + Open(6) + Grid +
                "click \"Apple\\n0.00\"\nwait 800\nclick \"Banana\\n0.00\"\nwait 800\nitem listViewOrder 0\nwait 500\nclick btnQtyInc\nwait 500\nmenu btnFinish\nwait 3000");

            Assert.Contains("text1 \"Apple\" | text3 \"2 pcs x", AppHost.After(output, "click btnQtyInc"));
            Assert.True(NextOperation(AppHost.After(output, "wait 3000")), output);
            Assert.Equal(1L, AppHost.Scalar(data, "SELECT COUNT(DISTINCT OperationNumber) FROM Operations WHERE OperationType = " + (int)OperationType.StockTaking));
            Assert.Equal(2.0, Stock(data, "Apple"));
            Assert.Equal(1.0, Stock(data, "Banana"));
        }

        /// <summary>Sales order, purchase order and waste are kept for licensed users: a new user's two-item document stops at the check, unsaved.</summary>
        [Theory]
        [InlineData(2, "OperationSalesOrder", "Sales Order", "2.50", "3.00")]
        [InlineData(3, "OperationPurchaseOrder", "Purchase Order", "0.00", "0.00")]
        [InlineData(5, "OperationWaste", "Waste", "0.00", "0.00")]
        public void UnlicensedOrderOrWasteStopsAtTheLicenceCheck(int drawerRow, string screen, string operation, string applePrice, string bananaPrice)
        {
            string data = AppHost.Shop();
            string output = AppHost.LoggedIn(data, Items + Open(drawerRow) + Grid +
                "click \"Apple\\n" + applePrice + "\"\nwait 800\nclick \"Banana\\n" + bananaPrice + "\"\nwait 800\nmenu btnFinish\nwait 1500");

            string finish = AppHost.After(output, "menu btnFinish");
            Assert.Contains("== LanviTia.Activities." + screen + " \"" + operation + "\"", finish);
            Assert.Contains("[1] text1 \"Banana\"", finish);
            Assert.Contains("message: \"This is a free version of the " + operation + " operation! To save your operation please purchase a license.\"", finish);
            Assert.Equal(0L, AppHost.Scalar(data, "SELECT COUNT(*) FROM Operations"));
        }

        /// <summary>A purchase brings two items to "Default"; the transfer from there refuses "Default" as destination, then
        /// goes to a location made on the spot ("Shop 2") and moves one of each.</summary>
        [Fact]
        public void TransferRefusesTheSourceAsDestinationThenMovesTwoItemsToANewLocation()
        {
            string data = AppHost.Shop();
            string output = AppHost.LoggedIn(data, Items + Open(1) + Grid +
                "click \"Apple\\n0.00\"\nwait 800\nclick \"Apple\\n0.00\"\nwait 800\nclick \"Banana\\n0.00\"\nwait 800\nmenu btnFinish\nwait 3000\n" +
                "item left_drawer 4\nwait 2500\nitem android:list 0\nwait 2500\nitem android:list 0\nwait 1000\n" +
                "click FloatingActionButton\nwait 1500\ntype txtLocationName \"Shop 2\"\ntype txtLocationCode S2\nmenu muSave\nwait 2000\nitem android:list 1\nwait 2500\n" + Grid +
                "click \"Apple\\n0.00\"\nwait 800\nclick \"Banana\\n0.00\"\nwait 800\nmenu btnFinish\nwait 3000");

            Assert.Contains("toast: \"The source and destination locations must be different\"", AppHost.After(output, "item left_drawer 4"));
            Assert.Contains("lblOperationDestination TextView \"Shop 2\"", AppHost.After(output, "click \"Banana\\n0.00\""));
            Assert.Equal(1L, AppHost.Scalar(data, "SELECT COUNT(DISTINCT OperationNumber) FROM Operations WHERE OperationType = " + (int)OperationType.Transfer));
            Assert.Equal("1.0|0.0|1.0|1.0", AppHost.Scalar(data, "SELECT group_concat(Qtty, '|') FROM (SELECT s.Qtty FROM Store s JOIN objects l ON l.ID = s.LocationId " +
                "JOIN goods i ON i.ItemId = s.ItemId WHERE i.ItemName IN ('Apple', 'Banana') ORDER BY l.LocationName <> 'Default', i.ItemName)"));
        }

        /// <summary>An operator end of day report button put on the grid (the first item stays on its button); a wrong password refused, then the report runs and ends the shift.</summary>
        [Fact]
        public void EndOfDayReportFromTheGridButtonAsksForThePasswordAndEndsTheShift()
        {
            string data = AppHost.Shop();
            string output = AppHost.LoggedIn(data, Items + Open(1) + "wait 2500\n" +
                "longclick \"\"\ndialog 1\nwait 500\ndialog positive\nwait 1500\nclick \"Operator End Of Day Report\"\nwait 2000\n" +
                "type txtLOGPassword 123\nclick btnLOGLogin\nwait 1000\ntype txtLOGPassword \"\"\nclick btnLOGLogin\nwait 4000");

            Assert.Contains("-- dialog \"Operator End Of Day Report\" --", output);
            Assert.Contains("== LanviTia.Activities.Login \"Confirm Your Password\"", AppHost.After(output, "click \"Operator End Of Day Report\""));
            Assert.Contains("toast: \"Invalid password!\"", AppHost.After(output, "type txtLOGPassword 123"));
            Assert.Contains("Button \"Operator End Of Day Report\"", AppHost.After(output, "wait 4000"));
            Assert.Equal(1L, AppHost.Scalar(data, "SELECT COUNT(*) FROM ApplicationLog WHERE AppLogMessage = 'Shift ended'"));
            Assert.Equal(1L, AppHost.Scalar(data, "SELECT COUNT(*) FROM ApplicationLog WHERE AppLogMessage = 'End of day report was run (Operator End Of Day Report)'"));
        }

        /// <summary>An advance taken from a partner on the payments screen (the new-payment button, the partner, the amount):
        /// it is listed in this month's payments, a sale to the partner (Default priced 20 on the item screen) offers it and is
        /// paid from it, and the partner's next payment dialog counts what is left.</summary>
        [Fact]
        public void AdvanceFromAPartnerIsSavedAsAPaidAdvance()
        {
            string data = AppHost.Shop();
            string output = AppHost.LoggedIn(data, "item left_drawer 9\nwait 2000\nitem livBaseList 0\nwait 2000\ntype txtMesUnit pcs\ntype txtRegularPrice 20\ncheck chkNonInventory\nmenu Save\nwait 2000\n" +
                "item left_drawer 13\nwait 2500\nclick btnFab\nwait 2500\nitem android:list 0\nwait 2000\nclick btnNumpad5\nclick btnNumpad0\ndialog positive\nwait 3000\n" +
                "item left_drawer 0\nwait 3000\nclick \"Default\\n20.00\"\nwait 1000\nmenu btnFinish\nwait 3000\ncheck chkUseAdvances\ndialog positive\nwait 5000\n" +
                "item left_drawer 13\nwait 2500\nclick btnFab\nwait 2500\nitem android:list 0\nwait 2000");

            Assert.Contains("== LanviTia.Activities.ChooseEditPartners \"All Partners\"", output);
            Assert.Contains("lblPayment TextView \"50\"", AppHost.After(output, "click btnNumpad0"));
            string list = AppHost.After(output, "click btnNumpad0", "item left_drawer 0");
            Assert.Contains("- TextView \"This month\"\n", list);
            Assert.Contains("[0] textView1 \"Default\" | textView2 \"50.00\"", list);
            Assert.Contains("chkUseAdvances CheckBox [ ] \"Use advance payments (total: 50.00)\"\n", AppHost.After(output, "menu btnFinish"));
            Assert.Contains("[0] textView1 \"Default\" | textView2 \"-20.00\"", AppHost.After(output, "item left_drawer 13", "click btnFab"));
            Assert.Contains("-- dialog \"We owe: 30.00\" --", AppHost.After(output, "item android:list 0"));
            Assert.Equal(30.0, Convert.ToDouble(AppHost.Scalar(data, "SELECT SUM(PaymentQuantity * PaymentSign) FROM Payments WHERE PaymentPartnerId = 1 AND PaymentMode = " +
                (int)PaymentMode.Paid + " AND PaymentOperationType = " + (int)OperationType.AdvancePayment)));
        }
    }
}
