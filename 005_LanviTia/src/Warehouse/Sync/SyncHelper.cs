/*
 * Runs the client side of the sync protocol: it encrypts outgoing request parameters, decrypts
 * replies, picks a database adapter, polls for the first download and runs background jobs on a
 * private thread pool. Messages use a shared AES session key, wrapped with the RSA public key from
 * SyncConfigurationBase, and the key is replaced three hours after it was made once it has been
 * idle for two seconds. Each message also gets a fresh IV, and a reply must be decrypted with the
 * same key and the IV of its request. Login, dialogs and error messages are passed to the
 * SyncHelperBase instance, which must be assigned before those methods are called.
 */
using System.Threading;
using System.Data;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System;
using System.Web.Services.Protocols;

using Warehouse.Business;
using Warehouse.Sync.Common;

using Warehouse.Sync.ManageService;
using Warehouse.Sync.Common.Vending;
using Warehouse.Sync.Data;

using Newtonsoft.Json;
using Warehouse.Data;
using System.Resources;
using Warehouse.Data.ThreadPool;
using Warehouse.Sync.Exchange;

namespace Warehouse.Sync {
    /// <summary>
    /// Helper class for synchronization
    /// </summary>
    internal static partial class SyncHelper {

        #region Internal variables

        internal const string INSUFFICIENT_ITEMS_EXCEPTION_MARKER = "InsufficientItemAvailabilityException:";

        #region Sync threadpool & jobs

        /// <summary>
        /// Shared pool for FireAndForget; Deinitialize disposes it and sets it to null, after which
        /// FireAndForget returns null and AbortJob does nothing.
        /// </summary>
        private static CustomThreadPool pool = new CustomThreadPool("Sync Thread Pool", true) { MinWorkers = 1, MaxWorkerSleepTime = 180000 };

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Get or set the SyncHelperBase
        /// </summary>
        public static SyncHelperBase SyncHelperBase { get; set; }

        #endregion

        #region Encryption

        /// <summary>
        /// Rotation state for the shared session key, read and written only under
        /// symmetricRegenerationLock.
        /// </summary>
        private static DateTime? lastSymmetricKeyUsage = null;
        private static DateTime? nextSymmetricKeyRegeneration = null;
        private static readonly object symmetricRegenerationLock = new object();

        /// <summary>
        /// Returns the shared AES provider. On first use or after rotation it creates a new key and
        /// IV and wraps both with the RSA public key into encKey and encIV. Each wrapped value is
        /// the RSA output with a leading byte of 1, so it is one byte longer. The false argument to
        /// Encrypt selects PKCS#1 v1.5 padding.
        /// </summary>
        private static SymmetricAlgorithm GetSymmetricProvider() {

            lock (symmetricRegenerationLock) {

                DateTime now = DateTime.Now;

                // Rotation needs both conditions: the three-hour mark has passed and the previous
                // call was more than two seconds ago. Example: a key made at 10:00 is due at
                // 13:00. A call at 13:05 whose previous call was at 13:04:59 keeps the key, while
                // one whose previous call was at 13:02 replaces it. Calls less than two seconds
                // apart keep putting rotation off, so a request and its reply inside that gap use
                // one key.
                if (nextSymmetricKeyRegeneration != null && nextSymmetricKeyRegeneration < now && lastSymmetricKeyUsage != null) {

                    if (lastSymmetricKeyUsage.Value.AddSeconds(2) < now)
                        csp = null;
                }
                if (csp == null) {
                    csp = new AesCryptoServiceProvider();

                    csp.GenerateIV();
                    csp.GenerateKey();

                    // The RSA provider is built only once, from whatever SyncPublicKey returns at
                    // that moment, and reused to wrap every later key.
                    if (rsaPublic == null) {
                        rsaPublic = new RSACryptoServiceProvider();
                        rsaPublic.FromXmlString(SyncConfigurationBase.SyncPublicKey);
                    }

                    byte[] source = rsaPublic.Encrypt(csp.IV, false);

                    encIV = new byte[source.Length + 1];
                    encIV[0] = 1;
                    Array.Copy(source, 0, encIV, 1, source.Length);

                    source = rsaPublic.Encrypt(csp.Key, false);

                    encKey = new byte[source.Length + 1];
                    encKey[0] = 1;
                    Array.Copy(source, 0, encKey, 1, source.Length);

                    nextSymmetricKeyRegeneration = now.AddHours(3);
                }

                // Recorded after the check above, so the next call compares against this call's
                // time.
                lastSymmetricKeyUsage = now;

                return csp;
            }
        }

        private static SymmetricAlgorithm csp;
        private static RSACryptoServiceProvider rsaPublic;

        private static byte[] encIV;
        private static byte[] encKey;

        internal static byte[] GetEncryptedIV(out byte[] iv) {
            // Every message gets an IV of its own: the server reads it from the message and
            // encrypts its reply with it, so the caller keeps it for the parameters and the reply.
            lock (symmetricRegenerationLock) {
                // GetSymmetricProvider takes the same lock, and Monitor locks are re-entrant, so
                // the nested lock does not block. GenerateIV replaces the IV on the shared
                // provider, and encIV is overwritten with the wrapped new IV.
                GetSymmetricProvider().GenerateIV();
                iv = csp.IV;

                byte[] source = rsaPublic.Encrypt(iv, false);
                encIV = new byte[source.Length + 1];
                encIV[0] = 1;
                Array.Copy(source, 0, encIV, 1, source.Length);
                return encIV;
            }
        }

        /// <summary>
        /// Calls GetSymmetricProvider first, so a missing key is created or a due rotation happens
        /// before the wrapped key is read. Parameters must then be encrypted soon after, because a
        /// later rotation would give them a different key.
        /// </summary>
        internal static byte[] GetEncryptedKey() {
            GetSymmetricProvider();
            return encKey;
        }

        internal static byte[] GetEncryptedParams(Dictionary<string, string> parameters, byte[] iv) {

            string json = JsonConvert.SerializeObject(parameters);
            // Parameters travel as UTF-8 JSON encrypted with the current session key and the
            // message's IV, so the server needs the matching wrapped key from the same period.
            SymmetricAlgorithm provider = GetSymmetricProvider();
            // The key comes from the provider and the IV from the caller; the provider's own IV is
            // not used, so the IV passed must be the one whose wrapped form goes with the message.
            return Encryption.EncryptArray(Encoding.UTF8.GetBytes(json), provider.CreateEncryptor(provider.Key, iv));
        }

        #endregion

        #region Encoding

        internal static string GetDecryptedString(byte[] encParams, byte[] iv) {

            // Uses the current key directly without regenerating, so a reply must be decrypted
            // before the key rotates; the field is null until a request has been encrypted.
            // The IV is the one of the request the reply answers.
            byte[] result = Encryption.DecryptArray(encParams, csp.CreateDecryptor(csp.Key, iv));

            // A null from DecryptArray is passed on as null rather than as an empty string;
            // GetDecryptedResult turns it into an empty dictionary.
            if (result == null)
                return null;

            return Encoding.UTF8.GetString(result);
        }

        /// <summary>
        /// Decrypts like GetDecryptedString, then gunzips the plaintext before UTF-8 decoding, for
        /// replies compressed because of the GZip parameter that RequestUserProfile sends.
        /// </summary>
        internal static string GetGUnZipString(byte[] encParams, byte[] iv) {

            byte[] result = Encryption.DecryptArray(encParams, csp.CreateDecryptor(csp.Key, iv));

            if (result == null)
                return null;

            return Encoding.UTF8.GetString(DataHelper.GUnZip(result));
        }

        /// <summary>
        /// A null decryption and text that fails to deserialize both give an empty dictionary, so
        /// callers cannot tell a failed reply from an empty one.
        /// </summary>
        internal static Dictionary<string, string> GetDecryptedResult(byte[] encParams, byte[] iv) {

            string values = GetDecryptedString(encParams, iv);

            if (values == null)
                return new Dictionary<string, string>();

            try {
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(values);
            }
            catch (Exception) {
                return new Dictionary<string, string>();
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Get the synchronization adapter
        /// </summary>
        internal static IClientManagingAdapter GetSyncAdapter(DataProvider provider = null) {
            
            // A null provider means the application's current data access provider.
            if (provider == null)
                provider = BusinessDomain.DataAccessProvider;

            // Chooses the adapter by the provider's runtime type, testing MySQL, SQLite and MSSQL
            // in turn; any other provider type gets null. Each adapter passes through
            // PrepareDatabaseAdapter, which returns it unchanged unless a SyncHelperBase subclass
            // overrides it.
            Warehouse.Data.MySQL.DataProvider mySQLProvider = provider as Warehouse.Data.MySQL.DataProvider;

            if (mySQLProvider != null)
                return SyncHelperBase.PrepareDatabaseAdapter(new Warehouse.Sync.Data.MySQL.DatabaseAdapter(mySQLProvider));

            Warehouse.Data.SQLite.DataProvider sqlite3Provider = provider as Warehouse.Data.SQLite.DataProvider;

            if (sqlite3Provider != null)
                return SyncHelperBase.PrepareDatabaseAdapter(new Warehouse.Sync.Data.SQLite.DatabaseAdapter(sqlite3Provider));

            Warehouse.Data.MSSQL.DataProvider mssqlProvider = provider as Warehouse.Data.MSSQL.DataProvider;
            if (mssqlProvider != null)
                return SyncHelperBase.PrepareDatabaseAdapter(new Warehouse.Sync.Data.MSSQL.DatabaseAdapter(mssqlProvider));

            return null;
        }

        #endregion

        #region Security / Login

        /// <summary>
        /// Opens the activation and support form
        /// </summary>
        internal static bool OpenManagement(bool tryLogin = true, bool openLicensingAtStartup = false) {

            return SyncHelperBase.OpenManagement(tryLogin, openLicensingAtStartup);
        }

        /// <summary>
        /// Tries the login by webservice + opens a dialog for entering the confirmation code
        /// /as long as necessary until licensing activation it's either aborted or successful.
        /// </summary>
        internal static bool TryLogin() {

            return SyncHelperBase.TryLogin();
        }

        /// <summary>
        /// Show the dialog for the confirm code
        /// </summary>
        /// <param name="confirmationCode">result</param>
        /// <param name="retry">do another server attempt?</param>
        /// <returns>did user press next/ok?</returns>
        internal static bool ShowConfirmationCodeMessage(ref string confirmationCode, ref bool retry) {

            // The ref parameters are passed on as out, so whatever the caller put in them is
            // discarded and replaced by the dialog's values.
            return SyncHelperBase.ShowConfirmationCodeMessage(out confirmationCode, out retry);
        }

        /// <summary>
        /// Shows the confirmation code retry message
        /// </summary>
        /// <param name="confirmationCode"></param>
        /// <param name="retry"></param>
        /// <returns></returns>
        internal static bool ShowConfirmationCodeRetryMessage(ref string confirmationCode, ref bool retry) {

            // As in ShowConfirmationCodeMessage, the incoming ref values are discarded and
            // overwritten.
            return SyncHelperBase.ShowConfirmationCodeRetryMessage(out confirmationCode, out retry);
        }

        #endregion

        #region Asynchronous calls

        /// <summary>
        /// Get user profile information
        /// </summary>
        internal static UserProfileDescription RequestUserProfile(Guid? groupId = null, bool withLicensingStatus = false, bool withSupportInfo = false, bool silent = true) {

            // Each call builds its own helper and Manage instance and subscribes the completion
            // handler before starting, so calls do not share reply state.
            AsyncHelper<RequestUserProfileCompletedEventArgs> asyncHelper = new AsyncHelper<RequestUserProfileCompletedEventArgs>();
            Manage manageService = asyncHelper.GetManagingInstance();

            manageService.RequestUserProfileCompleted += asyncHelper.CompletedHandler;

            // GroupId is sent as an empty string when null. GZip is always requested, which is why
            // the reply is read through GetGUnZipString. The two optional flags are added only
            // when true and are never sent as false.
            Dictionary<string, string> parameters = new Dictionary<string, string> {
                { "GroupId", groupId?.ToString() ?? string.Empty },
                { "UserLocale", Translator.CurrentLocale },
                { "GZip", "true" }
            };

            if (withLicensingStatus)
                parameters.Add("IncludeCurrentUserLicensingStatus", "true");

            if (withSupportInfo)
                parameters.Add("IncludeSupportInfo", "true");

            asyncHelper.Run(manageService.RequestUserProfileAsync, parameters, true);

            // A null result means no reply arrived: the error, if any, is logged and null is
            // returned, even when silent is false.
            if (asyncHelper.Result == null) {
                if (asyncHelper.LastError != null)
                    ErrorHandling.LogException(asyncHelper.LastError);
                else
                    ErrorHandling.LogError("Result is null");
                return null;
            }

            var errorCode = asyncHelper.TryGetErrorMessage();

            // With no error code, the gunzipped reply is deserialized as a UserProfileDescription.
            if (errorCode == null)
                return JsonConvert.DeserializeObject<UserProfileDescription>(asyncHelper.GetGUnZipString());

            // With silent false, the server's error code becomes the ApplicationException message;
            // otherwise it is only logged.
            if (!silent)
                throw new ApplicationException(errorCode);
            ErrorHandling.LogError(errorCode);
            return null;
        }

        #endregion

        #region Initial download

        /// <summary>
        /// Waits until the minimal required entities for usage are downloaded
        /// </summary>
        public static bool TryDownloadMandatoryData(object progress = null, bool allowCancel = true) {

            // Already initialized
            if (SyncClient.GetReplicaInitialized())
                return true;

            // Tracks whether this call opened the progress dialog, so the finally block closes
            // only a dialog it owns; a dialog passed in is left open for the caller.
            bool dialogCreated = false;

            if (progress == null) {

                dialogCreated = true;
                progress = SyncHelperBase.StartGenericProgress();
            }

            // Start counting
            SyncHelperBase.End = DateTime.Now.AddSeconds(SyncConfiguration.Addin.ICInitialDownloadTimeout);

            try {
                SyncHelperBase.SetDownloadingMessage(progress);

                // The response handler is attached only when cancelling is allowed, and the
                // finally block removes it on the same condition.
                if (allowCancel)
                    SyncHelperBase.AddResponseHandler(progress);

                // End is read again on every pass, so anything that moves it changes when the wait
                // ends. With the default 180-second timeout and a 70 ms sleep, the replica is
                // checked at most about 2,570 times before the method returns false.
                while (SyncHelperBase.End > DateTime.Now) {

                    SyncHelperBase.Pulse(progress);

                    if (SyncClient.GetReplicaInitialized())
                        return true;
                    Thread.Sleep(70);
                }
            }
            finally {

                if (allowCancel)
                    SyncHelperBase.RemoveResponseHandler(progress);

                if (dialogCreated)
                    SyncHelperBase.CloseProgress(progress);
            }

            return false;
        }

        #endregion

        #region Asynchronous calls

        /// <summary>
        /// Fires and forget the task
        /// </summary>
        /// <param name="target">the job</param>
        /// <returns>the job wrapper</returns>
        internal static JobWrapper FireAndForget(Action target) {

            // The wrapper is built before the pool check, but a null pool returns null without
            // queueing it.
            JobWrapper jobWrapper = new JobWrapper(state => target.Invoke(), null);

            CustomThreadPool threadPool = pool;

            if (threadPool == null)
                return null;

            // An ApplicationException while queueing is swallowed and the wrapper is still
            // returned, so a non-null result does not prove the job was queued. Exceptions thrown
            // by the target surface only through job_Finished, which logs them.
            try {
                jobWrapper.Finished += job_Finished;
                threadPool.EnqueueJob(jobWrapper);
            }
            catch (ApplicationException) {}
            return jobWrapper;
        }

        /// <summary>
        /// Called when any job finished
        /// </summary>
        private static void job_Finished(object sender, WorkFinishedEventArgs e) {

            if (e.Exception != null)
                ErrorHandling.LogException(e.Exception);
        }

        /// <summary>
        /// Aborts transactions if any
        /// </summary>
        internal static void AbortJob(JobWrapper job) {

            // There is nothing to abort for a null or already finished job.
            if (job == null || job.IsFinished)
                return;
        
            CustomThreadPool threadPool = pool;

            if (threadPool == null)
                return;

            // Blocks the caller until the aborted job reports that it has finished.
            threadPool.AbortJob(job);
            job.WaitFinished();
        }

        #endregion

        /// <summary>
        /// Gets all vending machine types
        /// </summary>
        /// <returns></returns>
        internal static KeyValuePair<VendingMachineType, string>[] GetAllVendingMachineTypes() {

            // Fixed pairs of enum value and display label; unlike the sync intervals below, these
            // labels are not passed through Translator.
            return new KeyValuePair<VendingMachineType, string>[] {
                new KeyValuePair<VendingMachineType, string>(VendingMachineType.Incotex181F, "Incotex 181F"),
                new KeyValuePair<VendingMachineType, string>(VendingMachineType.ZanussiFSE600, "Zanussi FSE 600"),
                new KeyValuePair<VendingMachineType, string>(VendingMachineType.ZanussiVeneziaLX, "Zanussi Venezia LX"),
                new KeyValuePair<VendingMachineType, string>(VendingMachineType.ZanussiVenezia, "Zanussi Venezia"),
                new KeyValuePair<VendingMachineType, string>(VendingMachineType.ZanussiBrio, "Zanussi Brio"),
                new KeyValuePair<VendingMachineType, string>(VendingMachineType.ZanussiZenith, "Zanussi Zenith"),
            };
        }

        /// <summary>
        /// Gets all fiscal device types
        /// </summary>
        /// <returns></returns>
        internal static KeyValuePair<FiscalDeviceType, string>[] GetAllFiscalDeviceTypes() {

            return new KeyValuePair<FiscalDeviceType, string>[] {
                new KeyValuePair<FiscalDeviceType, string>(FiscalDeviceType.IncotexFVCKL, "Incotex FVC KL")
            };
        }

        internal static KeyValuePair<int, string>[] GetAccountingAutoSyncIntervals() {

            // Callers receive the keys 0, -24 and -168; going by the labels, the magnitudes match
            // the hours in a day and in a week. The labels are translated on each call, so they
            // follow the current locale.
            return new KeyValuePair<int, string>[] {
                new KeyValuePair<int, string>(0, Translator.GetString("No auto sync")),
                new KeyValuePair<int, string>(-24, Translator.GetString("Every day at midnight")),
                new KeyValuePair<int, string>(-168, Translator.GetString("Every Sunday midnight"))
            };
        }

        internal static bool HandleCommonError(string errorCode) {

            return SyncHelperBase.HandleCommonError(errorCode);
        }

        public static void Deinitialize() {

            // A second call finds pool null and returns.
            if (pool == null)
                return;

            pool.Dispose();
            pool = null;
        }
    }
}
