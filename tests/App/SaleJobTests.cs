using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

namespace Tests.App
{
    /// <summary>The sale jobs, run through the app in the Android host from the login of a new shop.</summary>
    public class SaleJobTests
    {
        /// <summary>The login of the prepared shop; the sale opens on its only location and partner.</summary>
        const string Login = "wait 12000\nclick btnLOGLogin\nwait 12000\n";

        /// <summary>A shop whose touch-screen grid holds, after the blank database's item "Default", two services made on
        /// the app's item screen: Cola 2.50 (barcode 4800001) and Tea 1.20 (barcode 4800002).</summary>
        static readonly Lazy<string> stocked = new Lazy<string> ( () =>
        {
            string data = AppHost.Shop ();
            string output = AppHost.Run ( data, Login + NewItemOnGrid ( "C1", "Cola", "4800001", "2.50", 0 ) + NewItemOnGrid ( "T1", "Tea", "4800002", "1.20", 2 ) );
            Shows ( Last ( output ), "- Button \"Tea\\n1.20\"" );
            return data;
        } );

        /// <summary>A long press on the first empty grid button, "Add item", a new item (a service, so no stock is needed)
        /// saved on the item screen, then picked from the item list at <paramref name="row"/> onto the grid.</summary>
        static string NewItemOnGrid ( string code, string name, string barcode, string price, int row )
        {
            return "longclick \"\"\nwait 1500\ndialog 0\nwait 4000\nclick btnFab\nwait 4000\n" +
                $"type txtCode {code}\ntype txtName {name}\ntype txtBarCode1 {barcode}\ntype txtMesUnit pcs\ntype txtRegularPrice {price}\n" +
                $"check chkNonInventory\nmenu Save\nwait 4000\nitem livBaseList {row}\nwait 4000\n";
        }

        static string Stocked ( string then, out string data )
        {
            data = AppHost.NewDataFolder ();
            Copy ( stocked.Value, data );
            return AppHost.Run ( data, Login + then );
        }

        static void Copy ( string from, string to )
        {
            Directory.CreateDirectory ( to );
            foreach ( string file in Directory.GetFiles ( from ) )
                File.Copy ( file, Path.Combine ( to, Path.GetFileName ( file ) ) );
            foreach ( string dir in Directory.GetDirectories ( from ) )
                Copy ( dir, Path.Combine ( to, Path.GetFileName ( dir ) ) );
        }

        static List<string> Rows ( string data, string sql )
        {
            var rows = new List<string> ();
            using ( var connection = new SqliteConnection ( "Data Source=" + Path.Combine ( data, "shop.db3" ) ) )
            {
                connection.Open ();
                using ( var command = new SqliteCommand ( sql, connection ) )
                using ( var reader = command.ExecuteReader () )
                    while ( reader.Read () )
                    {
                        var values = new object [reader.FieldCount];
                        reader.GetValues ( values );
                        rows.Add ( string.Join ( "|", values ) );
                    }
            }
            return rows;
        }

        /// <summary>The screen printed after the last command (before the quit the host runner adds).</summary>
        static string Last ( string output )
        {
            int quit = output.LastIndexOf ( "\n> quit", StringComparison.Ordinal );
            return output.Substring ( output.LastIndexOf ( "\n> ", quit - 1, StringComparison.Ordinal ) );
        }

        static void Shows ( string output, string text )
        {
            Assert.True ( output.Contains ( text ), "not shown: " + text + "\n" + output.Substring ( Math.Max ( 0, output.Length - 6000 ) ) );
        }

        [Fact]
        public void OwnerPutsANewItemOnTheTouchScreenGridNextToTheBlankDatabasesItem ()
        {
            string data = AppHost.Shop ();
            string output = AppHost.Run ( data, Login + NewItemOnGrid ( "C1", "Cola", "4800001", "2.50", 0 ) );

            Shows ( Last ( output ), "- Button \"Default\\n0.00\"\n              - Button \"Cola\\n2.50\"" );
            Assert.Equal ( new [] { "2|Cola|C1|4800001|2.5" }, Rows ( data, "SELECT ItemId, ItemName, ItemCode, ItemBarcode1, ItemRegularPrice FROM Items WHERE ItemId > 1" ) );
            string grid = Rows ( data, "SELECT CAST(Data AS TEXT) FROM CustomConfig WHERE Category = 'touchscreenentities'" ) [0];
            Assert.Contains ( "\"EntityId\":1,\"Type\":\"Item\",\"X\":0,\"Y\":0", grid );
            Assert.Contains ( "\"EntityId\":2,\"Type\":\"Item\"", grid );
        }

        [Fact]
        public void CashierSellsItemsFromTheGridAndTakesCashWithChange ()
        {
            string output = Stocked ( "click \"Cola\\n2.50\"\nwait 1500\nclick \"Cola\\n2.50\"\nwait 1500\nclick \"Tea\\n1.20\"\nwait 1500\n" +
                "menu btnFinish\nwait 2500\nclick btnNumpad1\nclick btnNumpad0\ndialog positive\nwait 8000", out string data );

            Shows ( output, "[0] text1 \"Cola\" | text3 \"2 pcs x 2.50\"" );
            Shows ( output, "-- dialog \"Total: 6.20\" --" );
            Shows ( output, "toast: \"Change: 3.80\"" );
            Assert.Equal ( new [] { "171|2|2|2.5", "171|3|1|1.2" },
                Rows ( data, "SELECT OperationType, ItemId, OperationDetailQuantity, ROUND(OperationDetailPriceOut, 2) FROM Operations ORDER BY ItemId" ) );
            Assert.Equal ( new [] { "171|6.2|1" }, Rows ( data, "SELECT DISTINCT PaymentOperationType, PaymentQuantity, PaymentType FROM Payments" ) );
        }
    }
}
