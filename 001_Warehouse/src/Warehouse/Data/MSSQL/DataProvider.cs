using System;
using System.Data.Common;

namespace Warehouse.Data.MSSQL
{
    /// <summary>
    /// Provider for a MSSQL server. The program is configured for SQLite; this provider exists
    /// for the synchronisation code, which tells the database kinds apart. No MSSQL client
    /// library is part of this build, so connecting is not supported.
    /// </summary>
    public class DataProvider : SQL.DataProvider
    {
        public DataProvider()
        {
            // 1433 is the usual MSSQL server port.
            ServerPort = 1433;
        }

        public override string TypeName => "Warehouse.Data.MSSQL.DataProvider";

        protected override DbConnection CreateConnection(string databaseName)
        {
            // Every member that needs a connection throws. TypeName, the column types and the id
            // statements still give their SQL text.
            throw new NotSupportedException("No MSSQL client library in this build.");
        }

        /// <summary>
        /// SCOPE_IDENTITY gives the id made by the last insert in the same scope, so it must run
        /// with that INSERT. Its result is numeric, hence the cast to BIGINT.
        /// </summary>
        protected override string LastAutoIdStatement => "SELECT CAST(SCOPE_IDENTITY() AS BIGINT)";

        protected override string AutoIdColumnType => "BIGINT IDENTITY(1,1) PRIMARY KEY";

        protected override string GetColumnType(Type type, int? size)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            // Enums, int and bool all share one BIGINT column type.
            if (type.IsEnum || type == typeof(long) || type == typeof(int) || type == typeof(bool))
                return "BIGINT";
            // Decimal is stored as FLOAT, a binary floating type, so decimal values may not come
            // back exactly.
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
                return "FLOAT";
            if (type == typeof(DateTime))
                return "DATETIME";
            if (type == typeof(byte[]))
                return "VARBINARY(MAX)";
            // A sized text column is VARCHAR, which is not Unicode. Only unsized columns,
            // NVARCHAR(MAX), hold every Unicode character.
            return size.HasValue ? "VARCHAR(" + size.Value + ")" : "NVARCHAR(MAX)";
        }

        public override bool CheckDatabaseExists(string databaseName)
        {
            throw new NotSupportedException("No MSSQL client library in this build.");
        }

        public override string[] GetDatabases()
        {
            throw new NotSupportedException("No MSSQL client library in this build.");
        }

        public override void DropDatabase(string databaseName)
        {
            throw new NotSupportedException("No MSSQL client library in this build.");
        }

        protected override void CreateEmptyDatabase(string databaseName)
        {
            throw new NotSupportedException("No MSSQL client library in this build.");
        }

        public override string[] GetAllTables()
        {
            throw new NotSupportedException("No MSSQL client library in this build.");
        }

        public override void ConvertTableForBigIds(string table, params string[] columns)
        {
            throw new NotSupportedException("No MSSQL client library in this build.");
        }

        public override string GetDatabaseVersion()
        {
            throw new NotSupportedException("No MSSQL client library in this build.");
        }
    }
}
