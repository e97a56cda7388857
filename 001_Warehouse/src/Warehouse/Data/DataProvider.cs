using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;

namespace Warehouse.Data
{
    /// <summary>
    /// Base of every data access provider. It holds the connection settings, runs parameterised
    /// SQL on one shared connection, maps result rows to objects through their [DbColumn]
    /// properties and writes entities back to their tables. The storage specific parts
    /// (connection, last insert id, SQL dialect) come from the concrete provider.
    /// </summary>
    public abstract partial class DataProvider : IDisposable
    {
        #region Connection settings

        public string Server { get; set; } = string.Empty;

        public uint ServerPort { get; set; }

        public string User { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        private string database = string.Empty;
        /// <summary>
        /// Name of the selected database. Setting another name closes the open connection; the
        /// next command opens the new one.
        /// </summary>
        public virtual string Database
        {
            get => database;
            set
            {
                value = value ?? string.Empty;
                if (database == value)
                    return;

                CloseConnection();
                database = value;
            }
        }

        /// <summary>Seconds to wait for a connection.</summary>
        public int ConnectTimeout { get; set; } = 15;

        /// <summary>Seconds to wait for a command.</summary>
        public int CommandTimeout { get; set; } = 30;

        /// <summary>Name under which the provider is configured and remembered in settings.</summary>
        public abstract string TypeName { get; }

        public virtual bool UsesServer => true;

        public virtual bool UsesServerPort => true;

        public virtual bool UsesUser => true;

        public virtual bool UsesDatabase => true;

        #endregion

        #region Events

        /// <summary>Raised after every command with its text.</summary>
        public event EventHandler<DataCommandEventArgs> CommandExecuted;

        /// <summary>Raised after a new location is saved, with its id.</summary>
        public event EventHandler<Warehouse.AdvancedOperations.Business.Operations.LocationAddedArgs> LocationAdded;

        protected void OnLocationAdded(long locationId)
        {
            LocationAdded?.Invoke(this, new Warehouse.AdvancedOperations.Business.Operations.LocationAddedArgs { LocationId = locationId });
        }

        #endregion

        private readonly object syncRoot = new object();
        private DbConnection connection;
        private System.Data.Common.DbTransaction transaction;
        private int transactionDepth;
        private bool transactionFailed;
        private int trackingDisabled;

        #region Abstract storage parts

        /// <summary>Creates a closed connection to the given database.</summary>
        protected abstract DbConnection CreateConnection(string databaseName);

        /// <summary>Statement that returns the id given to the last inserted row.</summary>
        protected abstract string LastAutoIdStatement { get; }

        /// <summary>Column type for values of the given CLR type in CREATE TABLE.</summary>
        protected abstract string GetColumnType(Type type, int? size);

        /// <summary>Column type of an auto-increment primary key in CREATE TABLE.</summary>
        protected abstract string AutoIdColumnType { get; }

        /// <summary>True when a database with this name exists.</summary>
        public abstract bool CheckDatabaseExists(string databaseName);

        /// <summary>Names of the databases that can be selected.</summary>
        public abstract string[] GetDatabases();

        /// <summary>Removes the database with this name.</summary>
        public abstract void DropDatabase(string databaseName);

        /// <summary>Creates the empty database with this name (storage only, no tables).</summary>
        protected abstract void CreateEmptyDatabase(string databaseName);

        #endregion

        #region Connection

        /// <summary>True while a connection to the selected database is open.</summary>
        public bool IsDatabaseConnected
        {
            get
            {
                lock (syncRoot)
                    return connection != null && connection.State == ConnectionState.Open;
            }
        }

        /// <summary>
        /// Opens the connection to the selected database if it is not open yet. Returns false when
        /// no database is selected or it cannot be opened.
        /// </summary>
        public virtual bool TryConnect()
        {
            lock (syncRoot)
            {
                CloseConnection();
                if (UsesDatabase && string.IsNullOrEmpty(Database))
                    return false;

                try
                {
                    GetConnection();
                    return true;
                }
                catch (Exception)
                {
                    CloseConnection();
                    return false;
                }
            }
        }

        /// <summary>Closes the open connection, if any.</summary>
        public void CloseConnection()
        {
            lock (syncRoot)
            {
                transaction?.Dispose();
                transaction = null;
                transactionDepth = 0;
                transactionFailed = false;
                connection?.Dispose();
                connection = null;
            }
        }

        protected DbConnection GetConnection()
        {
            if (connection != null && connection.State == ConnectionState.Open)
                return connection;

            connection?.Dispose();
            connection = CreateConnection(Database);
            connection.Open();
            OnConnectionOpened(connection);
            return connection;
        }

        /// <summary>Lets a provider set connection options right after it opens.</summary>
        protected virtual void OnConnectionOpened(DbConnection conn)
        {
        }

        public void Dispose()
        {
            CloseConnection();
        }

        #endregion

        #region Transactions

        /// <summary>
        /// Starts a transaction, or joins the one already running. Every call is paired with
        /// CommitTransaction or RollbackTransaction; only the outermost pair reaches the database.
        /// </summary>
        public virtual void BeginTransaction(IsolationLevel isolation = IsolationLevel.ReadCommitted)
        {
            lock (syncRoot)
            {
                if (transactionDepth++ > 0)
                    return;

                transactionFailed = false;
                transaction = GetConnection().BeginTransaction();
            }
        }

        public virtual void CommitTransaction()
        {
            lock (syncRoot)
            {
                if (transactionDepth == 0)
                    return;

                if (--transactionDepth > 0)
                    return;

                var t = transaction;
                transaction = null;
                if (transactionFailed)
                    t.Rollback();
                else
                    t.Commit();
                t.Dispose();
            }
        }

        public virtual void RollbackTransaction()
        {
            lock (syncRoot)
            {
                if (transactionDepth == 0)
                    return;

                transactionFailed = true;
                if (--transactionDepth > 0)
                    return;

                var t = transaction;
                transaction = null;
                t.Rollback();
                t.Dispose();
            }
        }

        /// <summary>Turns off the change tracking columns (timestamps) and the sync triggers' change log until EnableTracking.</summary>
        public void DisableTracking()
        {
            lock (syncRoot)
                if (trackingDisabled++ == 0)
                    SetTrackingTriggers(false);
        }

        public void EnableTracking()
        {
            lock (syncRoot)
                if (trackingDisabled > 0 && --trackingDisabled == 0)
                    SetTrackingTriggers(true);
        }

        /// <summary>Switches the change log of the sync triggers (of a database provisioned for sync).</summary>
        protected virtual void SetTrackingTriggers(bool enabled)
        {
        }

        protected bool IsTrackingEnabled
        {
            get
            {
                lock (syncRoot)
                    return trackingDisabled == 0;
            }
        }

        #endregion

        #region Commands

        private DbCommand CreateCommand(string commandText, IEnumerable<DbParam> parameters)
        {
            var command = GetConnection().CreateCommand();
            command.CommandText = GetCommandText(commandText);
            command.CommandTimeout = CommandTimeout;
            command.Transaction = transaction;
            if (parameters == null)
                return command;

            foreach (var p in parameters)
            {
                if (p == null)
                    continue;

                var dbParameter = command.CreateParameter();
                dbParameter.ParameterName = NormalizeParameterName(p.ParameterName);
                dbParameter.Value = ToDbValue(p.Value);
                command.Parameters.Add(dbParameter);
            }
            return command;
        }

        /// <summary>The text sent to the server for a statement of the program.</summary>
        protected virtual string GetCommandText(string commandText)
        {
            return commandText;
        }

        /// <summary>Parameter names are used with the '@' prefix in all SQL of this provider.</summary>
        protected static string NormalizeParameterName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return "@";

            return name[0] == '@' || name[0] == ':' || name[0] == '$' ? name : "@" + name;
        }

        private void OnCommandExecuted(string commandText, bool isReadOnly = true)
        {
            CommandExecuted?.Invoke(this, new DataCommandEventArgs(commandText, isReadOnly));
        }

        internal void OnTransactionCommitted()
        {
            OnCommandExecuted("COMMIT", false);
        }

        public int ExecuteNonQuery(string commandText, params DbParam[] parameters)
        {
            lock (syncRoot)
            {
                using (var command = CreateCommand(commandText, parameters))
                {
                    var result = command.ExecuteNonQuery();
                    OnCommandExecuted(commandText, false);
                    return result;
                }
            }
        }

        public object ExecuteScalar(string commandText, params DbParam[] parameters)
        {
            lock (syncRoot)
            {
                using (var command = CreateCommand(commandText, parameters))
                {
                    var result = command.ExecuteScalar();
                    OnCommandExecuted(commandText);
                    return result is DBNull ? null : result;
                }
            }
        }

        public T ExecuteScalar<T>(string commandText, params DbParam[] parameters)
        {
            return GetDBValue<T>(ExecuteScalar(commandText, parameters));
        }

        /// <summary>
        /// Runs a query and hands the open reader to the caller, who disposes it. The provider
        /// stays locked for other threads until then.
        /// </summary>
        public IDataReader ExecuteReader(string commandText, params DbParam[] parameters)
        {
            System.Threading.Monitor.Enter(syncRoot);
            try
            {
                var command = CreateCommand(commandText, parameters);
                var reader = command.ExecuteReader();
                OnCommandExecuted(commandText);
                return new LockedDataReader(reader, command, syncRoot);
            }
            catch
            {
                System.Threading.Monitor.Exit(syncRoot);
                throw;
            }
        }

        /// <summary>Reads every row of a query into a list of T (see ReadRow).</summary>
        public List<T> ExecuteList<T>(string commandText, params DbParam[] parameters)
        {
            lock (syncRoot)
            {
                using (var command = CreateCommand(commandText, parameters))
                using (var reader = command.ExecuteReader())
                {
                    OnCommandExecuted(commandText);
                    var result = new List<T>();
                    var reader2 = new RowReader<T>(reader);
                    while (reader.Read())
                        result.Add(reader2.Read());
                    return result;
                }
            }
        }

        public T[] ExecuteArray<T>(string commandText, params DbParam[] parameters)
        {
            return ExecuteList<T>(commandText, parameters).ToArray();
        }

        /// <summary>Reads the first row of a query, or default(T) when there is none.</summary>
        public T ExecuteObject<T>(string commandText, params DbParam[] parameters)
        {
            lock (syncRoot)
            {
                using (var command = CreateCommand(commandText, parameters))
                using (var reader = command.ExecuteReader())
                {
                    OnCommandExecuted(commandText);
                    if (!reader.Read())
                        return default(T);

                    return new RowReader<T>(reader).Read();
                }
            }
        }

        /// <summary>Reads the first two columns of a query into a dictionary.</summary>
        public Dictionary<TKey, TValue> ExecuteDictionary<TKey, TValue>(string commandText, params DbParam[] parameters)
        {
            var result = new Dictionary<TKey, TValue>();
            lock (syncRoot)
            {
                using (var command = CreateCommand(commandText, parameters))
                using (var reader = command.ExecuteReader())
                {
                    OnCommandExecuted(commandText);
                    while (reader.Read())
                        result[GetDBValue<TKey>(reader.GetValue(0))] = reader.FieldCount > 1 ? GetDBValue<TValue>(reader.GetValue(1)) : default(TValue);
                }
            }
            return result;
        }

        /// <summary>Reads the rows of a query into an untyped table: column names and row values.</summary>
        public DataTable ExecuteDataTable(string commandText, params DbParam[] parameters)
        {
            lock (syncRoot)
            {
                using (var command = CreateCommand(commandText, parameters))
                using (var reader = command.ExecuteReader())
                {
                    OnCommandExecuted(commandText);
                    var table = new DataTable();
                    for (var i = 0; i < reader.FieldCount; i++)
                        table.Columns.Add(UniqueColumnName(table, reader.GetName(i)), typeof(object));
                    var values = new object[reader.FieldCount];
                    while (reader.Read())
                    {
                        reader.GetValues(values);
                        table.Rows.Add(values.Select(v => v is DBNull ? null : v).ToArray());
                    }
                    return table;
                }
            }
        }

        private static string UniqueColumnName(DataTable table, string name)
        {
            var result = string.IsNullOrEmpty(name) ? "Column" : name;
            var i = 1;
            while (table.Columns.Contains(result))
                result = name + "_" + i++;
            return result;
        }

        /// <summary>Id given by the database to the last inserted row on this connection.</summary>
        public long GetLastAutoId()
        {
            return ExecuteScalar<long>(LastAutoIdStatement);
        }

        #endregion

        #region Values

        public bool IsDBNull(object value)
        {
            return value == null || value is DBNull;
        }

        /// <summary>Converts a value read from the database to T; null and DBNull give default(T).</summary>
        public T GetDBValue<T>(object value)
        {
            var converted = FromDbValue(value, typeof(T));
            return converted == null ? default(T) : (T)converted;
        }

        /// <summary>Converts a CLR value to what is stored: enums as numbers, null as DBNull.</summary>
        protected internal static object ToDbValue(object value)
        {
            switch (value)
            {
                case null:
                    return DBNull.Value;
                case Enum e:
                    return Convert.ToInt64(e, CultureInfo.InvariantCulture);
                case bool b:
                    return b ? 1L : 0L;
                case DbField f:
                    return Convert.ToInt64(f.StrongField, CultureInfo.InvariantCulture);
                default:
                    return value;
            }
        }

        /// <summary>
        /// Converts a stored value to the given type. Returns null for null/DBNull and for values
        /// that do not convert.
        /// </summary>
        protected internal static object FromDbValue(object value, Type type)
        {
            if (value == null || value is DBNull)
                return null;

            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
                return value;

            try
            {
                if (target.IsEnum)
                {
                    if (value is string s)
                    {
                        long n;
                        if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                            return Enum.ToObject(target, n);
                        // Enums whose values are characters (e.g. 'I', 'U', 'D') are stored as that character.
                        if (s.Length == 1 && Enum.IsDefined(target, Enum.ToObject(target, (long)s[0])))
                            return Enum.ToObject(target, (long)s[0]);
                        return Enum.Parse(target, s, true);
                    }
                    return Enum.ToObject(target, Convert.ToInt64(value, CultureInfo.InvariantCulture));
                }

                if (target == typeof(bool))
                {
                    if (value is string s)
                        return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
                }

                if (target == typeof(DateTime))
                {
                    if (value is string s)
                        return DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.None);
                    if (value is long ticks)
                        return new DateTime(ticks);
                    return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                }

                if (target == typeof(TimeSpan))
                {
                    if (value is string s)
                        return TimeSpan.Parse(s, CultureInfo.InvariantCulture);
                    return new TimeSpan(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                }

                if (target == typeof(Guid))
                    return value is byte[] bytes ? new Guid(bytes) : new Guid(value.ToString());

                if (target == typeof(string))
                    return value is byte[] b ? System.Text.Encoding.UTF8.GetString(b) : Convert.ToString(value, CultureInfo.InvariantCulture);

                if (target == typeof(byte[]))
                    return value is string str ? System.Text.Encoding.UTF8.GetBytes(str) : null;

                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                    return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
            }
            catch (InvalidCastException)
            {
            }
            catch (OverflowException)
            {
            }
            catch (ArgumentException)
            {
            }

            return null;
        }

        #endregion
    }
}
