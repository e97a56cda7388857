using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

namespace Tests.App
{
    /// <summary>Runs the app in the Android host stand-in with console commands and returns what the screens showed.</summary>
    public static class AppHost
    {
        public static readonly string Repo = FindRepo();

        static readonly Lazy<string> shop = new Lazy<string>(CreateShop);

        static string FindRepo()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
                dir = dir.Parent;
            return dir.FullName;
        }

        public static string NewDataFolder()
        {
            return Path.Combine(Path.GetTempPath(), "lanvitia-app-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>Starts the app on the data folder, types the commands and returns the output once it has ended.</summary>
        public static string Run(string data, string commands, IDictionary<string, string> settings = null)
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(Repo, "stubs/AndroidHost/bin/Debug/net48/AndroidHost.exe") + "\" --files \"" + data + "\"")
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            if (settings != null)
                foreach (var setting in settings)
                    start.EnvironmentVariables[setting.Key] = setting.Value;
            using (var host = Process.Start(start))
            {
                host.StandardInput.Write(commands + "\nquit\n");
                host.StandardInput.Close();
                string output = host.StandardOutput.ReadToEnd();
                if (!host.WaitForExit(120000))
                    host.Kill();
                return output;
            }
        }

        /// <summary>A data folder holding a database "shop" made by a new user on workstation "till1", copied for the caller.
        /// The app starts on it at the login screen.</summary>
        public static string Shop()
        {
            string data = NewDataFolder();
            Copy(shop.Value, data);
            return data;
        }

        /// <summary>Like <see cref="Shop"/>, and logs in as the owner with <paramref name="then"/> as the next commands.</summary>
        public static string LoggedIn(string then, IDictionary<string, string> settings = null)
        {
            return LoggedIn(Shop(), then, settings);
        }

        /// <summary>Logs in as the owner on the data folder (one from <see cref="Shop"/>) with <paramref name="then"/> as the next commands.</summary>
        public static string LoggedIn(string data, string then, IDictionary<string, string> settings = null)
        {
            return Run(data, "until Login\nclick btnLOGLogin\nwait 2500\n" + then, settings);
        }

        static string CreateShop()
        {
            string data = NewDataFolder();
            Run(data, "until NewDatabase\ntype txtNewDatabaseName shop\nclick btnNewDatabaseOK\nuntil ChooseWorkstation\n" +
                "type txtCreateNew till1\nmenu mnuDone\nuntil Login\nwait 3000");
            return data;
        }

        public static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from))
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }

        /// <summary>The first value the query gives on the data folder's database (shop.db3, or the file named).</summary>
        public static object Scalar(string data, string sql, params string[] file)
        {
            string path = Path.Combine(data, file.Length == 0 ? "shop.db3" : Path.Combine(file));
            using (var connection = new SqliteConnection("Data Source=" + path))
            {
                connection.Open();
                using (var command = new SqliteCommand(sql, connection))
                    return command.ExecuteScalar();
            }
        }

        /// <summary>The output from the last time the command was given (up to the next <paramref name="until"/> command).</summary>
        public static string After(string output, string command, string until = null)
        {
            int at = output.LastIndexOf("> " + command, StringComparison.Ordinal);
            Assert.True(at >= 0, output);
            int end = until == null ? -1 : output.IndexOf("> " + until, at, StringComparison.Ordinal);
            return end < 0 ? output.Substring(at) : output.Substring(at, end - at);
        }
    }
}
