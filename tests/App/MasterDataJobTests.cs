using System;
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

namespace Tests.App
{
    /// <summary>The master data jobs (items, partners, locations, users, VAT groups, payment types) run from the drawer after login.</summary>
    public class MasterDataJobTests
    {
        static object Scalar ( string data, string sql )
        {
            using ( var connection = new SqliteConnection ( "Data Source=" + Path.Combine ( data, "shop.db3" ) ) )
            {
                connection.Open ();
                using ( var command = new SqliteCommand ( sql, connection ) )
                    return command.ExecuteScalar ();
            }
        }

        static string After ( string output, string command )
        {
            int at = output.LastIndexOf ( "> " + command, StringComparison.Ordinal );
            Assert.True ( at >= 0, output );
            return output.Substring ( at );
        }

        [Fact]
        public void ItemsAreCreatedEditedAndDeletedAndAnEmptyNameIsRefused ()
        {
            string data = AppHost.Shop ();
            string output = AppHost.LoggedIn ( data, "item left_drawer 9\nwait 1500\n" +
                "click btnFab\nwait 1000\ntype txtCode A1\ntype txtName Apple\ntype txtBarCode1 4600000000011\ntype txtMesUnit pcs\ntype txtRegularPrice 2.50\nmenu Save\nwait 1500\n" +
                "click btnFab\nwait 1000\ntype txtCode P1\ntype txtMesUnit kg\nmenu Save\nwait 500\ndialog positive\ntype txtName Pear\ntype txtRegularPrice 3.20\nmenu Save\nwait 1500\n" +
                "click btnFab\nwait 1000\ntype txtCode U1\ntype txtName Plum\ntype txtMesUnit kg\nmenu Save\nwait 1500\n" +
                "item livBaseList 0\nwait 1500\ntype txtRegularPrice 2.75\ntype txtTradePrice 1.10\nmenu Save\nwait 1500\n" +
                "longitem livBaseList 2\ndialog 1\ndialog positive\nwait 1500\nscreen" );

            Assert.Contains ( "message: \"Name is empty\"", output );
            string list = After ( output, "screen" );
            Assert.Contains ( "text1 \"Apple\" | text2 \"A1\" | text3 \"0 x 2.75\"", list );
            Assert.Contains ( "text1 \"Pear\" | text2 \"P1\" | text3 \"0 x 3.20\"", list );
            Assert.DoesNotContain ( "Plum", list );
            Assert.Equal ( 2L, Scalar ( data, "SELECT COUNT(*) FROM Items" ) );
            Assert.Equal ( "4600000000011|pcs|1.1|2.75", Scalar ( data, "SELECT ItemBarcode1 || '|' || ItemMeasUnit || '|' || ItemTradePrice || '|' || ItemRegularPrice FROM Items WHERE ItemCode = 'A1'" ) );
        }

        [Fact]
        public void VatGroupsAreCreatedAndEditedAndADuplicateCodeIsRefused ()
        {
            string data = AppHost.Shop ();
            string output = AppHost.LoggedIn ( data, "item left_drawer 10\nwait 1500\n" +
                "click btnFab\nwait 1000\ntype txtName Standard\nselect spnCode 1\ntype txtValue 20\nmenu mnuSave\nwait 1500\n" +
                "click btnFab\nwait 1000\ntype txtName Reduced\nselect spnCode 1\ntype txtValue 9\nmenu mnuSave\nwait 500\nselect spnCode 2\nmenu mnuSave\nwait 1500\n" +
                "item livBaseList 1\nwait 1000\ntype txtValue 10\nmenu mnuSave\nwait 1500\nscreen" );

            Assert.Contains ( "toast: \"VAT group code B is already in use\"", output );
            string list = After ( output, "screen" );
            Assert.Contains ( "textView1 \"Reduced\" | textView3 \"10%\"", list );
            Assert.Contains ( "textView1 \"Standard\" | textView3 \"20%\"", list );
            Assert.Equal ( "B|20.0;C|10.0", Scalar ( data, "SELECT group_concat(VATGroupCode || '|' || VATGroupValue, ';') FROM (SELECT * FROM VATGroups WHERE VATGroupId > 1 ORDER BY VATGroupCode)" ) );
        }
    }
}
