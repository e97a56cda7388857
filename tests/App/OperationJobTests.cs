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
            string output = AppHost.Run ( data, "wait 3000\nclick btnLOGLogin\nwait 2500\n" + Items + Open ( 1, true ) + Grid +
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
    }
}
