using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Android.Business;
using Android.Content;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business
{
    /// <summary>
    /// Application-wide state of the business layer: the configuration, the data provider of the
    /// current database, the logged-in user, the workstation and the events the host subscribes to.
    /// </summary>
    public static partial class BusinessDomain
    {
        private static readonly object providerLock = new object();
        private static AndroidConfigurationHolder appConfiguration;
        private static DataProvider dataAccessProvider;
        private static User loggedInUser;
        private static Workstation currentWorkstation;
        private static IFeedbackProvider feedbackProvider;
        private static bool isDatabaseConnected;
        private static readonly ManualResetEvent databaseConnectedEvent = new ManualResetEvent(false);

        #region Events

        public static event EventHandler ChangingDatabase;

        /// <summary>
        /// Raised after the data provider has connected; a handler may cancel the connection.
        /// </summary>
        public static event EventHandler<DatabaseConnectedArgs> DatabaseConnected;

        public static event EventHandler Deinitialized;

        public static event EventHandler<MessageEventArgs> PriceRuleMessageReceived;

        public static event EventHandler<MessageEventArgs> ErrorMessageReceived;

        #endregion

        #region Configuration

        public static AndroidConfigurationHolder AppConfiguration
        {
            get { return appConfiguration; }
        }

        /// <summary>
        /// Creates the configuration holder for the host context and loads the local settings.
        /// </summary>
        public static void InitAppConfiguration(Context context)
        {
            var configuration = new AndroidConfigurationHolder(context);
            appConfiguration = configuration;
            configuration.InitialLoad();
        }

        #endregion

        #region Data access

        /// <summary>
        /// The provider of the configured type, created on first use and pointed at the configured
        /// database.
        /// </summary>
        public static DataProvider DataAccessProvider
        {
            get
            {
                lock (providerLock)
                {
                    if (dataAccessProvider == null)
                        dataAccessProvider = CreateDataProvider();

                    return dataAccessProvider;
                }
            }
        }

        /// <summary>
        /// Lets the parts of the domain that hold database state attach to a new connection.
        /// </summary>
        static partial void OnDatabaseConnecting(DataProvider provider);

        static partial void OnDatabaseDisconnecting();

        static partial void OnDeinitializing();

        private static DataProvider CreateDataProvider()
        {
            string providerName = appConfiguration != null ? appConfiguration.DbProvider : null;
            if (string.IsNullOrEmpty(providerName))
                ConfigurationProvider.CustomDefaults.TryGetValue("DbProvider", out providerName);

            Type providerType = ResolveProviderType(providerName);
            var provider = (DataProvider)Activator.CreateInstance(providerType);
            if (appConfiguration != null)
            {
                provider.Server = appConfiguration.DbServer ?? string.Empty;
                provider.User = appConfiguration.DbUser ?? string.Empty;
                provider.Password = appConfiguration.DbPassword ?? string.Empty;
                provider.Database = appConfiguration.DbDatabase ?? string.Empty;
                if (appConfiguration.DbConnectTimeout > 0)
                    provider.ConnectTimeout = appConfiguration.DbConnectTimeout;
                if (appConfiguration.DbCommandTimeout > 0)
                    provider.CommandTimeout = appConfiguration.DbCommandTimeout;
            }

            return provider;
        }

        /// <summary>
        /// Provider names are stored as "Platform.Data.Engine.DataProvider"; the engine part names the
        /// provider class in Warehouse.Data.
        /// </summary>
        private static Type ResolveProviderType(string providerName)
        {
            if (string.IsNullOrEmpty(providerName))
                return typeof(Warehouse.Data.SQLite.DataProvider);

            Type type = typeof(DataProvider).Assembly.GetType(providerName, false);
            if (type != null && typeof(DataProvider).IsAssignableFrom(type))
                return type;

            string[] parts = providerName.Split('.');
            int dataIndex = Array.IndexOf(parts, "Data");
            if (dataIndex >= 0)
            {
                string name = "Warehouse." + string.Join(".", parts, dataIndex, parts.Length - dataIndex);
                type = typeof(DataProvider).Assembly.GetType(name, false);
                if (type != null && typeof(DataProvider).IsAssignableFrom(type))
                    return type;
            }

            throw new ArgumentException(string.Format("Unknown data provider \"{0}\"", providerName));
        }

        public static bool IsDatabaseConnected
        {
            get { return isDatabaseConnected; }
        }

        /// <summary>
        /// Signalled once a database connection has been completed.
        /// </summary>
        public static ManualResetEvent DatabaseConnectedEvent
        {
            get { return databaseConnectedEvent; }
        }

        /// <summary>
        /// Letters, digits, '_', '-' and '.' only, so the name is also a safe file name.
        /// </summary>
        public static bool IsValidDatabaseName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return false;

            return name.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '-' || c == '.');
        }

        /// <summary>
        /// Switches to the named database if it exists. Returns true when it exists and the
        /// connection was made; a missing database leaves the current one as it is.
        /// </summary>
        public static bool SetCurrentDatabase(string name)
        {
            DataProvider provider = DataAccessProvider;
            if (!provider.CheckDatabaseExists(name))
                return false;

            ChangingDatabase?.Invoke(null, EventArgs.Empty);
            DisconnectDatabase();
            provider.Database = name;
            if (!ConnectDatabase())
                return false;

            SaveCurrentDatabaseName(name);
            return true;
        }

        private static void SaveCurrentDatabaseName(string name)
        {
            if (appConfiguration == null || appConfiguration.DbDatabase == name)
                return;

            appConfiguration.DbDatabase = name;
            appConfiguration.Save(false);
        }

        /// <summary>
        /// Connects the provider to its database and lets the subscribers confirm the connection.
        /// </summary>
        private static bool ConnectDatabase()
        {
            DataProvider provider = DataAccessProvider;
            if (!provider.TryConnect())
                return false;

            provider.CheckCompatibility();
            isDatabaseConnected = true;
            OnDatabaseConnecting(provider);
            appConfiguration?.DatabaseLoad();

            var args = new DatabaseConnectedArgs();
            DatabaseConnected?.Invoke(null, args);
            if (args.Cancelled)
            {
                DisconnectDatabase();
                return false;
            }

            databaseConnectedEvent.Set();
            return true;
        }

        /// <summary>
        /// Upgrades the selected database (one whose connection gave an upgradeable DBVersionException)
        /// and connects it, which signals DatabaseConnectedEvent.
        /// </summary>
        public static void UpgradeDatabase()
        {
            DataProvider provider = DataAccessProvider;
            provider.UpgradeDatabase();
            if (ConnectDatabase())
                SaveCurrentDatabaseName(provider.Database);
        }

        private static void DisconnectDatabase()
        {
            if (!isDatabaseConnected)
                return;

            OnDatabaseDisconnecting();

            isDatabaseConnected = false;
            databaseConnectedEvent.Reset();
            RestrictionTree?.ReloadRestrictions();
            loggedInUser = null;
            currentWorkstation = null;
            dataAccessProvider?.CloseConnection();
        }

        /// <summary>
        /// Creates a new database with its schema, reporting progress in percent, and connects to it.
        /// </summary>
        public static void CreateDatabase(string name, CreateDatabaseType type, Action<double> progressCallback)
        {
            ChangingDatabase?.Invoke(null, EventArgs.Empty);
            DisconnectDatabase();

            DataProvider provider = DataAccessProvider;
            provider.CreateDatabase(name, type, progressCallback);
            provider.Database = name;
            if (ConnectDatabase())
                SaveCurrentDatabaseName(name);
        }

        /// <summary>
        /// Releases the database connection and the devices.
        /// </summary>
        public static void Deinitialize()
        {
            DisconnectDatabase();
            OnDeinitializing();

            Deinitialized?.Invoke(null, EventArgs.Empty);
        }

        #endregion

        #region Session

        public static User LoggedInUser
        {
            get { return loggedInUser ?? (loggedInUser = new User()); }
            set { loggedInUser = value; }
        }

        public static Workstation CurrentWorkstation
        {
            get { return currentWorkstation ?? (currentWorkstation = new Workstation()); }
            set { currentWorkstation = value; }
        }

        /// <summary>
        /// The rights of the application; built by Translator.Init and extended by the host.
        /// </summary>
        public static RestrictionNode RestrictionTree { get; set; }

        #endregion

        #region Dates

        public static DateTime Now
        {
            get { return DateTime.Now; }
        }

        public static DateTime Today
        {
            get { return DateTime.Today; }
        }

        private static CultureInfo Culture
        {
            get { return CultureInfo.CurrentCulture; }
        }

        public static string GetFormattedDate(DateTime date)
        {
            return date.ToString(Culture.DateTimeFormat.ShortDatePattern, Culture);
        }

        public static string GetFormattedTime(DateTime date)
        {
            return date.ToString(Culture.DateTimeFormat.ShortTimePattern, Culture);
        }

        public static string GetFormattedDateTime(DateTime date)
        {
            return GetFormattedDate(date) + " " + GetFormattedTime(date);
        }

        /// <summary>
        /// Parses a date shown with <see cref="GetFormattedDate"/>; an unreadable text gives DateTime.MinValue.
        /// </summary>
        public static DateTime GetDateValue(string text)
        {
            DateTime value;
            if (DateTime.TryParseExact(text, Culture.DateTimeFormat.ShortDatePattern, Culture, DateTimeStyles.None, out value))
                return value;

            if (DateTime.TryParse(text, Culture, DateTimeStyles.None, out value))
                return value;

            return DateTime.MinValue;
        }

        /// <summary>
        /// The build date of this assembly; licences that end before it do not cover this version.
        /// </summary>
        public static DateTime ApplicationVersionDate
        {
            get
            {
                Version version = typeof(BusinessDomain).Assembly.GetName().Version;
                // Versions built as major.minor.days-since-2000.x carry their build date.
                if (version != null && version.Build > 0)
                    return new DateTime(2000, 1, 1).AddDays(version.Build);

                return new DateTime(2023, 5, 9);
            }
        }

        /// <summary>
        /// Cultures the user interface can be shown in: English, the language of the texts, and
        /// every language with a translation catalog ("temp" + locale + ".gz") in this assembly.
        /// </summary>
        public static IEnumerable<CultureInfo> GetAvailableLocales()
        {
            var result = new Dictionary<string, CultureInfo> { { "en", CultureInfo.GetCultureInfo("en") } };
            foreach (string resource in typeof(BusinessDomain).Assembly.GetManifestResourceNames())
            {
                if (!resource.StartsWith("temp", StringComparison.Ordinal) || !resource.EndsWith(".gz", StringComparison.Ordinal))
                    continue;

                string locale = resource.Substring(4, resource.Length - 7).Replace('_', '-');
                try
                {
                    CultureInfo culture = CultureInfo.GetCultureInfo(locale);
                    result[culture.Name] = culture;
                }
                catch (CultureNotFoundException)
                {
                }
            }

            return result.Values.OrderBy(c => c.NativeName).ToList();
        }

        #endregion

        #region Feedback and messages

        public static Func<IFeedbackProvider> InitFeedbackProvider { get; set; }

        public static IFeedbackProvider FeedbackProvider
        {
            get
            {
                if (feedbackProvider == null)
                    feedbackProvider = InitFeedbackProvider?.Invoke() ?? new DummyFeedbackProvider();

                return feedbackProvider;
            }
        }

        public static void OnPriceRuleMessage(MessageEventArgs args)
        {
            PriceRuleMessageReceived?.Invoke(null, args);
        }

        public static void OnErrorMessage(MessageEventArgs args)
        {
            ErrorMessageReceived?.Invoke(null, args);
        }

        public static PaymentType GetPaymentTypeById(long id)
        {
            return PaymentType.GetById(id);
        }

        #endregion
    }
}
