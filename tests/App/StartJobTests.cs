/*
 * Drives the app host with scripted text commands and checks three things: the screen transcript
 * it prints, the shared preferences XML, and the SQLite files left in a data folder. Each test
 * gets a fresh folder from AppHost.Shop and runs one or more scripts against it. The transcript is
 * then sliced at the echoed "> command" lines with Between or AppHost.After before asserting.
 * Several tests run the host twice on one folder, so the second run reads what the first one
 * wrote. One test starts the host process itself so it can swap the database file while the app
 * waits.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;
using Xunit;

namespace Tests.App
{
    /// <summary>The start and session jobs: databases, lost connection, login and password checks, price checker, settings,
    /// database and autosave export/import, about.</summary>
    public class StartJobTests
    {

        /// <summary>The output from the command up to the next one given.</summary>
        static string Between(string output, string command, string next)
        {
            // Each command is echoed with a "> " prefix, so matching that prefix finds the
            // command's own echo rather than the same text on a screen; Ordinal avoids culture
            // rules.
            int at = output.IndexOf("> " + command, StringComparison.Ordinal);
            // The search starts after at, so next must come later; if command is missing, at is -1
            // and the assert below fails. Example: "> a\nx\n> b" with a and b gives at 0 and end
            // 6, returning "> a\nx\n". A repeated command matches its first echo.
            int end = output.IndexOf("> " + next, at + 1, StringComparison.Ordinal);
            // The whole transcript is the failure message, so it shows when the slice cannot be
            // found.
            Assert.True(at >= 0 && end > at, output);
            return output.Substring(at, end - at);
        }

        /// <summary>
        /// Tests look in this file for the DbDatabase entry that names the chosen database.
        /// </summary>
        static string Preferences(string data)
        {
            return File.ReadAllText(Path.Combine(data, "shared_prefs", "lanvitia.app_preferences.xml"));
        }

        /// <summary>Makes an item with a barcode on the item screen (drawer "Items") after login.</summary>
        const string NewCola = "item left_drawer 9\nwait 1500\nclick btnFab\nwait 1000\ntype txtName Cola\ntype txtBarCode1 4001234567890\n" +
            "type txtMesUnit pcs\ntype txtRegularPrice 2.50\nmenu Save\nwait 1500\n";

        /// <summary>
        /// Creates a second database from the sample restaurant template, names its workstation and
        /// sells one item in it, then restarts and picks the first database from the list.
        /// </summary>
        [Fact]
        public void ASampleRestaurantDatabaseIsAddedAndEitherDatabaseIsChosenAfterARestart()
        {
            string data = AppHost.Shop();
            // "until NAME" waits for that screen and "wait" pauses in milliseconds; mnuDone on the
            // workstation chooser returns to login, and list entry 5 opens a table sale.
            string output = AppHost.Run(data, "until Login\nmenu MenuLOGChangeDatabase\nwait 1500\nclick btnFab\nwait 1000\n" +
                "type txtNewDatabaseName cafe\ncheck rbnSampleRestaurant\nclick btnNewDatabaseOK\nuntil ChooseWorkstation\n" +
                "type txtCreateNew till2\nmenu mnuDone\nuntil Login\nwait 3000\nclick btnLOGLogin\nwait 3000\nitem android:list 5\nwait 3000\n" +
                "click \"Beer\"\nwait 2000\nclick \"heineken\\n0.00\"\nwait 1500\nmenu btnFinish\nwait 2500\ndialog positive\nwait 8000");

            // Returning to login after mnuDone, with DbDatabase set to cafe, shows the new
            // database became the current one.
            Assert.Contains("== LanviTia.Activities.Login", AppHost.After(output, "menu mnuDone"));
            Assert.Contains("<string name=\"DbDatabase\">cafe</string>", Preferences(data));
            // The sample restaurant's touch-screen layout: its item groups and tables.
            string layout = (string)AppHost.Scalar(data, "SELECT CAST(Data AS TEXT) FROM CustomConfig WHERE Category = 'touchscreenentities'", "cafe.db3");
            Assert.Contains("\"Name\":\"Alcoholic\"", layout);
            // Scalar returns the first row's value, here the name typed as txtCreateNew.
            Assert.Equal("till2", AppHost.Scalar(data, "SELECT WorkstationName FROM Workstations", "cafe.db3"));
            // Its tables, customers and items are in the database: table "3" opens a sale for customer "307", and a beer is sold.
            Assert.DoesNotContain("The selected location cannot be found!", output);
            Assert.Contains("== LanviTia.Activities.OperationSale \"Sale\" / \"3\"", AppHost.After(output, "item android:list 5"));
            // SQLite integers come back as long, hence 7L.
            Assert.Equal(7L, AppHost.Scalar(data, "SELECT ItemId FROM Operations WHERE PartnerId = 307", "cafe.db3"));

            // Second run on the same folder: the database list is opened from login and entry 1 is
            // chosen.
            output = AppHost.Run(data, "until Login\nmenu MenuLOGChangeDatabase\nwait 1500\nitem livBaseList 1\nwait 3000");

            // Both databases are listed, cafe at index 0 and shop at index 1, so picking index 1
            // switches back to shop, as the preference then shows.
            string list = AppHost.After(output, "menu MenuLOGChangeDatabase");
            Assert.Contains("[0] \"cafe\"", list);
            Assert.Contains("[1] \"shop\"", list);
            Assert.Contains("== LanviTia.Activities.Login", AppHost.After(output, "item livBaseList 1"));
            Assert.Contains("<string name=\"DbDatabase\">shop</string>", Preferences(data));
        }

        /// <summary>
        /// Sets the stored database version to 0 and drops a table, so the next start has to run
        /// the upgrade.
        /// </summary>
        [Fact]
        public void ADatabaseOfAnOlderVersionIsUpgradedOnTheUpgradeScreenAndThenReachesLogin()
        {
            string data = AppHost.Shop();
            using (var db = new SqliteConnection("Data Source=" + Path.Combine(data, "shop.db3")))
            {
                db.Open();
                // Both statements run in one command; the test expects the upgrade to write
                // version "1" and create the table again.
                using (var command = new SqliteCommand("UPDATE Configuration SET ConfigurationValue = '0' WHERE ConfigurationKey = 'DatabaseVersion'; DROP TABLE PriceRuleUsages", db))
                    command.ExecuteNonQuery();
            }

            string output = AppHost.Run(data, "until DBUpgrade\nuntil Login");

            // The upgrade screen came (the host says when it does not); it may be gone by the time the screen is printed.
            Assert.DoesNotContain("! DBUpgrade did not come on screen", output);
            Assert.Contains("== LanviTia.Activities.Login", AppHost.After(output, "until Login"));
            // ConfigurationValue is compared as the text "1", while COUNT(*) comes back as a long.
            Assert.Equal("1", AppHost.Scalar(data, "SELECT ConfigurationValue FROM Configuration WHERE ConfigurationKey = 'DatabaseVersion'"));
            Assert.Equal(1L, AppHost.Scalar(data, "SELECT COUNT(*) FROM sqlite_master WHERE name = 'PriceRuleUsages'"));
        }

        /// <summary>
        /// Overwrites the database file, checks the error screen and a failed retry, then restores
        /// the file and retries successfully.
        /// </summary>
        [Fact]
        public void AnUnreachableDatabaseShowsTheErrorScreenAndRetryConnectsOnceItIsBack()
        {
            string data = AppHost.Shop();
            string file = Path.Combine(data, "shop.db3");
            // The original bytes are kept in memory to be written back later.
            byte[] database = File.ReadAllBytes(file);
            // 8192 'x' bytes replace the file, so it no longer opens as a database.
            File.WriteAllBytes(file, Encoding.ASCII.GetBytes(new string('x', 8192)));

            // The host is started by hand because its stdin must stay open between the two batches
            // of commands, while the file is restored in between.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppHost.Repo, "stubs/AndroidHost/bin/Debug/net48/AndroidHost.exe") + "\" --files \"" + data + "\"")
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            var output = new StringBuilder();
            using (var host = Process.Start(start))
            {
                // Output events arrive on another thread, so appending is locked.
                host.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
                host.BeginOutputReadLine();
                // The first batch ends with "screen", whose echo marks that the failed retry is
                // over.
                host.StandardInput.Write("until DBConnectError\nclick btnRetry\nwait 2000\nscreen\n");
                host.StandardInput.Flush();
                // Polls every 100 ms, at most 600 times (about 60 s), for that echo before
                // restoring the file.
                for (int i = 0; i < 600 && !output.ToString().Contains("> screen"); i++)
                    Thread.Sleep(100);

                File.WriteAllBytes(file, database);
                host.StandardInput.Write("click btnRetry\nwait 3000\nquit\n");
                // Closing stdin after "quit" ends the script input.
                host.StandardInput.Close();
                // Waits up to 120 s and then kills the host; the untimed WaitForExit also lets the
                // redirected output finish.
                if (!host.WaitForExit(120000))
                    host.Kill();
                host.WaitForExit();
            }

            string text = output.ToString();
            string broken = Between(text, "until DBConnectError", "click btnRetry");
            Assert.Contains("== LanviTia.Activities.DBConnectError", broken);
            Assert.Contains("lblMessage TextView \"The connection with database was interrupted!\"", broken);
            // The screen printed after the first retry is still the error screen, since the file
            // was broken then.
            Assert.Contains("== LanviTia.Activities.DBConnectError", AppHost.After(text, "screen"));
            // "wait 3000" is only in the second batch, so this checks the retry made after the
            // restore.
            Assert.Contains("== LanviTia.Activities.Login", AppHost.After(text, "wait 3000"));
        }

        /// <summary>
        /// A wrong password shows the refusal toast, opens no sale and adds one "Login failed" row
        /// to ApplicationLog.
        /// </summary>
        [Fact]
        public void AWrongPasswordIsRefusedWithTheProgramsMessageAndLogged()
        {
            string data = AppHost.Shop();
            string output = AppHost.Run(data, "until Login\ntype txtLOGPassword nope\nclick btnLOGLogin\nwait 1500");

            string after = AppHost.After(output, "click btnLOGLogin");
            Assert.Contains("toast: \"Invalid user name or password!\"", after);
            Assert.DoesNotContain("== LanviTia.Activities.OperationSale", after);
            Assert.Equal(1L, AppHost.Scalar(data, "SELECT COUNT(*) FROM ApplicationLog WHERE AppLogMessage LIKE 'Login failed%'", "shop.db3"));
        }

        /// <summary>
        /// Export and import both ask for the password again. A wrong one is refused and an empty
        /// one is accepted.
        /// </summary>
        [Fact]
        public void TheOwnerConfirmsThePasswordToExportTheDatabaseAndToImportAnother()
        {
            string data = AppHost.Shop();
            // A copy of shop.db3 named cafe.bin is placed in Download for the import picker to
            // choose.
            Directory.CreateDirectory(Path.Combine(data, "Download"));
            File.Copy(Path.Combine(data, "shop.db3"), Path.Combine(data, "Download", "cafe.bin"));

            // A bare "pick" accepts the file name the picker proposes, and "pick cafe.bin" chooses
            // that file; the export's second password try types an empty string.
            string output = AppHost.LoggedIn(data, "item left_drawer 15\nwait 1500\n" +
                "click lblSaveToStorage\nwait 1500\ntype txtLOGPassword nope\nclick btnLOGLogin\nwait 1000\ntype txtLOGPassword \"\"\nclick btnLOGLogin\nwait 1500\npick\nwait 1500\n" +
                "click lblLoadFromStorage\nwait 1500\nclick btnLOGLogin\nwait 1500\npick cafe.bin\nwait 2000");

            string confirm = AppHost.After(output, "click lblSaveToStorage");
            Assert.Contains("== LanviTia.Activities.Login \"Confirm Your Password\"", confirm);
            // The refusal toast must appear between the wrong try and the empty one.
            Assert.Contains("toast: \"Invalid password!\"", Between(output, "type txtLOGPassword nope", "type txtLOGPassword \"\""));
            Assert.Contains("document picker (pick NAME | back): create \"shop.bin\"", confirm);
            // Scalar takes path parts after the query; here it opens the exported
            // Download/shop.bin as a database.
            Assert.Equal("Owner", AppHost.Scalar(data, "SELECT UserName FROM Users WHERE UserId = 1", "Download", "shop.bin"));

            Assert.Contains("toast: \"Database imported successfully!\"", AppHost.After(output, "pick cafe.bin"));
            // The imported file is found as cafe.db3 in the data folder.
            Assert.Equal("Owner", AppHost.Scalar(data, "SELECT UserName FROM Users WHERE UserId = 1", "cafe.db3"));
        }

        [Fact]
        public void TheAutosaveIsExportedAndImportedAndTheImportedSaleContinuesAfterLogin()
        {
            // The sale the owner lands on is auto-saved (every 10 s), then the autosave is exported.
            string first = AppHost.Shop();
            // (The shop's layout may not auto-choose the only location: then it and the partner are picked from the lists.)
            string output = AppHost.LoggedIn(first, "item android:list 0\nwait 2000\nitem android:list 0\nwait 2000\nuntil OperationSale\nwait 12000\nitem left_drawer 15\nwait 1500\n" +
                "click lblSaveAutoSaveToStorage\nwait 1500\nclick btnLOGLogin\nwait 1500\npick\nwait 1500");
            // A bare "pick" accepts the proposed autosave.json, written to the Download folder
            // read below.
            Assert.Contains("document picker (pick NAME | back): create \"autosave.json\"", AppHost.After(output, "click lblSaveAutoSaveToStorage"));
            string exported = File.ReadAllText(Path.Combine(first, "Download", "autosave.json"));
            Assert.Contains("\"ClassName\":\"Warehouse.Presentation.WbpSale\"", exported);

            // Another phone without "Auto select location" imports it: after the login the sale opens at once, continued.
            string second = AppHost.Shop();
            // The second folder receives the exported text in its own Download folder.
            Directory.CreateDirectory(Path.Combine(second, "Download"));
            File.WriteAllText(Path.Combine(second, "Download", "autosave.json"), exported);
            // Settings (drawer entry 14) turn off automatic location choice before the import; the
            // import goes back to login, where btnLOGLogin is clicked again.
            output = AppHost.LoggedIn(second, "item left_drawer 14\nwait 2000\nclick ctvAutoSelectLocation\nwait 500\nitem left_drawer 15\nwait 1500\n" +
                "click lblLoadAutoSaveFromStorage\nwait 1500\nclick btnLOGLogin\nwait 1500\npick autosave.json\nwait 2500\nclick btnLOGLogin\nwait 3000");

            string imported = AppHost.After(output, "pick autosave.json");
            Assert.Contains("toast: \"Autosave imported successfully!\"", imported);
            Assert.Contains("== LanviTia.Activities.Login", imported);
            Assert.Contains("== LanviTia.Activities.OperationSale", AppHost.After(imported, "click btnLOGLogin"));
            // No location chooser appears after that login, so the sale came from the autosave
            // rather than starting anew.
            Assert.DoesNotContain("== LanviTia.Activities.ChooseEditLocations", imported);
            // The timestamp pair is taken from the export. The prefix check makes sure the match
            // holds a filled value, and the same pair must be in the autosave.json the import
            // wrote to the data folder.
            string stamp = System.Text.RegularExpressions.Regex.Match(exported, "\"Timestamp\":\"[^\"]*\"").Value;
            Assert.StartsWith("\"Timestamp\":\"20", stamp);
            Assert.Contains(stamp, File.ReadAllText(Path.Combine(second, "autosave.json")));
        }

        /// <summary>
        /// The first run makes an item, shows the scan button in the price checker and picks the
        /// start page. The second run scans the item's barcode and an unknown one, then exits.
        /// </summary>
        [Fact]
        public void SettingsAreReadBackAfterARestartAndThePriceCheckerFindsAnItemByItsBarcodeAndAsksALoginToExit()
        {
            string data = AppHost.Shop();
            // "dialog 0" picks the first choice of the start page list, which settings later show
            // as Price Checker.
            AppHost.LoggedIn(data, NewCola + "item left_drawer 14\nwait 2000\nclick ctvShowScanBarcodeInPriceChecker\nwait 500\n" +
                "click lilStartupPage\nwait 1000\ndialog 0\nwait 1000");

            // "camera CODE" sets what the following btnScan reads; "back" returns to the checker
            // between scans.
            string output = AppHost.LoggedIn(data, "camera 4001234567890\nclick btnScan\nwait 2000\nback\nwait 1000\n" +
                "camera 999\nclick btnScan\nwait 2000\nback\nwait 1000\nclick btnExit\nwait 1500\nclick btnLOGLogin\nwait 1500\nitem left_drawer 14\nwait 2000");

            // The slice before the first scan is the screen the app started on after login.
            string checker = Between(output, "wait 2500", "camera 4001234567890");
            Assert.Contains("== LanviTia.Activities.PriceChecker", checker);
            Assert.Contains("btnScan Button \"Scan using camera\"", checker);
            // The button is printed without the "(gone)" mark, so the saved setting took effect.
            Assert.DoesNotContain("btnScan Button \"Scan using camera\" (gone)", checker);
            string found = Between(output, "camera 4001234567890", "camera 999");
            Assert.Contains("== LanviTia.Activities.ItemInfo", found);
            Assert.Contains("lblItemName TextView \"Cola\"", found);
            Assert.Contains("lblPrice TextView \"2.50\"", found);
            Assert.Contains("== LanviTia.Activities.ItemNotFound", Between(output, "camera 999", "click btnExit"));
            // Leaving the kiosk asks for a login first.
            Assert.Contains("== LanviTia.Activities.Login", Between(output, "click btnExit", "item left_drawer 14"));
            // Settings reopened at the end show both values read back after the restart.
            string settings = AppHost.After(output, "item left_drawer 14");
            Assert.Contains("ctvShowScanBarcodeInPriceChecker CheckedTextView [x]", settings);
            Assert.Contains("lblStartupPageValue TextView \"Price Checker\"", settings);
        }

        /// <summary>
        /// The about screen shows the product name and version, and tapping the company row sends a
        /// view intent outside the app.
        /// </summary>
        [Fact]
        public void AboutShowsTheProductAndVersionAndOpensTheCompanySite()
        {
            string output = AppHost.LoggedIn("item left_drawer 17\nwait 1500\nclick lilCompany");

            string about = AppHost.After(output, "item left_drawer 17");
            Assert.Contains("lblProductName TextView \"MineLor Android Universal\"", about);
            Assert.Contains("lblVersion TextView \"23.5.9.1\"", about);
            // Only the start of the intent's data is matched.
            Assert.Contains("intent (outside the app): Intent { act=android.intent.action.VIEW dat=https://examplesoftware.example", AppHost.After(output, "click lilCompany"));
        }
    }
}
