using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;

namespace Warehouse.Data.SQLite
{
    /// <summary>
    /// Provider for SQLite database files (Mono.Data.Sqlite). Each database is one file
    /// "name.db3" in the data folder; there is no server or user.
    /// </summary>
    public class DataProvider : SQL.DataProvider
    {
        public const string FileExtension = ".db3";

        /// <summary>Folder that holds the database files.</summary>
        public string DataFolder { get; set; }

        /// <summary>Keeps the files in the folder the host gave StoragePaths (the app's files folder).</summary>
        public DataProvider()
            : this(StoragePaths.UserAppDataFolder ?? Environment.GetFolderPath(Environment.SpecialFolder.Personal))
        {
        }

        public DataProvider(string dataFolder)
        {
            DataFolder = dataFolder;
        }

        /// <summary>The name the program's settings give this provider.</summary>
        public override string TypeName => "Android.Data.SQLite.DataProvider";

        public override bool UsesServer => false;

        public override bool UsesServerPort => false;

        public override bool UsesUser => false;

        /// <summary>SQLite allows up to 999 parameters in one statement.</summary>
        public override int? MaxParams => 999;

        public override int MaxInsertedRows => 500;

        /// <summary>Full path of the file of the selected database.</summary>
        public string GetDataFile()
        {
            return GetDataFile(Database);
        }

        public string GetDataFile(string databaseName)
        {
            return Path.Combine(DataFolder ?? string.Empty, databaseName + FileExtension);
        }

        protected override DbConnection CreateConnection(string databaseName)
        {
            var file = GetDataFile(databaseName);
            if (!File.Exists(file))
                throw new FileNotFoundException("Database not found", file);

            return new SqliteConnection("Data Source=" + file + ";Version=3;Default Timeout=" + ConnectTimeout);
        }

        protected override void OnConnectionOpened(DbConnection conn)
        {
            using (var command = conn.CreateCommand())
            {
                command.CommandText = "PRAGMA foreign_keys = ON";
                command.ExecuteNonQuery();
            }
        }

        public override string[] GetAllTables()
        {
            return ExecuteList<string>("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%' ORDER BY name").ToArray();
        }

        public override System.Collections.Generic.List<string> GetAllColumns(string table)
        {
            var info = ExecuteDataTable("PRAGMA table_info(\"" + (table ?? string.Empty).Replace("\"", "\"\"") + "\")");
            return info.Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToString(r["name"], System.Globalization.CultureInfo.InvariantCulture)).ToList();
        }

        /// <summary>SQLite integers are 64 bit already: nothing to change.</summary>
        public override void ConvertTableForBigIds(string table, params string[] columns)
        {
        }

        public override string GetConcatStatement(params string[] expressions)
        {
            return "(" + string.Join(" || ", expressions) + ")";
        }

        public override string GetDatabaseVersion()
        {
            return ExecuteScalar<string>("SELECT sqlite_version()");
        }

        /// <summary>In a database provisioned for sync the insert triggers give the id and keep it in syncdata (LastAutoID).</summary>
        protected override string LastAutoIdStatement =>
            ExecuteScalar<long>("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = 'syncdata'") > 0
                ? "SELECT IFNULL((SELECT IntValue FROM syncdata WHERE Key = 'LastAutoID'), last_insert_rowid())"
                : "SELECT last_insert_rowid()";

        /// <summary>The triggers log no change while syncdata holds TrackingDisabled = 1.</summary>
        protected override void SetTrackingTriggers(bool enabled)
        {
            if (ExecuteScalar<long>("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = 'syncdata'") > 0)
                ExecuteNonQuery("INSERT OR REPLACE INTO syncdata ( Key, IntValue ) VALUES ( 'TrackingDisabled', @value )", new DbParam("@value", enabled ? 0 : 1));
        }

        protected override string AutoIdColumnType => "INTEGER PRIMARY KEY AUTOINCREMENT";

        protected override string GetColumnType(Type type, int? size)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum || type == typeof(long) || type == typeof(int) || type == typeof(short) || type == typeof(byte) || type == typeof(bool))
                return "INTEGER";
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
                return "DOUBLE";
            if (type == typeof(DateTime))
                return "DATETIME";
            if (type == typeof(byte[]))
                return "BLOB";
            if (type == typeof(Guid))
                return "GUID";
            return "TEXT";
        }

        public override bool CheckDatabaseExists(string databaseName)
        {
            return !string.IsNullOrEmpty(databaseName) && File.Exists(GetDataFile(databaseName));
        }

        public override string[] GetDatabases()
        {
            if (string.IsNullOrEmpty(DataFolder) || !Directory.Exists(DataFolder))
                return new string[0];

            return Directory.GetFiles(DataFolder, "*" + FileExtension)
                .Select(Path.GetFileNameWithoutExtension)
                .OrderBy(n => n, StringComparer.OrdinalIgnoreCase)
                .ToArray();
        }

        public override void DropDatabase(string databaseName)
        {
            if (string.Equals(databaseName, Database, StringComparison.Ordinal))
                CloseConnection();
            var file = GetDataFile(databaseName);
            if (File.Exists(file))
                File.Delete(file);
        }

        protected override void CreateEmptyDatabase(string databaseName)
        {
            var file = GetDataFile(databaseName);
            if (File.Exists(file))
                throw new IOException("Database already exists: " + file);

            if (!string.IsNullOrEmpty(DataFolder))
                Directory.CreateDirectory(DataFolder);
            SqliteConnection.CreateFile(file);
        }
    }
}
