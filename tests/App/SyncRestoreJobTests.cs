using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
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
        static string GroupWithCola(SeldaNex seldaNex)
        {
            string shop = seldaNex.Prepare(AppHost.Shop());
            seldaNex.Run(shop, "until Login\nclick btnLOGLogin\nuntil OperationSale\nwait 1500\nlongclick \"\"\nwait 1000\ndialog 0\nuntil ChooseEditItems\nclick btnFab\nuntil EditNewItem\n" +
                "type txtCode C1\ntype txtName Cola\ntype txtMesUnit pcs\ntype txtRegularPrice 2.50\ncheck chkNonInventory\nmenu Save\nuntil ChooseEditItems\nwait 1000\nitem livBaseList 0\nuntil OperationSale\nwait 1000\n" +
                "click \"Cola\\n2.50\"\nwait 1000\nmenu btnFinish\nwait 1500\ndialog positive\nwait 3000\n" +
                SeldaNexFromDrawer + SignIn(Owner) + "click btnFab\nwait 500\ntype txtGroup Shops\ndialog positive\nwait 4000");
            Assert.Contains("sent all its", seldaNex.Output);
            return shop;
        }

        /// <summary>From a new user's first start: New Database, "Restore from SeldaNex", sign in, the group, Save.</summary>
        static string Restore(string name)
        {
            return "until NewDatabase\ntype txtNewDatabaseName " + name + "\ncheck rbnRestoreFromSeldaNex\nclick btnNewDatabaseOK\nwait 2000\ndialog positive\nwait 1500\n" +
                SignIn(Owner) + "menu menu_ok\nwait 6000\n";
        }

        [Fact]
        public void ADatabaseRestoredFromTheGroupGetsItsDataAndReachesLogin()
        {
            using (var seldaNex = new SeldaNex())
            {
                GroupWithCola(seldaNex);
                string data = seldaNex.Prepare(AppHost.NewDataFolder());
                string output = seldaNex.Run(data, Restore("till2") + "dialog positive\nwait 3000");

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
            using (var seldaNex = new SeldaNex())
            {
                GroupWithCola(seldaNex);
                string data = seldaNex.Prepare(AppHost.NewDataFolder(), "ICInitialDownloadTimeout", "0");
                string output = seldaNex.Run(data, Restore("till2") + "wait 3000\ndialog positive\nwait 3000");

                Assert.Contains("message: \"The database was created successfully. Not all mandatory information was synchronized from SeldaNex! The download will be restarted the next time you try to login to that database.\"", output);
                Assert.Contains("== LanviTia.Activities.Login", AppHost.After(output, "dialog positive"));
                Assert.Equal("Default,Cola", AppHost.Scalar(data, "SELECT group_concat(ItemName) FROM (SELECT ItemName FROM goods ORDER BY ItemId)", "till2.db3"));
            }
        }

        [Fact]
        public void ASaleAtALocationSeldaNexManagesIsAnnulledBySeldaNex()
        {
            using (var seldaNex = new SeldaNex())
            {
                string shop = GroupWithCola(seldaNex);
                seldaNex.ManageLocationInPortal(1);
                seldaNex.Run(shop, "until Login\nclick btnLOGLogin\nuntil OperationSale\nwait 5000");
                string output = seldaNex.Run(shop, "until Login\nclick btnLOGLogin\nuntil OperationSale\nitem left_drawer 8\nuntil ReportsList\nitem livBaseList 0\nuntil ReportFilter\n" +
                    "click btnRunReport\nuntil ReportResult\nlongitem livBaseList 0\nwait 500\ndialog 0\nwait 500\ndialog positive\nwait 2000\ndialog positive\nwait 5000");

                Assert.Contains("message: \"This sale is made from a location managed by SeldaNex. Do you want to login to SeldaNex and request for annullment?\"", output);
                Assert.Contains("message: \"The operation completed successfully. The updated information will be synchronized from SeldaNex shortly.\"", output);
                Assert.Contains("Operation 171 No. 1 of group Shops annulled (1 lines)", seldaNex.Output);
                Assert.Equal(0L, AppHost.Scalar(shop, "SELECT COUNT(*) FROM operations WHERE OperationType = 171"));
            }
        }

        /// <summary>The SeldaNex stand-in on a free port, keeping its store in a file, and the settings that point an
        /// app's data folder at it.</summary>
        sealed class SeldaNex : IDisposable
        {
            readonly StringBuilder output = new StringBuilder();
            readonly string folder = AppHost.NewDataFolder();
            readonly int port;
            Process process;

            public SeldaNex()
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                Directory.CreateDirectory(folder);
                Start();
            }

            string Url
            {
                get { return "http://127.0.0.1:" + port; }
            }

            public string StoreFile
            {
                get { return Path.Combine(folder, "store.json"); }
            }

            public void Start()
            {
                var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppHost.Repo, "stubs/SeldaNexServer/bin/Debug/net48/SeldaNexServer.exe") +
                    "\" --port " + port + " --data \"" + StoreFile + "\" --public-key-out \"" + Path.Combine(folder, "public.xml") + "\"")
                { UseShellExecute = false, RedirectStandardOutput = true };
                process = Process.Start(start);
                var listening = new System.Threading.ManualResetEventSlim();
                process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); if (e.Data != null && e.Data.Contains("listening")) listening.Set(); };
                process.BeginOutputReadLine();
                Assert.True(listening.Wait(20000), "The SeldaNex stand-in did not start: " + Output);
            }

            public void Stop()
            {
                try
                {
                    process.Kill();
                    process.WaitForExit(10000);
                }
                catch (InvalidOperationException)
                {
                }
            }

            public string Output
            {
                get { lock (output) return output.ToString(); }
            }

            /// <summary>Points the data folder's settings at the stand-in (making the settings file for a new folder), with the
            /// further settings given as name, value.</summary>
            public string Prepare(string data, params string[] settings)
            {
                string prefs = Path.Combine(data, "shared_prefs", "lanvitia.app_preferences.xml");
                Directory.CreateDirectory(Path.GetDirectoryName(prefs));
                var map = File.Exists(prefs) ? XDocument.Load(prefs) : new XDocument(new XElement("map"));
                string key = File.ReadAllText(Path.Combine(folder, "public.xml"));
                Set(map, "ICSyncServiceUrl", Url + "/Api/SyncPoll.asmx");
                Set(map, "ICSyncPublicKey", key);
                Set(map, "UpdateServerUrl", Url + "/Admin/UpdateServer.asmx");
                Set(map, "UpdateServerPublicKey", key);
                for (int i = 0; i + 1 < settings.Length; i += 2)
                    Set(map, settings[i], settings[i + 1]);
                map.Save(prefs);
                return data;
            }

            static void Set(XDocument map, string name, string value)
            {
                map.Root.Elements("string").Where(e => (string)e.Attribute("name") == name).Remove();
                map.Root.Add(new XElement("string", new XAttribute("name", name), value));
            }

            /// <summary>Like AppHost.Run, but ends the host once it has taken "quit" (the app's sync threads keep it).</summary>
            public string Run(string data, string commands)
            {
                var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppHost.Repo, "stubs/AndroidHost/bin/Debug/net48/AndroidHost.exe") + "\" --files \"" + data + "\"")
                { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
                using (var host = Process.Start(start))
                {
                    host.StandardInput.Write(commands + "\nquit\n");
                    host.StandardInput.Close();
                    var screens = new StringBuilder();
                    string line;
                    while ((line = host.StandardOutput.ReadLine()) != null && line != "> quit")
                        screens.AppendLine(line);
                    if (!host.WaitForExit(3000))
                        host.Kill();
                    return screens.ToString();
                }
            }

            /// <summary>What the SeldaNex portal does when a location is handed to SeldaNex, which the client has no call for:
            /// on the stopped stand-in's store file, the group's "objects" row gets the SeldaNex replica id
            /// (ReplicaDescription.SeldaNexReplicaId) as its manager, and the change is logged for the group's replicas.</summary>
            public void ManageLocationInPortal(long locationId)
            {
                const string seldaNexReplica = "917819ca-8877-4264-8b37-5b942095c704";
                Stop();
                var store = JObject.Parse(File.ReadAllText(StoreFile));
                var group = (JObject)store["Groups"][0];
                var row = (JObject)group["Snapshot"].First(s => (string)s["Key"] == "objects:" + locationId)["Entity"];
                row["Values"]["ManagingReplicaID"] = seldaNexReplica;
                var change = (JObject)row.DeepClone();
                change["ChangeType"] = (int)'U';
                group["Seq"] = (long)group["Seq"] + 1;
                ((JArray)group["Log"]).Add(new JObject { ["Seq"] = group["Seq"], ["Source"] = seldaNexReplica, ["Entity"] = change });
                File.WriteAllText(StoreFile, store.ToString());
                Start();
            }

            /// <summary>What the stand-in holds (its plain admin page).</summary>
            public string Store()
            {
                using (var client = new WebClient())
                    return client.DownloadString(Url + "/Admin/Store");
            }

            public void Dispose()
            {
                Stop();
            }
        }
    }
}
