using System;
using System.IO;
using Mono.Data.Sqlite;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Xunit;

namespace Tests.App
{
    /// <summary>
    /// Reports run from the app (drawer "Reports", the report's filters, the rows and totals shown) and the documents
    /// the report's long press acts on. The operations reported on are made in the shop's database by the business
    /// classes, as the program's screens save them (the database joined as tests/Business/DatabaseFixture.cs joins it),
    /// before the app starts on it.
    /// </summary>
    [Collection("Database")]
    public class ReportJobTests
    {
        const string Reports = "item left_drawer 8\nuntil ReportsList\n";

        /// <summary>A prepared shop whose database holds an item "Tea" (2.50, bought at 1.00), bought 10 from "Vera" (purchase 1) and sold
        /// 2 to "Ana", 3 to "Boris", 1 to "Ana" (sales 1, 2, 3, paid in cash).</summary>
        static string ShopWithSales()
        {
            string data = AppHost.Shop();
            InShop(data, () =>
            {
                var vat = new VATGroup { Name = "V20", VatValue = 20 }.CommitChanges();
                var tea = new Item { Name = "Tea", Code = "T1", RetailPrice = 2.5, Cost = 1, VatGroupId = vat.Id, MUnit = "pcs" }.CommitChanges();
                Commit(new Purchase(), tea, new Partner { Name = "Vera" }.CommitChanges(), 10);
                Commit(new Sale(), tea, new Partner { Name = "Ana" }.CommitChanges(), 2);
                Commit(new Sale(), tea, new Partner { Name = "Boris" }.CommitChanges(), 3);
                Commit(new Sale(), tea, Partner.GetByName("Ana"), 1);
            });
            return data;
        }

        static void Commit<T>(Operation<T> operation, Item item, Partner partner, double quantity) where T : OperationDetail, new()
        {
            operation.LocationId = 1;
            operation.PartnerId = partner.Id;
            operation.UserId = operation.LoggedInUserId = 1;
            operation.Date = DateTime.Today;
            var detail = operation.AddNewDetail();
            detail.ItemEvaluate(new ItemEvaluateArgs { Item = Item.GetById(item.Id), LocationId = 1, UpdatePrice = true });
            detail.OriginalPriceIn = item.Cost;
            detail.Quantity = quantity;
            if (operation is Sale)
                operation.Payments.Add(new Payment(operation, 1, Warehouse.Data.PaymentMode.Paid));
            operation.Commit();
        }

        /// <summary>Connects the business layer to the shop's database (BusinessDomain.SetCurrentDatabase, the owner and
        /// the device's workstation), runs the action and goes back to the tests' database.</summary>
        static void InShop(string data, Action action)
        {
            var provider = (Warehouse.Data.SQLite.DataProvider)BusinessDomain.DataAccessProvider;
            string folder = provider.DataFolder, database = provider.Database;
            Workstation workstation = BusinessDomain.CurrentWorkstation;
            try
            {
                provider.DataFolder = data;
                Assert.True(BusinessDomain.SetCurrentDatabase("shop"));
                BusinessDomain.LoggedInUser = User.GetById(1);
                BusinessDomain.CurrentWorkstation = Workstation.GetByName("till1");
                action();
            }
            finally
            {
                provider.DataFolder = folder;
                BusinessDomain.SetCurrentDatabase(database);
                BusinessDomain.LoggedInUser = User.GetById(1);
                BusinessDomain.CurrentWorkstation = workstation;
            }
        }

        /// <summary>Rows of the screen's list (or footer) as the host prints them.</summary>
        static string[] Rows(string screen)
        {
            return Array.FindAll(screen.Split('\n'), l => l.TrimStart().StartsWith("[", StringComparison.Ordinal) && l.Contains("textView1"));
        }

        [Fact]
        public void SalesReportFilteredByNumberShowsTheDocumentsAndTheirTotal()
        {
            string output = AppHost.LoggedIn(ShopWithSales(), Reports + "item livBaseList 0\nuntil ReportFilter\n" +
                "type \"\" 2\ntype \"\" 3\nclick btnRunReport\nuntil ReportResult\nmenu miTotals\nwait 500");

            // The report tree: the 12 reports (the fiscal reports' folder shows only with a fiscal device).
            string tree = AppHost.After(output, "until ReportsList");
            Assert.Contains("livBaseList ListView (12 rows)", tree);

            string result = AppHost.After(output, "menu miTotals");
            string[] rows = Rows(result.Substring(0, result.IndexOf("lilFooter", StringComparison.Ordinal)));
            Assert.Equal(2, rows.Length);
            Assert.Contains("textView1 \"0000000002\" | textView2 \"" + DateTime.Today.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) +
                "\" | textView3 \"Default\" | textView4 \"Boris\"", rows[0]);
            Assert.EndsWith("textView6 \"7.50\"", rows[0]);
            Assert.Contains("textView1 \"0000000003\"", rows[1]);
            Assert.EndsWith("textView6 \"2.50\"", rows[1]);
            Assert.Contains("textView6 TextView \"10.00\"", result.Substring(result.IndexOf("lilFooter", StringComparison.Ordinal)));
        }

        [Fact]
        public void SalesReportExportsItsRowsAndTotalsToACsvFile()
        {
            string data = ShopWithSales();
            string output = AppHost.LoggedIn(data, Reports + "item livBaseList 0\nuntil ReportFilter\nclick btnRunReport\nuntil ReportResult\n" +
                "menu miTotals\nwait 500\nmenu miExport\nwait 500\ndialog positive\nwait 500\npick sales.csv\nwait 1500");

            Assert.Contains("spReportExportType Spinner selected 0 \"CSV\"", output);
            Assert.Contains("toast: \"File saved at: report.csv\"", output);
            // The captions, the three sales and the totals row.
            string[] lines = File.ReadAllLines(Path.Combine(data, "Download", "sales.csv"));
            Assert.Equal(5, lines.Length);
            Assert.Equal("2," + DateTime.Today.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",Default,Boris,7.5", lines[2]);
            Assert.Equal(",,,,15", lines[4]);
        }

        [Fact]
        public void LongPressAnnulsASaleAndReopensAPurchaseForEdit()
        {
            string data = ShopWithSales();
            string output = AppHost.LoggedIn(data, Reports + "item livBaseList 0\nuntil ReportFilter\nclick btnRunReport\nuntil ReportResult\n" +
                "longitem livBaseList 0\nwait 500\ndialog 0\nwait 500\ndialog positive\nwait 2000\nscreen\nback\nback\nuntil ReportsList\n" +
                "item livBaseList 1\nuntil ReportFilter\nclick btnRunReport\nuntil ReportResult\nlongitem livBaseList 0\nwait 500\ndialog 0\nuntil OperationPurchase\nwait 1000\n" +
                "item listViewOrder 0\nwait 500\nclick btnQuantity\nclick btnNumpadClear\nclick btnNumpad1\nclick btnNumpad2\ndialog positive\nwait 500\nmenu btnFinish\nwait 3000");

            Assert.Contains("-- dialog \"Sale No. 0000000001\" --", output);
            Assert.Contains("message: \"Are you sure you want to annul this sale?\"", output);
            string annulled = AppHost.After(output, "screen");
            string[] left = Rows(annulled.Substring(0, annulled.IndexOf("> back", StringComparison.Ordinal)));
            Assert.Equal(new[] { "0000000002", "0000000003" }, Array.ConvertAll(left, r => r.Substring(r.IndexOf("textView1 \"", StringComparison.Ordinal) + 11, 10)));
            Assert.Contains("-- dialog \"Purchase No. 0000000001\" --", output);
            string purchase = AppHost.After(output, "wait 1000");
            Assert.Contains("== LanviTia.Activities.OperationPurchase", purchase);
            Assert.Contains("text1 \"Tea\" | text3 \"10 pcs x", purchase);
            // Saved with 12, the purchase goes back to its report, which shows the new amount.
            Assert.Contains("textView4 \"Vera\" | textView5 \"Currency\" | textView6 \"12.00\"", AppHost.After(output, "wait 3000"));

            // Sale 1 is annulled: its lines are gone, its paid money is zero and the application log holds the void.
            Assert.Equal(0L, AppHost.Scalar(data, "SELECT COUNT(*) FROM Operations WHERE OperationType = 171 AND OperationNumber = 1"));
            Assert.Equal(2L, AppHost.Scalar(data, "SELECT COUNT(*) FROM Operations WHERE OperationType = 171"));
            Assert.Equal("0.0,7.5,2.5", AppHost.Scalar(data, "SELECT GROUP_CONCAT(PaymentQuantity) FROM Payments WHERE PaymentMode = 1"));
            Assert.Equal(1L, AppHost.Scalar(data, "SELECT COUNT(*) FROM ApplicationLog WHERE AppLogMessage LIKE '%0000000001 | void%'"));
        }
    }
}
