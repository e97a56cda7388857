/*
 * Runs the app host against a local sync server object, which prepares each data folder and keeps
 * a log (Output) and its saved data (Store). Scripts are built from Login, the drawer step that
 * opens the sync screen, and SignIn. The tests then check the transcript, the server's log and
 * store, and the replica databases. The replication tests use two folders: the first creates a
 * group, and the second restores a new database from it. A change saved in the first folder must
 * then appear in the second after it starts. One test calls SyncHelper's encryption directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Warehouse.Sync;
using Xunit;

namespace Tests.App
{
    /// <summary>SeldaNex login, management, a new group with this database as replica, background sync between two replicas,
    /// licences and the update check, run from the app against the stand-in
    /// (stubs/SeldaNexServer) that the settings ICSyncServiceUrl, ICSyncPublicKey, UpdateServerUrl and
    /// UpdateServerPublicKey point at.</summary>
    public class SyncJobTests
    {
        /// <summary>
        /// Logs in with whatever the login screen holds; no password is typed.
        /// </summary>
        const string Login = "until Login\nclick btnLOGLogin\nwait 2500\n";
        /// <summary>
        /// Drawer entry 16 opens the sync screen after a confirmation accepted with "dialog
        /// positive".
        /// </summary>
        const string SeldaNex = "item left_drawer 16\nwait 2000\ndialog positive\nwait 1500\n";

        /// <summary>
        /// Builds the service sign-in steps and ends with a 2.5 s wait for the reply.
        /// </summary>
        static string SignIn(string email, string password)
        {
            return "type txtSyncEmail " + email + "\ntype txtSyncPassword " + password + "\nclick btnLogin\nwait 2500\n";
        }

        [Fact]
        public void FirstSignInOpensTheAccountsGroupsAndAfterLogoutAWrongPasswordShowsTheProgramsMessage()
        {
            // The using block ends the server when the test is done.
            using (var server = new SeldaNexStandIn())
            {
                // Prepare readies the folder for this server and returns its path.
                string shop = server.Prepare(AppHost.Shop());
                string output = AppHost.Run(shop, Login + SeldaNex + SignIn("owner@shop.test", "secret1") +
                    "menu mnuLogout\nwait 2500\n" + SignIn("owner@shop.test", "wrong"));

                // Positions are kept so the later failure is searched only after the management
                // list; the new account shows its e-mail as the group name and no databases.
                int manage = output.IndexOf("== LanviTia.Activities.SyncManage", StringComparison.Ordinal);
                Assert.True(manage > 0, output);
                Assert.Contains("textView1 \"owner@shop.test\" | textView3 \"No databases\"", output.Substring(manage));
                // Searching from manage requires the sign-in screen to come back after logout.
                int again = output.IndexOf("== LanviTia.Activities.SyncUserLogin", manage, StringComparison.Ordinal);
                Assert.True(again > manage, output);
                Assert.Contains("toast: \"Login failed! Please check your e-mail and password.\"", output.Substring(again));
            }
        }

        [Fact]
        public void TheGroupIsRenamedInSeldaNex()
        {
            using (var server = new SeldaNexStandIn())
            {
                string shop = server.Prepare(AppHost.Shop());
                // A long press opens the group's menu, and "dialog 0" takes its first action. The
                // rename box is found by its current text, the account e-mail, and "Shops" is
                // typed into it.
                string output = AppHost.Run(shop, Login + SeldaNex + SignIn("rename@shop.test", "secret1") +
                    "longitem livBaseList 0\ndialog 0\ntype \"rename@shop.test\" Shops\ndialog positive\nwait 2500");

                Assert.Contains("textView1 \"Shops\" | textView3 \"No databases\"", output);
                // The server's store holds the renamed group as JSON.
                Assert.Contains("\"Name\": \"Shops\"", server.Store());
            }
        }

        [Fact]
        public void ALicenceCodeTheServiceRefusesShowsTheProgramsMessage()
        {
            using (var server = new SeldaNexStandIn())
            {
                string shop = server.Prepare(AppHost.Shop());
                // List entry 1 opens licensing, where the typed code is sent and refused.
                string output = AppHost.Run(shop, Login + SeldaNex + SignIn("licence@shop.test", "secret1") +
                    "item livBaseList 1\nwait 1500\nmenu mnuiAddLicense\ntype txtLicenseCode ABCDE-12345-XYZ\ndialog positive\nwait 3000");

                int licensing = output.IndexOf("== LanviTia.Activities.Licensing", StringComparison.Ordinal);
                Assert.True(licensing > 0, output);
                Assert.Contains("toast: \"There was an error while adding the license! Please try again later.\"", output.Substring(licensing));
                // The server log shows the activation call was made, so the message follows the
                // service's refusal.
                Assert.Contains("Manage.asmx/ActivateLicenseByCode", server.Output);
            }
        }

        [Fact]
        public void TheStartSendsTheInstalledLicencesToTheUpdateServer()
        {
            using (var server = new SeldaNexStandIn())
            {
                string shop = server.Prepare(AppHost.Shop());
                string errors = Path.Combine(shop, "errors.log");
                // The log's text before the run is kept so only lines written by this start are
                // checked.
                string before = File.ReadAllText(errors);
                AppHost.Run(shop, "wait 3000");

                // The prepared folder has no licence files, so the server reports a count of 0.
                Assert.Contains("GetUpdates: the client has 0 licence file(s)", server.Output);
                Assert.DoesNotContain("UpdatesHelper", File.ReadAllText(errors).Substring(before.Length));
            }
        }

        /// <summary>Two requests with the same parameters while one session key lives go with IVs of their own, and
        /// a reply is read with its request's IV.</summary>
        [Fact]
        public void EachRequestIsEncryptedWithAnIVOfItsOwn()
        {
            // Both encryptions use the same parameters, so only the IV can make them differ.
            var pars = new Dictionary<string, string> { { "AccessToken", "token" } };
            byte[] first, second;
            SyncHelper.GetEncryptedIV(out first);
            SyncHelper.GetEncryptedIV(out second);

            // Two IVs made one after the other must differ.
            Assert.NotEqual(first, second);
            // The same parameters under different IVs must give different bytes; the arrays are
            // compared by content.
            Assert.NotEqual(SyncHelper.GetEncryptedParams(pars, first), SyncHelper.GetEncryptedParams(pars, second));
            // Decrypting with the request's own IV gives back the parameters as JSON.
            Assert.Equal("{\"AccessToken\":\"token\"}", SyncHelper.GetDecryptedString(SyncHelper.GetEncryptedParams(pars, first), first));
        }

        /// <summary>
        /// Creates group Shops with this database named till1, then waits 6 s for the upload.
        /// </summary>
        const string CreateGroup = "click btnFab\ntype txtGroup Shops\ntype txtDatabase till1\ndialog positive\nwait 6000\n";

        [Fact]
        public void ANewGroupTakesThisDatabaseAsItsReplicaWhichSendsItsRows()
        {
            using (var server = new SeldaNexStandIn())
            {
                string shop = server.Prepare(AppHost.Shop());
                string output = AppHost.Run(shop, Login + SeldaNex + SignIn("group@shop.test", "secret1") + CreateGroup);

                // The list shows the group with one database, marked as the current group.
                Assert.Contains("textView1 \"Shops\" | textView3 \"1 database\" | textView2 \"current group\"", AppHost.After(output, "wait 6000"));
                Assert.Contains("Replica till1 sent all its", server.Output);
                // The replica id saved in Configuration must manage object row 1 and appear in the
                // server's store.
                string replica = (string)AppHost.Scalar(shop, "SELECT ConfigurationValue FROM Configuration WHERE ConfigurationKey = 'ICReplicaId'");
                Assert.Equal(replica, AppHost.Scalar(shop, "SELECT ManagingReplicaID FROM objects WHERE ID = 1"));
                Assert.Contains("\"Id\": \"" + replica + "\"", server.Store());
            }
        }

        [Fact]
        public void AnItemSavedInOneReplicaReachesTheOtherThroughBackgroundSync()
        {
            using (var server = new SeldaNexStandIn())
            {
                string shop = server.Prepare(AppHost.Shop());
                AppHost.Run(shop, Login + SeldaNex + SignIn("sync@shop.test", "secret1") + CreateGroup);
                // The second device joins the group with a new database restored from SeldaNex.
                string second = AppHost.NewDataFolder();
                server.Prepare(second);
                // Restores shop2 from the service: sign in, confirm with menu_ok, and allow 10 s
                // for the restore.
                AppHost.Run(second, "until NewDatabase\ntype txtNewDatabaseName shop2\ncheck rbnRestoreFromSeldaNex\nclick btnNewDatabaseOK\nwait 1500\ndialog positive\nwait 1500\n" +
                    SignIn("sync@shop.test", "secret1") + "menu menu_ok\nwait 10000");

                // Tea with code T1 is saved in the first replica; the last wait gives background
                // sync time to send it.
                AppHost.Run(shop, Login + "item left_drawer 9\nuntil ChooseEditItems\nwait 1000\nclick btnFab\nuntil EditNewItem\ntype txtCode T1\ntype txtName Tea\n" +
                    "type txtMesUnit pcs\ntype txtRegularPrice 2.40\nmenu Save\nuntil ChooseEditItems\nwait 3000");
                // The second replica logs in and waits 5 s for sync before listing items.
                string output = AppHost.Run(second, "until Login\nclick btnLOGLogin\nwait 5000\nitem left_drawer 9\nuntil ChooseEditItems\nwait 1000\nscreen");

                // The list row shows name, code and "quantity x price", here 0 x 2.40.
                Assert.Contains("text1 \"Tea\" | text2 \"T1\" | text3 \"0 x 2.40\"", AppHost.After(output, "screen"));
                // Both databases hold the same ItemId, so the row was copied, not created again.
                Assert.Equal(AppHost.Scalar(shop, "SELECT ItemId FROM goods WHERE ItemName = 'Tea'"), AppHost.Scalar(second, "SELECT ItemId FROM goods WHERE ItemName = 'Tea'", "shop2.db3"));
            }
        }

        [Fact]
        public void APurchaseAndASaleMadeInOneReplicaReachTheOtherThroughBackgroundSyncWithTheStockMoved()
        {
            using (var server = new SeldaNexStandIn())
            {
                string shop = server.Prepare(AppHost.Shop());
                AppHost.Run(shop, Login + SeldaNex + SignIn("stock@shop.test", "secret1") + CreateGroup);
                string second = AppHost.NewDataFolder();
                server.Prepare(second);
                AppHost.Run(second, "until NewDatabase\ntype txtNewDatabaseName shop2\ncheck rbnRestoreFromSeldaNex\nclick btnNewDatabaseOK\nwait 1500\ndialog positive\nwait 1500\n" +
                    SignIn("stock@shop.test", "secret1") + "menu menu_ok\nwait 10000");

                // A new item Apple, a purchase of 2 (the item put on the purchase grid), then a sale of 1 paid in cash.
                AppHost.Run(shop, Login + "item left_drawer 9\nuntil ChooseEditItems\nwait 1000\nclick btnFab\nuntil EditNewItem\ntype txtName Apple\n" +
                    "type txtMesUnit pcs\ntype txtRegularPrice 2.50\nmenu Save\nuntil ChooseEditItems\nwait 1000\n" +
                    "item left_drawer 1\nwait 2500\nitem android:list 0\nwait 2500\nitem android:list 0\nwait 2500\nlongclick \"\"\ndialog 0\nwait 2000\nitem livBaseList 0\nwait 1500\n" +
                    "click \"Apple\\n0.00\"\nwait 800\nclick \"Apple\\n0.00\"\nwait 800\nmenu btnFinish\nwait 2000\n" +
                    "item left_drawer 0\nuntil OperationSale\nwait 3000\nclick \"Apple\\n2.50\"\nwait 1500\nmenu btnFinish\nwait 2500\ndialog positive\nwait 4000");
                string output = AppHost.Run(second, "until Login\nclick btnLOGLogin\nwait 5000\nitem left_drawer 9\nuntil ChooseEditItems\nwait 1000\nscreen");

                // The second replica's list shows 1 x 2.50, that is 2 bought minus 1 sold; text2
                // is empty because no code was typed.
                Assert.Contains("text1 \"Apple\" | text2 \"\" | text3 \"1 x 2.50\"", AppHost.After(output, "screen"));
                // group_concat joins "type|quantity" for Apple's operation rows, ordered by type,
                // so the purchase of 2.0 and the sale of 1.0 both arrived.
                Assert.Equal("143|2.0,171|1.0", AppHost.Scalar(second, "SELECT group_concat(OperationType || '|' || OperationDetailQuantity) FROM " +
                    "(SELECT o.OperationType, o.OperationDetailQuantity FROM Operations o JOIN goods i ON i.ItemId = o.ItemId WHERE i.ItemName = 'Apple' ORDER BY o.OperationType)", "shop2.db3"));
            }
        }
    }
}
