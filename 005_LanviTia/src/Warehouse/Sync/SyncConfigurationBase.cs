/*
 * Holds the sync settings in two layers: per-instance properties, each backed by a private field
 * and tagged with a ConfigurationMember attribute, and static process-wide state for the service
 * addresses, the RSA key that wraps session keys, and the logged-in user's profile. Every instance
 * setter goes through a ConfigurationBase helper: SetClassConfig for strings and SetValueConfig
 * for int, bool and double fields. The three static URLs are linked, because setting
 * SyncServiceUrl also derives the manage and finder addresses, and each getter falls back to a
 * built-in constant while its field is null. SetLoginUserInfo fills the user fields from the
 * server's login reply, and IsLoggedIn looks only at the email among them.
 */
using System.Reflection;
using Warehouse.Business;
using Warehouse.Sync.Common;

namespace Warehouse.Sync {

    #region SyncConfigurationBase class
    /// <summary>
    /// Contains all configuration properties (non-static) related to the sync
    /// </summary>
    internal class SyncConfigurationBase : ConfigurationBase {

        #region Non-static

        /// <summary>
        /// Fallbacks returned by the static URL getters while the matching field is null.
        /// </summary>
        private const string DefaultFinderServiceUrl = "http://service.example/Api/Finder.asmx";
        private const string DefaultManageServiceUrl = "http://service.example/Api/Manage.asmx";
        private const string DefaultSyncServiceUrl = "http://service.example/Api/SyncPoll.asmx";

        #region Defaults

        #region Don't create references

        /// <summary>
        /// Backing fields for the instance settings; they are assigned only in the setters below,
        /// each through a ConfigurationBase helper rather than directly.
        /// </summary>
        private string icAccessToken;
        private string icLastEmail;
        private int icManagingDefaultTimeout;
        private int icManagingDefaultLongTimeout;
        private int icInitialDownloadTimeout;

        private bool icDisplayWelcome;

        private string icAutoCreateZPartnerInGroup;
        private string icAutoCreateTPartnerInGroup;

        #region Support

        private string icSupportCompany;
        private string icSupportTelephone;
        private string icSupportEmail;
        private string icSupportSkype;
        private string icSupportAddress;
        private double icSupportCoordsLat;
        private double icSupportCoordsLon;

        #endregion

        #endregion

        #endregion

        #region Access Token

        /// <summary>
        /// Empty by default and flagged Encrypted; TryLogin treats a blank token as no token at all
        /// and sets it to String.Empty when the server rejects it.
        /// </summary>
        [ConfigurationMember("", Encrypted = true)]
        [Obfuscation(Feature = "renaming")]
        public string ICAccessToken {

            get { return icAccessToken; }

            set { SetClassConfig(ref icAccessToken, value); }
        }

        #endregion

        #region Last Email

        [ConfigurationMember("", Encrypted = true)]
        [Obfuscation(Feature = "renaming")]
        public string ICLastEmail {

            get { return icLastEmail; }

            set { SetClassConfig(ref icLastEmail, value); }
        }

        #endregion

        #region User Service Timeout

        /// <summary>
        /// The default is given as the string "60" although the property is an int, as for the
        /// other numeric and boolean members below.
        /// </summary>
        [ConfigurationMember("60")]
        [Obfuscation(Feature = "renaming")]
        public int ICManagingDefaultTimeout {

            get { return icManagingDefaultTimeout; }

            set { SetValueConfig(ref icManagingDefaultTimeout, value); }
        }

        #endregion

        #region User Service Long Timeout

        [ConfigurationMember("120")]
        [Obfuscation(Feature = "renaming")]
        public int ICManagingDefaultLongTimeout {

            get { return icManagingDefaultLongTimeout; }

            set { SetValueConfig(ref icManagingDefaultLongTimeout, value); }
        }

        #endregion

        #region Initial Download Timeout

        /// <summary>
        /// TryDownloadMandatoryData adds this many seconds to the current time to set its deadline,
        /// so the default of 180 gives up after three minutes of polling.
        /// </summary>
        [ConfigurationMember("180")]
        [Obfuscation(Feature = "renaming")]
        public int ICInitialDownloadTimeout {

            get { return icInitialDownloadTimeout; }

            set { SetValueConfig(ref icInitialDownloadTimeout, value); }
        }

        #endregion

        /// <summary>
        /// Paired with the static WelcomeDisplayed: TryLogin shows the welcome only while this is
        /// true and WelcomeDisplayed is false, then sets WelcomeDisplayed, so a saved true shows it
        /// at most once per process.
        /// </summary>
        [ConfigurationMember("true")]
        [Obfuscation(Feature = "renaming")]
        public bool ICDisplayWelcome {

            get { return icDisplayWelcome; }

            set { SetValueConfig(ref icDisplayWelcome, value); }
        }

        /// <summary>
        /// Plain static auto-property with no ConfigurationMember attribute, so it lasts only for
        /// the running process and starts as false.
        /// </summary>
        public static bool WelcomeDisplayed { get; set; }

        #region Auto Create Partner Names

        /// <summary>
        /// Unlike the support and credential members, the two partner-group names carry MigrateToDb
        /// and PerWorkstation flags as well as a DbKey equal to the property name.
        /// </summary>
        [ConfigurationMember("Z Reports", DbKey = "ICAutoCreateZPartnerInGroup", MigrateToDb = true, PerWorkstation = true)]
        [Obfuscation(Feature = "renaming")]
        public string ICAutoCreateZPartnerInGroup {

            get { return icAutoCreateZPartnerInGroup; }

            set { SetClassConfig(ref icAutoCreateZPartnerInGroup, value); }
        }

        [ConfigurationMember("Total Reports", DbKey = "ICAutoCreateTPartnerInGroup", MigrateToDb = true, PerWorkstation = true)]
        [Obfuscation(Feature = "renaming")]
        public string ICAutoCreateTPartnerInGroup {

            get { return icAutoCreateTPartnerInGroup; }

            set { SetClassConfig(ref icAutoCreateTPartnerInGroup, value); }
        }

        #endregion

        #region Support

        /// <summary>
        /// Support contact settings: each has a DbKey equal to its property name, the text fields
        /// default to empty and the coordinates default to "0".
        /// </summary>
        [ConfigurationMember("", DbKey = "ICSupportCompany")]
        [Obfuscation(Feature = "renaming")]
        public string ICSupportCompany {

            get { return icSupportCompany; }

            set { SetClassConfig(ref icSupportCompany, value); }
        }

        [ConfigurationMember("", DbKey = "ICSupportTelephone")]
        [Obfuscation(Feature = "renaming")]
        public string ICSupportTelephone {

            get { return icSupportTelephone; }

            set { SetClassConfig(ref icSupportTelephone, value); }
        }

        [ConfigurationMember("", DbKey = "ICSupportEmail")]
        [Obfuscation(Feature = "renaming")]
        public string ICSupportEmail {

            get { return icSupportEmail; }

            set { SetClassConfig(ref icSupportEmail, value); }
        }

        [ConfigurationMember("", DbKey = "ICSupportSkype")]
        [Obfuscation(Feature = "renaming")]
        public string ICSupportSkype {

            get { return icSupportSkype; }

            set { SetClassConfig(ref icSupportSkype, value); }
        }

        [ConfigurationMember("", DbKey = "ICSupportAddress")]
        [Obfuscation(Feature = "renaming")]
        public string ICSupportAddress {

            get { return icSupportAddress; }

            set { SetClassConfig(ref icSupportAddress, value); }
        }

        [ConfigurationMember("0", DbKey = "ICSupportCoordsLat")]
        [Obfuscation(Feature = "renaming")]
        public double ICSupportCoordsLat {

            get { return icSupportCoordsLat; }

            set { SetValueConfig(ref icSupportCoordsLat, value); }
        }

        [ConfigurationMember("0", DbKey = "ICSupportCoordsLon")]
        [Obfuscation(Feature = "renaming")]
        public double ICSupportCoordsLon {

            get { return icSupportCoordsLon; }

            set { SetValueConfig(ref icSupportCoordsLon, value); }
        }

        #endregion

        #endregion

        #region Static

        #region Service Location

        /// <summary>
        /// Null until the SyncServiceUrl setter assigns them; until then the getters return the
        /// default constants.
        /// </summary>
        private static string finderServiceUrl;
        private static string manageServiceUrl;
        private static string syncServiceUrl;

        internal static string FinderServiceUrl {
            get { return finderServiceUrl ?? DefaultFinderServiceUrl; }
        }

        internal static string ManageServiceUrl {
            get { return manageServiceUrl ?? DefaultManageServiceUrl; }
        }

        /// <summary>
        /// Setting this is the only way the manage and finder URLs change, since those two
        /// properties have no setters.
        /// </summary>
        internal static string SyncServiceUrl {

            get { return syncServiceUrl ?? DefaultSyncServiceUrl; }

            set {

                // An unchanged value returns before anything is derived, so setting the same URL
                // again leaves the other two fields untouched.
                if (syncServiceUrl == value)
                    return;

                syncServiceUrl = value;

                // A null or non-standard URL is still stored, but the manage and finder fields
                // keep whatever they held, including values derived from an earlier URL. After
                // setting null, this getter falls back to its default while the other two may not.
                if (value == null || !value.EndsWith("/SyncPoll.asmx"))
                    return;

                // Example: X/Api/SyncPoll.asmx gives X/Api/Manage.asmx and X/Api/Finder.asmx;
                // Replace changes every occurrence of the segment, not only the suffix.
                manageServiceUrl = value.Replace("/SyncPoll.asmx", "/Manage.asmx");
                finderServiceUrl = value.Replace("/SyncPoll.asmx", "/Finder.asmx");
            }
        }

        /// <summary>
        /// Strips the API path from the effective sync URL, so X/Api/SyncPoll.asmx gives X; a URL
        /// without that exact segment is returned unchanged.
        /// </summary>
        internal static string BaseUrl {
            get { return SyncServiceUrl.Replace("/Api/SyncPoll.asmx", ""); }
        }

        #endregion

        #region Sync Key

        /// <summary>
        /// RSA public key in the XML form that RSACryptoServiceProvider.FromXmlString reads, used
        /// while no other key has been set.
        /// </summary>
        internal const string DefaultSyncPublicKey = "<RSAKeyValue>\r\n  <Modulus>r4EFJuGm8IYTM2i530s0ye4KvuOEePVpzAns00KRn66giKUAY9BiHitCvPz2vPiumPVR90OffDsdabyN+3poXXkabaM19p3SPp6sEi6n8As8Ld0Ihu0awKDLlLIYdPrxkcJWauONjIBPTeE2hkk4CiHZ6X02FrCoaLYBuHQVMk0=</Modulus>\r\n  <Exponent>AQAB</Exponent>\r\n</RSAKeyValue>";

        private static string syncPublicKey;

        /// <summary>
        /// Public half only; used to wrap each generated AES key and IV before they are sent.
        /// The built-in key unless the ICSyncPublicKey setting names another (e.g. the key of the
        /// stand-in server in stubs/SeldaNexServer).
        /// </summary>
        internal static string SyncPublicKey {
            get { return syncPublicKey ?? DefaultSyncPublicKey; }
            // Null restores the built-in key. SyncHelper builds its RSA provider from this value
            // once and keeps it, so a key set after the first message has been encrypted is not
            // picked up.
            set { syncPublicKey = value; }
        }

        #endregion

        #region Logged In User Details

        /// <summary>
        /// Process-wide copy of the profile returned at login, written as a set by
        /// SetLoginUserInfo; the setters allow single fields to be changed afterwards.
        /// </summary>
        private static string loggedInUserFirstName;
        private static string loggedInUserLastName;
        private static string loggedInUserCompany;
        private static string loggedInUserEmail;
        private static string loggedInUserLocale;
        private static bool isSupportUser;
        private static string loggedInUserTimeZoneId;

        public static string LoggedInUserFirstName {
            get { return loggedInUserFirstName; }
            set { loggedInUserFirstName = value; }
        }

        public static string LoggedInUserLastName {
            get { return loggedInUserLastName; }
            set { loggedInUserLastName = value; }
        }

        public static string LoggedInUserCompany {
            get { return loggedInUserCompany; }
            set { loggedInUserCompany = value; }
        }

        public static string LoggedInUserEmail {
            get { return loggedInUserEmail; }
            set { loggedInUserEmail = value; }
        }

        public static string LoggedInUserLocale {
            get { return loggedInUserLocale; }
            set { loggedInUserLocale = value; }
        }

        /// <summary>
        /// Read-only from outside; only SetLoginUserInfo changes it.
        /// </summary>
        public static bool IsSupportUser {
            get { return isSupportUser; }
        }

        public static string LoggedInUserTimeZoneId {
            get { return loggedInUserTimeZoneId; }
            set { loggedInUserTimeZoneId = value; }
        }

        /// <summary>
        /// Logged in means a non-blank email was received; the other fields play no part.
        /// </summary>
        public static bool IsLoggedIn {
            get { return !string.IsNullOrWhiteSpace(LoggedInUserEmail); }
        }

        /// <summary>
        /// TryLogin calls this with the decrypted CheckAccessToken reply. Every field is reset on
        /// each call: a missing key leaves its field null, and a null dictionary clears them all,
        /// which also makes IsLoggedIn false. Keys must match exactly, as in "Email".
        /// </summary>
        public static void SetLoginUserInfo(System.Collections.Generic.Dictionary<string, string> result) {

            if (result == null || !result.TryGetValue("FirstName", out loggedInUserFirstName))
                loggedInUserFirstName = null;

            if (result == null || !result.TryGetValue("LastName", out loggedInUserLastName))
                loggedInUserLastName = null;

            if (result == null || !result.TryGetValue("Company", out loggedInUserCompany))
                loggedInUserCompany = null;

            if (result == null || !result.TryGetValue("Email", out loggedInUserEmail))
                loggedInUserEmail = null;

            if (result == null || !result.TryGetValue("Locale", out loggedInUserLocale))
                loggedInUserLocale = null;

            string temp;

            // IsSupport must parse with bool.TryParse: "true" or "True" sets the flag, while "1",
            // "yes" or a missing key leave it false.
            if (result == null || !result.TryGetValue("IsSupport", out temp) || !bool.TryParse(temp, out isSupportUser))
                isSupportUser = false;

            if (result == null || !result.TryGetValue("TimeZoneId", out loggedInUserTimeZoneId))
                loggedInUserTimeZoneId = null;
        }

        #endregion

        #endregion
    }

    #endregion
}
