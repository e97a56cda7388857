/*
 * Drives the app through scripted screen commands in the Android host, then checks the printed
 * screens and the rows left in the shop's SQLite file. The lazy field builds a shop with two grid
 * items once. Stocked copies that shop into a fresh data folder for each sale test, so every test
 * starts from the same database and none sees another's changes. Every script begins with Login.
 * Last and Shows pick out and search the printed screens, and Rows reads the database afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using Xunit;

namespace Tests.App
{
    /// <summary>The sale jobs, run through the app in the Android host from the login of a new shop.</summary>
    public class SaleJobTests
    {
        /// <summary>The login of the prepared shop; the sale opens on its only location and partner.</summary>
        const string Login = "until Login\nclick btnLOGLogin\nuntil OperationSale\nwait 3000\n";

        /// <summary>A shop whose touch-screen grid holds, after the blank database's item "Default", two services made on
        /// the app's item screen: Cola 2.50 (barcode 4800001) and Tea 1.20 (barcode 4800002).</summary>
        static readonly Lazy<string> stocked = new Lazy<string>(() =>
        {
            // Built on the first use of stocked.Value, and the Lazy default mode keeps concurrent
            // first uses to a single build. Cola is picked at list row 0 and Tea at row 2, the
            // rows the script uses at those points.
            string data = AppHost.Shop();
            string output = AppHost.Run(data, Login + NewItemOnGrid("C1", "Cola", "4800001", "2.50", 0) + NewItemOnGrid("T1", "Tea", "4800002", "1.20", 2));
            // The grid is checked before the folder is handed out, so a failed build shows up as a
            // failed assertion in the tests that use it.
            Shows(Last(output), "- Button \"Tea\\n1.20\"");
            return data;
        });

        /// <summary>A long press on the first empty grid button, "Add item", a new item (a service, so no stock is needed)
        /// saved on the item screen, then picked from the item list at <paramref name="row"/> onto the grid.</summary>
        static string NewItemOnGrid(string code, string name, string barcode, string price, int row)
        {
            // The script is one string of newline-ended commands, so it can follow Login and other
            // scripts. The waits give each screen time to open before the next command.
            return "longclick \"\"\nwait 1500\ndialog 0\nwait 4000\nclick btnFab\nwait 4000\n" +
                $"type txtCode {code}\ntype txtName {name}\ntype txtBarCode1 {barcode}\ntype txtMesUnit pcs\ntype txtRegularPrice {price}\n" +
                $"check chkNonInventory\nmenu Save\nwait 4000\nitem livBaseList {row}\nwait 4000\n";
        }

        /// <summary>
        /// Copies the prepared shop into a new data folder and runs Login plus the given commands
        /// there. The folder comes back through data so the caller can query the database the run
        /// left.
        /// </summary>
        static string Stocked(string then, out string data)
        {
            data = AppHost.NewDataFolder();
            AppHost.Copy(stocked.Value, data);
            return AppHost.Run(data, Login + then);
        }


        /// <summary>
        /// Opens shop.db3 in the data folder and turns each row into its column values joined with
        /// '|'. A NULL arrives as DBNull, which joins as an empty string, so a key MainOrderDate
        /// with a NULL IntValue reads "MainOrderDate|".
        /// </summary>
        static List<string> Rows(string data, string sql)
        {
            var rows = new List<string>();
            using (var connection = new SqliteConnection("Data Source=" + Path.Combine(data, "shop.db3")))
            {
                connection.Open();
                using (var command = new SqliteCommand(sql, connection))
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        var values = new object[reader.FieldCount];
                        reader.GetValues(values);
                        rows.Add(string.Join("|", values));
                    }
            }
            return rows;
        }

        /// <summary>The screen printed after the last command (before the quit the host runner adds).</summary>
        static string Last(string output)
        {
            // Requires a quit prompt in the output: without one LastIndexOf returns -1 and the
            // next search start is out of range.
            int quit = output.LastIndexOf("\n> quit", StringComparison.Ordinal);
            // The backward search starts one character before the quit prompt, so it finds the
            // command prompt before it, and the substring runs from there to the end.
            return output.Substring(output.LastIndexOf("\n> ", quit - 1, StringComparison.Ordinal));
        }

        /// <summary>
        /// This is plain substring containment, so the text may span several lines of the dump and
        /// must match its indentation exactly.
        /// </summary>
        static void Shows(string output, string text)
        {
            // On failure: the commands, the screens' titles and what the app told (the whole screens are too long).
            Assert.True(output.Contains(text), "not shown: " + text + "\n" + string.Join("\n", output.Split('\n').Where(l =>
                l.StartsWith("> ") || l.StartsWith("! ") || l.StartsWith("== ") || l.StartsWith("toast") || l.StartsWith("(") || l.Contains("message:"))));
        }

        [Fact]
        public void OwnerPutsANewItemOnTheTouchScreenGridNextToTheBlankDatabasesItem()
        {
            // Uses a fresh shop rather than the stocked copy, since the grid holding only Default
            // is its starting point.
            string data = AppHost.Shop();
            string output = AppHost.Run(data, Login + NewItemOnGrid("C1", "Cola", "4800001", "2.50", 0));

            // The two buttons must be adjacent in the dump, Default first, at the same
            // indentation.
            Shows(Last(output), "- Button \"Default\\n0.00\"\n              - Button \"Cola\\n2.50\"");
            // ItemId > 1 leaves out Default, so the only row is Cola with id 2 and the typed code,
            // barcode and price.
            Assert.Equal(new[] { "2|Cola|C1|4800001|2.5" }, Rows(data, "SELECT ItemId, ItemName, ItemCode, ItemBarcode1, ItemRegularPrice FROM goods WHERE ItemId > 1"));
            // The grid layout is stored as JSON in CustomConfig, and CAST to TEXT reads it as a
            // string. Default keeps entity 1 at X 0, Y 0, and Cola is added as entity 2.
            string grid = Rows(data, "SELECT CAST(Data AS TEXT) FROM CustomConfig WHERE Category = 'touchscreenentities'")[0];
            Assert.Contains("\"EntityId\":1,\"Type\":\"Item\",\"X\":0,\"Y\":0", grid);
            Assert.Contains("\"EntityId\":2,\"Type\":\"Item\"", grid);
        }

        [Fact]
        public void CashierSellsItemsFromTheGridAndTakesCashWithChange()
        {
            // Two presses on Cola make one line of 2, then Tea is added. On finishing, numpad keys
            // 1 and 0 enter 10 as the amount received.
            string output = Stocked("click \"Cola\\n2.50\"\nwait 1500\nclick \"Cola\\n2.50\"\nwait 1500\nclick \"Tea\\n1.20\"\nwait 1500\n" +
                "menu btnFinish\nwait 2500\nclick btnNumpad1\nclick btnNumpad0\ndialog positive\nwait 8000", out string data);

            Shows(output, "[0] text1 \"Cola\" | text3 \"2 pcs x 2.50\"");
            // 2 × 2.50 + 1.20 = 6.20, so paying 10 leaves 3.80 change.
            Shows(output, "-- dialog \"Total: 6.20\" --");
            Shows(output, "toast: \"Change: 3.80\"");
            // One row per item, ordered by ItemId: Cola (2) with quantity 2 and Tea (3) with 1.
            // The price is cast to text to compare as a string.
            Assert.Equal(new[] { "171|2|2|2.5", "171|3|1|1.2" },
                Rows(data, "SELECT OperationType, ItemId, OperationDetailQuantity, CAST(OperationDetailPriceOut AS TEXT) FROM Operations ORDER BY ItemId"));
            // DISTINCT collapses repeated payment rows into one; the amount recorded is the 6.20
            // total, not the 10 handed over.
            Assert.Equal(new[] { "171|6.2|1" }, Rows(data, "SELECT DISTINCT PaymentOperationType, PaymentQuantity, PaymentType FROM Payments"));
        }
        [Fact]
        public void WaiterSavesAnOrderThatReopensOnTheNextSaleAndIsFinishedThere()
        {
            string output = Stocked("click \"Cola\\n2.50\"\nwait 1500\nclick \"Tea\\n1.20\"\nwait 1500\nmenu btnSave\nwait 10000\n" +
                "menu btnFinish\nwait 2500\ndialog positive\nwait 8000", out string data);

            // Saved, the order comes back on the sale screen of its location and partner, with nothing left to save.
            int saved = output.IndexOf("> menu btnSave", StringComparison.Ordinal);
            // The search for the wait starts at the save command, so only screens printed after
            // the save are checked.
            string reopened = output.Substring(output.IndexOf("> wait 10000", saved, StringComparison.Ordinal));
            Shows(reopened, "[0] text1 \"Cola\" | text3 \"2.50\"\n        [1] text1 \"Tea\" | text3 \"1.20\"");
            Shows(reopened, " btnSave \"Save\" (disabled) | btnFinish \"Finish\"\n");
            // 2.50 + 1.20 = 3.70.
            Shows(output, "-- dialog \"Total: 3.70\" --");
            Assert.Equal(new[] { "171|2|1", "171|3|1" }, Rows(data, "SELECT OperationType, ItemId, OperationDetailQuantity FROM Operations WHERE OperationType = 171 ORDER BY ItemId"));
            Assert.Equal(new[] { "171|3.7" }, Rows(data, "SELECT DISTINCT PaymentOperationType, PaymentQuantity FROM Payments"));
            // Finished, the order (type 166) is gone; the sale keeps the order's number (the shop's first, 1) as its source order, and its date.
            Assert.Empty(Rows(data, "SELECT OperationDetailId FROM Operations WHERE OperationType = 166"));
            // Ordered by key, MainOrderDate comes first; its IntValue is NULL and prints as empty.
            Assert.Equal(new[] { "MainOrderDate|", "SourceOrder|1" }, Rows(data, "SELECT \"Key\", IntValue FROM OperationsProperties WHERE OperationType = 171 ORDER BY \"Key\""));
        }

        [Fact]
        public void CashierChangesALinesQuantityAndFinalPriceAndIsToldADiscountOver100PercentIsRefused()
        {
            // Selects the first order line, Cola, then sets quantity 3 and final price 2, and
            // tries a discount of 150.
            string output = Stocked("click \"Cola\\n2.50\"\nwait 1500\nclick \"Tea\\n1.20\"\nwait 1500\nitem listViewOrder 0\nwait 2000\n" +
                "click btnQuantity\nwait 1000\nclick btnNumpad3\ndialog positive\nwait 1000\n" +
                "click btnFinalPrice\nwait 1000\nclick btnNumpad2\ndialog positive\nwait 1000\n" +
                "click btnDiscount\nwait 1000\nclick btnNumpad1\nclick btnNumpad5\nclick btnNumpad0\ndialog positive\nwait 1500\n" +
                "menu btnFinish\nwait 2500\ndialog positive\nwait 8000", out string data);

            // A final price of 2.00 against 2.50 shows as 20%, and the discount stays at that
            // value after the 150 is refused.
            Shows(output, "[0] text1 \"Cola\" | text3 \"3 pcs x 2.50\" | text4 \"-20%\"");
            Shows(output, "btnFinalPrice Button \"2.00\"");
            Shows(output, "toast: \"The discount must be between 0 and 100 percent!\"");
            // 3 × 2.00 + 1.20 = 7.20.
            Shows(output, "-- dialog \"Total: 7.20\" --");
            Assert.Equal(new[] { "2|3|20", "3|1|0" },
                Rows(data, "SELECT ItemId, OperationDetailQuantity, OperationDetailDiscount FROM Operations WHERE OperationType = 171 ORDER BY ItemId"));
        }
        [Fact]
        public void CashierAddsASearchButtonToTheGridAndFindsAnItemByATypedBarcode()
        {
            // The long press on an empty grid button and option 4 add the "Search for items"
            // button. Typing Tea's barcode filters the list, then row 0 is picked and 2 is entered
            // as the quantity.
            string output = Stocked("longclick \"\"\nwait 1500\ndialog 4\nwait 2000\nclick \"Search for items\"\nwait 4000\n" +
                "menu action_search\nwait 500\ntype action_search 4800002\nwait 2500\nitem livBaseList 0\nwait 2500\nclick btnNumpad2\ndialog positive\nwait 5000", out string data);

            // Only the list printed after the barcode was typed is checked.
            int typed = output.IndexOf("> type action_search", StringComparison.Ordinal);
            Shows(output.Substring(typed), "livBaseList ListView (1 row)\n        [0] text1 \"Tea\"");
            Shows(output, "-- dialog \"Tea\" --");
            Shows(Last(output), "- Button \"Search for items\"");
            Shows(Last(output), "listViewOrder ListView (1 row)\n        [0] text1 \"Tea\" | text3 \"2 pcs x 1.20\"");
            // The search button is stored in the same CustomConfig grid JSON as the items.
            Assert.Contains("\"Type\":\"ItemSearch\"", Rows(data, "SELECT CAST(Data AS TEXT) FROM CustomConfig WHERE Category = 'touchscreenentities'")[0]);
        }
        [Fact]
        public void OwnerAddsACardPaymentTypeInTheSettingsAndTheCashierTakesACardPayment()
        {
            // Adds the payment type Card with spinner index 2, goes back through drawer entry 0 to
            // the sale, and pays one Cola choosing the third payment type.
            string output = Stocked("item left_drawer 14\nwait 5000\nclick lblPaymentTypes\nwait 4000\nclick btnFab\nwait 3000\n" +
                "type txtName Card\nselect spnType 2\nmenu mnuDone\nwait 3000\nitem left_drawer 0\nwait 8000\n" +
                "click \"Cola\\n2.50\"\nwait 1500\nmenu btnFinish\nwait 2500\nselect spnPaymentTypes 2\nwait 500\ndialog positive\nwait 8000", out string data);

            Shows(output, "spnPaymentTypes Spinner selected 2 \"Card\" of [\"Cash\" | \"Advance Payment\" | \"Card\"]");
            // The new type gets id 5, after Advance Payment's 4, with PaymentType_Type 2.
            Assert.Equal(new[] { "4|Advance Payment|14", "5|Card|2" }, Rows(data, "SELECT PaymentTypeId, PaymentType_Name, PaymentType_Type FROM PaymentTypes WHERE PaymentTypeId > 1"));
            // 2.50 for one Cola, recorded against payment type 5.
            Assert.Equal(new[] { "171|2.5|5" }, Rows(data, "SELECT PaymentOperationType, PaymentQuantity, PaymentType FROM Payments WHERE PaymentMode = 1"));
        }
        [Fact]
        public void CashierScansAnItemWithTheCameraAndIsToldAnUnknownBarcodeIsNoItem()
        {
            // Each camera command comes before a btnBarcodeScan: the first carries Tea's barcode
            // and the second a barcode that matches no item.
            string output = Stocked("camera 4800002\nmenu btnBarcodeScan\nwait 2500\ncamera 4899999\nmenu btnBarcodeScan\nwait 2500", out _);

            Shows(output, "listViewOrder ListView (1 row)\n        [0] text1 \"Tea\" | text3 \"1.20\"");
            // The toast is searched only after the unknown barcode, so it must come from the
            // second scan.
            Shows(output.Substring(output.IndexOf("> camera 4899999", StringComparison.Ordinal)), "toast: \"The item was not found!\"");
        }
    }
}
