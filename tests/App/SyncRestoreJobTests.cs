using System;
using Xunit;

namespace Tests.App
{
    /// <summary>Restoring a database from SeldaNex, its mandatory-data download and annulling a SeldaNex-managed
    /// sale, run from the app against the SeldaNex stand-in (stubs/SeldaNexServer). A first app instance (the
    /// prepared shop) makes the group and syncs its data into the stand-in, as a user would.</summary>
    public class SyncRestoreJobTests
    {
        const string Owner = "owner@shop.test";
        const string SeldaNexFromDrawer = "item left_drawer 16\nwait 2000\ndialog positive\nwait 1500\n";

        static string SignIn(string email)
        {
            return "type txtSyncEmail " + email + "\ntype txtSyncPassword secret1\nclick btnLogin\nwait 2500\n";
        }

        /// <summary>The prepared shop logs in, puts a new item Cola (a service) on the sale grid and sells one, then makes
        /// the SeldaNex group "Shops" with its database, which sends its data to SeldaNex.</summary>
        static string GroupWithCola(SeldaNexStandIn seldaNex)
        {
            string shop = seldaNex.Prepare(AppHost.Shop());
            AppHost.Run(shop, "until Login\nclick btnLOGLogin\nuntil OperationSale\nwait 1500\nlongclick \"\"\nwait 1000\ndialog 0\nuntil ChooseEditItems\nclick btnFab\nuntil EditNewItem\n" +
                "type txtCode C1\ntype txtName Cola\ntype txtMesUnit pcs\ntype txtRegularPrice 2.50\ncheck chkNonInventory\nmenu Save\nuntil ChooseEditItems\nwait 1000\nitem livBaseList 0\nuntil OperationSale\nwait 1000\n" +
                "click \"Cola\\n2.50\"\nwait 1000\nmenu btnFinish\nwait 1500\ndialog positive\nwait 3000\n" +
                SeldaNexFromDrawer + SignIn(Owner) + "click btnFab\nwait 500\ntype txtGroup Shops\ndialog positive\nwait 6000");
            Assert.Contains("sent all its", seldaNex.Output);
            return shop;
        }

        /// <summary>From a new user's first start: New Database, "Restore from SeldaNex", sign in, the group, Save.</summary>
        static string Restore(string name)
        {
            return "until NewDatabase\ntype txtNewDatabaseName " + name + "\ncheck rbnRestoreFromSeldaNex\nclick btnNewDatabaseOK\nwait 2000\ndialog positive\nwait 1500\n" +
                SignIn(Owner) + "menu menu_ok\nwait 10000\n";
        }

        [Fact]
        public void ADatabaseRestoredFromTheGroupGetsItsDataAndReachesLogin()
        {
            using (var seldaNex = new SeldaNexStandIn())
            {
                GroupWithCola(seldaNex);
                string data = seldaNex.Prepare(AppHost.NewDataFolder());
                string output = AppHost.Run(data, Restore("till2") + "dialog positive\nwait 3000");

                Assert.Contains("message: \"The database was created successfully. Don't make any changes for a few minutes until all the information is synchronized from SeldaNex.\"", output);
                Assert.Contains("== LanviTia.Activities.Login", AppHost.After(output, "dialog positive"));
                Assert.Equal("Default,Cola", AppHost.Scalar(data, "SELECT group_concat(ItemName) FROM (SELECT ItemName FROM goods ORDER BY ItemId)", "till2.db3"));
                Assert.Equal(1L, AppHost.Scalar(data, "SELECT COUNT(*) FROM operations WHERE OperationType = 171", "till2.db3"));
                Assert.Contains("\"Name\": \"till2\"", seldaNex.Store());
            }
        }

        [Fact]
        public void AMandatoryDataDownloadThatTimesOutSaysSoAndTheDatabaseIsUsableOnceSynced()
        {
            using (var seldaNex = new SeldaNexStandIn())
            {
                GroupWithCola(seldaNex);
                string data = seldaNex.Prepare(AppHost.NewDataFolder(), "ICInitialDownloadTimeout", "0");
                string output = AppHost.Run(data, Restore("till2") + "wait 3000\ndialog positive\nwait 3000");

                Assert.Contains("message: \"The database was created successfully. Not all mandatory information was synchronized from SeldaNex! The download will be restarted the next time you try to login to that database.\"", output);
                Assert.Contains("== LanviTia.Activities.Login", AppHost.After(output, "dialog positive"));
                Assert.Equal("Default,Cola", AppHost.Scalar(data, "SELECT group_concat(ItemName) FROM (SELECT ItemName FROM goods ORDER BY ItemId)", "till2.db3"));
            }
        }

        [Fact]
        public void ASaleAtALocationSeldaNexManagesIsAnnulledBySeldaNex()
        {
            using (var seldaNex = new SeldaNexStandIn())
            {
                string shop = GroupWithCola(seldaNex);
                seldaNex.ManageLocationInPortal(1);
                AppHost.Run(shop, "until Login\nclick btnLOGLogin\nuntil OperationSale\nwait 5000");
                string output = AppHost.Run(shop, "until Login\nclick btnLOGLogin\nuntil OperationSale\nitem left_drawer 8\nuntil ReportsList\nitem livBaseList 0\nuntil ReportFilter\n" +
                    "click btnRunReport\nuntil ReportResult\nlongitem livBaseList 0\nwait 500\ndialog 0\nwait 500\ndialog positive\nwait 2000\ndialog positive\nwait 5000");

                Assert.Contains("message: \"This sale is made from a location managed by SeldaNex. Do you want to login to SeldaNex and request for annullment?\"", output);
                Assert.Contains("message: \"The operation completed successfully. The updated information will be synchronized from SeldaNex shortly.\"", output);
                Assert.Contains("Operation 171 No. 1 of group Shops annulled (1 lines)", seldaNex.Output);
                Assert.Equal(0L, AppHost.Scalar(shop, "SELECT COUNT(*) FROM operations WHERE OperationType = 171"));
                // As the app's own annulment leaves them: Cola's stock back, the sale's payments zero.
                Assert.Equal("0.0|0.0", AppHost.Scalar(shop, "SELECT (SELECT SUM(Qtty) FROM store) || '|' || (SELECT SUM(PaymentQuantity) FROM payments)"));
            }
        }
    }
}
