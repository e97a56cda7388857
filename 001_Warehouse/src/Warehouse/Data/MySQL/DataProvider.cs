using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using MySqlConnector;

namespace Warehouse.Data.MySQL
{
    /// <summary>
    /// Provider for a MySQL or MariaDB server (MySqlConnector). Server, port, user and password
    /// come from the settings; each database of the program is one database on the server.
    /// </summary>
    public class DataProvider : SQL.DataProvider
    {
        public DataProvider()
        {
            // 3306 is the standard MySQL port, used unless another is set.
            ServerPort = 3306;
        }

        public override string TypeName => "Warehouse.Data.MySQL.DataProvider";

        protected override DbConnection CreateConnection(string databaseName)
        {
            var builder = new MySqlConnectionStringBuilder
            {
                Server = Server,
                Port = ServerPort,
                UserID = User,
                Password = Password,
                Database = databaseName ?? string.Empty,
                ConnectionTimeout = (uint)ConnectTimeout,
                DefaultCommandTimeout = (uint)CommandTimeout,
                CharacterSet = "utf8mb4",
                // The sync triggers and adapters use session variables (@DISABLE_TRACKING_TRIGER, …).
                AllowUserVariables = true
            };
            return new MySqlConnection(builder.ConnectionString);
        }

        /// <summary>The program's SQL quotes names with double quotes (standard SQL).</summary>
        protected override void OnConnectionOpened(DbConnection conn)
        {
            using (var command = conn.CreateCommand())
            {
                // The flag is appended so that the session's other modes stay. sql_mode is per
                // session, so this runs on every connection opened.
                command.CommandText = "SET SESSION sql_mode = CONCAT(@@SESSION.sql_mode, ',ANSI_QUOTES')";
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The sync triggers (005 Provisioner) write "" for an empty text: a trigger keeps the sql_mode it is
        /// created in, so it is created without ANSI_QUOTES.
        /// </summary>
        protected override string GetCommandText(string commandText)
        {
            if (!commandText.TrimStart().StartsWith("CREATE TRIGGER", StringComparison.OrdinalIgnoreCase))
                return commandText;

            // ANSI_QUOTES is dropped only while the trigger is created and added back afterwards,
            // so later statements on this connection still quote names with double quotes.
            return "SET SESSION sql_mode = REPLACE(@@SESSION.sql_mode, 'ANSI_QUOTES', ''); " + commandText +
                "; SET SESSION sql_mode = CONCAT(@@SESSION.sql_mode, ',ANSI_QUOTES')";
        }

        /// <summary>Runs a statement on the server without selecting a database.</summary>
        private List<string> ExecuteOnServer(string sql, params MySqlParameter[] parameters)
        {
            var result = new List<string>();
            // No database is selected, since the one named in the statement may not exist yet or
            // may be being dropped.
            using (var conn = CreateConnection(string.Empty))
            {
                conn.Open();
                using (var command = (MySqlCommand)conn.CreateCommand())
                {
                    command.CommandText = sql;
                    command.Parameters.AddRange(parameters);
                    using (var reader = command.ExecuteReader())
                        while (reader.Read())
                            result.Add(reader.IsDBNull(0) ? null : Convert.ToString(reader.GetValue(0), System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            return result;
        }

        private static string QuoteName(string name)
        {
            // Backticks quote a name whatever the sql_mode, and a backtick inside it is doubled,
            // e.g. a`b becomes `a``b`.
            return "`" + (name ?? string.Empty).Replace("`", "``") + "`";
        }

        /// <summary>The trigger of a provisioned table gives the id (and reports it in @LAST_AUTOID_FROM_TRIGGER).</summary>
        protected override string LastAutoIdStatement => "SELECT CAST(IFNULL(@LAST_AUTOID_FROM_TRIGGER, LAST_INSERT_ID()) AS SIGNED)";

        public override void ResetLastAutoIdFromTrigger()
        {
            // Cleared so that the next insert into a table whose trigger sets no id falls back to
            // LAST_INSERT_ID() instead of an older id.
            ExecuteNonQuery("SET @LAST_AUTOID_FROM_TRIGGER = NULL");
        }

        /// <summary>The triggers log no change while the session's @DISABLE_TRACKING_TRIGER is 1.</summary>
        protected override void SetTrackingTriggers(bool enabled)
        {
            // 1 turns tracking off, so enabled maps to 0.
            ExecuteNonQuery("SET @DISABLE_TRACKING_TRIGER = @value", new DbParam("@value", enabled ? 0 : 1));
        }

        protected override string AutoIdColumnType => "BIGINT AUTO_INCREMENT PRIMARY KEY";

        protected override string GetColumnType(Type type, int? size)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            // Enums and bools are stored as whole numbers, like ints and longs.
            if (type.IsEnum || type == typeof(long) || type == typeof(int) || type == typeof(bool))
                return "BIGINT";
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
                return "DOUBLE";
            if (type == typeof(DateTime))
                return "DATETIME";
            if (type == typeof(byte[]))
                return "LONGBLOB";
            // Any other type, strings included, becomes text: VARCHAR with a size, TEXT without
            // one.
            return size.HasValue ? "VARCHAR(" + size.Value + ")" : "TEXT";
        }

        public override bool CheckDatabaseExists(string databaseName)
        {
            // A null or empty name never counts as existing, and no query is run for it.
            return !string.IsNullOrEmpty(databaseName) &&
                ExecuteOnServer("SELECT SCHEMA_NAME FROM INFORMATION_SCHEMA.SCHEMATA WHERE SCHEMA_NAME = @name", new MySqlParameter("@name", databaseName)).Count > 0;
        }

        public override string[] GetDatabases()
        {
            // The server's own system schemas are left out.
            return ExecuteOnServer("SELECT SCHEMA_NAME FROM INFORMATION_SCHEMA.SCHEMATA WHERE SCHEMA_NAME NOT IN ('information_schema', 'mysql', 'performance_schema', 'sys') ORDER BY SCHEMA_NAME")
                .ToArray();
        }

        public override void DropDatabase(string databaseName)
        {
            // The open connection uses this database, so it is closed first.
            if (string.Equals(databaseName, Database, StringComparison.Ordinal))
                CloseConnection();
            // IF EXISTS makes dropping a missing database do nothing.
            ExecuteOnServer("DROP DATABASE IF EXISTS " + QuoteName(databaseName));
        }

        protected override void CreateEmptyDatabase(string databaseName)
        {
            ExecuteOnServer("CREATE DATABASE " + QuoteName(databaseName) + " CHARACTER SET utf8mb4");
        }

        public override string[] GetAllTables()
        {
            // DATABASE() limits the list to the connection's current database.
            return ExecuteList<string>("SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = DATABASE() ORDER BY TABLE_NAME").ToArray();
        }

        public override List<string> GetAllColumns(string table)
        {
            return ExecuteList<string>("SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = @table ORDER BY ORDINAL_POSITION",
                new DbParam("@table", table));
        }

        /// <summary>Widens the given columns to BIGINT, keeping their nullability and auto increment.</summary>
        public override void ConvertTableForBigIds(string table, params string[] columns)
        {
            foreach (var column in columns)
            {
                var info = ExecuteDataTable("SELECT DATA_TYPE, IS_NULLABLE, EXTRA FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = @table AND COLUMN_NAME = @column",
                    new DbParam("@table", table), new DbParam("@column", column));
                // Missing columns and columns that are already BIGINT are skipped, so running this
                // twice changes nothing.
                if (info.Rows.Count == 0 || string.Equals(Convert.ToString(info.Rows[0][0]), "bigint", StringComparison.OrdinalIgnoreCase))
                    continue;

                var extra = Convert.ToString(info.Rows[0][2]) ?? string.Empty;
                // MODIFY COLUMN replaces the whole definition, so NOT NULL and AUTO_INCREMENT must
                // be restated or they are lost.
                ExecuteNonQuery("ALTER TABLE " + QuoteName(table) + " MODIFY COLUMN " + QuoteName(column) + " BIGINT" +
                    (string.Equals(Convert.ToString(info.Rows[0][1]), "NO", StringComparison.OrdinalIgnoreCase) ? " NOT NULL" : " NULL") +
                    (extra.IndexOf("auto_increment", StringComparison.OrdinalIgnoreCase) >= 0 ? " AUTO_INCREMENT" : string.Empty));
            }
        }

        public override string GetDatabaseVersion()
        {
            return ExecuteScalar<string>("SELECT VERSION()");
        }
    }
}
