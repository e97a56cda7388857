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
    /// <summary>The SeldaNex stand-in on a free port, keeping its store in a file, and the settings that point an
    /// app's data folder at it.</summary>
    sealed class SeldaNexStandIn : IDisposable
    {
        readonly StringBuilder output = new StringBuilder();
        readonly string folder = AppHost.NewDataFolder();
        readonly int port;
        Process process;

        public SeldaNexStandIn()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Directory.CreateDirectory(folder);
            Start();
        }

        public string Url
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
