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
        const string Login = "wait 3000\nclick btnLOGLogin\nwait 2500\n";

        /// <summary>Two items made on the item screen: Apple (barcode 1001) and Pear (1002).</summary>
        const string Items = "item left_drawer 9\nwait 2000\n" +
            "click btnFab\nwait 1500\ntype txtName Apple\ntype txtBarCode1 1001\ntype txtMesUnit pcs\ntype txtRegularPrice 2.50\nmenu Save\nwait 2000\n" +
            "click btnFab\nwait 1500\ntype txtName Pear\ntype txtBarCode1 1002\ntype txtMesUnit pcs\ntype txtRegularPrice 3\nmenu Save\nwait 2000\n";

        /// <summary>On the operation screen: both items put on the first empty grid buttons ("Add item").</summary>
        const string Grid = "wait 2500\n" +
            "longclick \"\"\ndialog 0\nwait 2000\nitem livBaseList 0\nwait 1500\n" +
            "longclick \"\"\ndialog 0\nwait 2000\nitem livBaseList 1\nwait 1500\n";

        /// <summary>The drawer row of the operation, then the location "Default" (and the partner "Default" where asked).</summary>
        static string Open ( int drawerRow, bool partner )
        {
            return "item left_drawer " + drawerRow + "\nwait 2500\nitem android:list 0\nwait 2500\n" + ( partner ? "item android:list 0\n" : "" );
        }

        static object Scalar ( string data, string sql )
        {
            using ( var connection = new SqliteConnection ( "Data Source=" + Path.Combine ( data, "shop.db3" ) ) )
            {
                connection.Open ();
                using ( var command = new SqliteCommand ( sql, connection ) )
                    return command.ExecuteScalar ();
            }
        }

        static double Stock ( string data, string item )
        {
            return Convert.ToDouble ( Scalar ( data, "SELECT IFNULL(SUM(s.Quantity), 0) FROM Store s JOIN Items i ON i.ItemId = s.ItemId WHERE i.ItemName = '" + item + "'" ) );
        }

        static string After ( string output, string command )
        {
            int at = output.LastIndexOf ( "> " + command, StringComparison.Ordinal );
            Assert.True ( at >= 0, output );
            return output.Substring ( at );
        }

        [Fact]
        public void PurchaseOfTwoItemsRefusesANegativeQuantityThenSavesAndAddsTheStock ()
        {
            string data = AppHost.Shop ();
            string output = AppHost.Run ( data, Login + Items + Open ( 1, true ) + Grid +
                "click \"Apple\"\nwait 800\nclick \"Pear\"\nwait 800\nclick \"Apple\"\nwait 800\n" +
                "item listViewOrder 1\nwait 500\nclick btnQuantity\nclick btnNumpadMinus\nclick btnNumpad3\ndialog positive\nwait 500\nmenu btnFinish\nwait 1000\n" +
                "click btnQuantity\nclick btnNumpadClear\nclick btnNumpad4\ndialog positive\nwait 500\nmenu btnFinish\nwait 3000" );

            Assert.Contains ( "== LanviTia.Activities.OperationPurchase \"Purchase\" / \"Default\"", output );
            Assert.Contains ( "toast: \"The quantity of item \\\"Pear\\\" is not valid!\"", output );
            Assert.Contains ( "== LanviTia.Activities.ChooseEditLocations", After ( output, "wait 3000" ) );
            Assert.Equal ( 3L, Scalar ( data, "SELECT COUNT(*) FROM Operations WHERE OperationType = " + (int) OperationType.Purchase ) );
            Assert.Equal ( 2.0, Stock ( data, "Apple" ) );
            Assert.Equal ( 4.0, Stock ( data, "Pear" ) );
        }
        [Fact]
        public void StockTakingOfTwoItemsSetsTheCountedStock ()
        {
            string data = AppHost.Shop ();
            string output = AppHost.Run ( data, Login + Items + Open ( 6, false ) + Grid +
                "click \"Apple\"\nwait 800\nclick \"Pear\"\nwait 800\nitem listViewOrder 0\nwait 500\nclick btnQtyInc\nwait 500\nmenu btnFinish\nwait 3000" );

            Assert.Contains ( "text1 \"Apple\" | text3 \"2 pcs x 2.50\" | text4 \"Expected: 0 pcs\"", After ( output, "click btnQtyInc" ) );
            Assert.Contains ( "== LanviTia.Activities.ChooseEditLocations", After ( output, "wait 3000" ) );
            Assert.Equal ( 2L, Scalar ( data, "SELECT COUNT(*) FROM Operations WHERE OperationType = " + (int) OperationType.StockTaking ) );
            Assert.Equal ( 2.0, Stock ( data, "Apple" ) );
            Assert.Equal ( 1.0, Stock ( data, "Pear" ) );
        }

        /// <summary>Sales order, purchase order and waste are kept for licensed users: a new user's two-item document stops at the check, unsaved.</summary>
        [Theory]
        [InlineData ( 2, true, "OperationSalesOrder", "Sales Order" )]
        [InlineData ( 3, true, "OperationPurchaseOrder", "Purchase Order" )]
        [InlineData ( 5, false, "OperationWaste", "Waste" )]
        public void UnlicensedOrderOrWasteStopsAtTheLicenceCheck ( int drawerRow, bool partner, string screen, string operation )
        {
            string data = AppHost.Shop ();
            string output = AppHost.Run ( data, Login + Items + Open ( drawerRow, partner ) + Grid +
                "click \"Apple\"\nwait 800\nclick \"Pear\"\nwait 800\nmenu btnFinish\nwait 1500" );

            string finish = After ( output, "menu btnFinish" );
            Assert.Contains ( "== LanviTia.Activities." + screen + " \"" + operation + "\"", finish );
            Assert.Contains ( "[1] text1 \"Pear\"", finish );
            Assert.Contains ( "message: \"This is a free version of the " + operation + " operation! To save your operation please purchase a license.\"", finish );
            Assert.Equal ( 0L, Scalar ( data, "SELECT COUNT(*) FROM Operations" ) );
        }

        [Fact]
        public void TransferToTheSourceLocationIsRefused ()
        {
            string output = AppHost.Run ( AppHost.Shop (), Login + Open ( 4, false ) + "item android:list 0\nwait 1000" );

            Assert.Contains ( "== LanviTia.Activities.ChooseEditLocations \"From Location\"", output );
            string destination = After ( output, "item android:list 0" );
            Assert.Contains ( "== LanviTia.Activities.ChooseEditLocations \"To Location\"", destination );
            Assert.Contains ( "toast: \"The source and destination locations must be different\"", destination );
        }
        /// <summary>An operator end of day report button put on the grid (the first item stays on its button); a wrong password refused, then the report runs and ends the shift.</summary>
        [Fact]
        public void EndOfDayReportFromTheGridButtonAsksForThePasswordAndEndsTheShift ()
        {
            string data = AppHost.Shop ();
            string output = AppHost.Run ( data, Login + Items + Open ( 1, true ) + "wait 2500\n" +
                "longclick \"\"\ndialog 1\nwait 500\ndialog positive\nwait 1500\nclick \"Operator End Of Day Report\"\nwait 2000\n" +
                "type txtLOGPassword 123\nclick btnLOGLogin\nwait 1000\ntype txtLOGPassword \"\"\nclick btnLOGLogin\nwait 4000" );

            Assert.Contains ( "-- dialog \"Operator End Of Day Report\" --", output );
            Assert.Contains ( "== LanviTia.Activities.Login \"Confirm Your Password\"", After ( output, "click \"Operator End Of Day Report\"" ) );
            Assert.Contains ( "toast: \"Invalid password!\"", After ( output, "type txtLOGPassword 123" ) );
            Assert.Contains ( "Button \"Operator End Of Day Report\"", After ( output, "wait 4000" ) );
            Assert.Equal ( 1L, Scalar ( data, "SELECT COUNT(*) FROM ApplicationLog WHERE AppLogMessage = 'Shift ended'" ) );
            Assert.Equal ( 1L, Scalar ( data, "SELECT COUNT(*) FROM ApplicationLog WHERE AppLogMessage = 'End of day report was run (Operator End Of Day Report)'" ) );
        }

        /// <summary>An advance taken from a partner on the payments screen (the new-payment button, the partner, the amount).</summary>
        [Fact]
        public void AdvanceFromAPartnerIsSavedAsAPaidAdvance ()
        {
            string data = AppHost.Shop ();
            string output = AppHost.Run ( data, Login + "item left_drawer 13\nwait 2500\nclick btnFab\nwait 2500\nitem android:list 0\nwait 2000\n" +
                "click btnNumpad2\nclick btnNumpad5\ndialog positive\nwait 3000" );

            Assert.Contains ( "== LanviTia.Activities.ChooseEditPartners \"All Partners\"", output );
            Assert.Contains ( "lblPayment TextView \"25\"", After ( output, "click btnNumpad5" ) );
            Assert.Equal ( 25.0, Convert.ToDouble ( Scalar ( data, "SELECT SUM(PaymentQuantity * PaymentSign) FROM Payments WHERE PaymentPartnerId = 1 AND PaymentMode = " +
                (int) PaymentMode.Paid + " AND PaymentOperationType = " + (int) OperationType.AdvancePayment ) ) );
        }
    }
}
