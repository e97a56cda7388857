/*
 * Provides the shared logic behind SyncHelper: the access-token login loop, the mapping of common
 * server error codes to user messages, and the download of GDPR encryption settings. Every dialog
 * and message is left to abstract members that a UI-specific subclass implements. TryLogin drives
 * the Manage service through AsyncHelper and, on success, stores the returned profile in
 * SyncConfigurationBase. The GDPR download stores its settings in gdprSettings and hands them to
 * DataEncryptionHelper, and End holds the deadline that SyncHelper.TryDownloadMandatoryData polls
 * against.
 */
using System;
using System.Collections.Generic;
using Warehouse.Sync.Common.GDPR;
using Warehouse.Business.Entities;
using Warehouse.Sync.Exchange;
using Warehouse.Sync.ManageService;
using Warehouse.Sync.Common;
using Newtonsoft.Json;
using Warehouse.Business;

namespace Warehouse.Sync {
    internal abstract class SyncHelperBase {

        /// <summary>
        /// Set by TryDownloadEncryptionInformation; DiscardEncryptionInformation detaches the
        /// handlers but leaves this field as it is.
        /// </summary>
        protected GDPRSettingsDescription gdprSettings;

        public abstract bool OpenManagement(bool tryLogin = true, bool openLicensingAtStartup = false);
        public abstract void Welcome();
        public abstract bool ShowConfirmationCodeMessage(out string confirmationCode, out bool retry);
        public abstract bool ShowConfirmationCodeRetryMessage(out string confirmationCode, out bool retry);
        public abstract void SyncUserLogin();
        public abstract object StartLoginProgress();
        protected abstract EventHandler GetPulseCallback(object dialog);
        public abstract object StartGenericProgress();
        public abstract void CloseProgress(object dialog);
        public abstract void SetDownloadingMessage(object dialog);
        public abstract void Pulse(object dialog);
        public abstract void AddResponseHandler(object dialog);
        public abstract void RemoveResponseHandler(object dialog);
        public abstract void ShowErrorMessage(string message);
        public abstract void DisplayDatabaseUpgrading(bool show);

        public DateTime End { get; set; }

        /// <summary>
        /// Returns true as soon as the stored token passes CheckAccessToken, after saving the
        /// profile from the reply. Otherwise the error code picks the next step. The two
        /// confirmation-code cases ask the user for a code and loop while the dialog sets retry.
        /// Any other code, including a missing token, clears the token and runs SyncUserLogin,
        /// which ends the loop.
        /// </summary>
        internal bool TryLogin() {
            // Checked before the token, so the welcome appears even when no token is stored.
            if (SyncConfiguration.Addin.ICDisplayWelcome && !SyncConfigurationBase.WelcomeDisplayed) {
                Welcome();
                SyncConfigurationBase.WelcomeDisplayed = true;
            }
            // One helper and service instance serve every pass of the loop; only the parameters
            // change.
            AsyncHelper<CheckAccessTokenCompletedEventArgs> asyncHelper = new AsyncHelper<CheckAccessTokenCompletedEventArgs>();
            Manage manageService = asyncHelper.GetManagingInstance();
            manageService.CheckAccessTokenCompleted += asyncHelper.CompletedHandler;

            bool retry = false;
            string confirmationCode = null;

            do {
                string errorCode;

                if (!String.IsNullOrWhiteSpace(SyncConfiguration.Addin.ICAccessToken)) {
                    object dialog = null;
                    try {
                        dialog = StartLoginProgress();
                        EventHandler pulseCallback = GetPulseCallback(dialog);
                        asyncHelper.Pulse += pulseCallback;

                        Dictionary<string, string> parameters = new Dictionary<string, string>();

                        // Example: the first pass sends no code and gets ConfirmationCodeRequired.
                        // The user enters a code, retry comes back true, and the second pass sends
                        // it as ConfirmationCode.
                        if (confirmationCode != null)
                            parameters.Add("ConfirmationCode", confirmationCode);
                        asyncHelper.Run(manageService.CheckAccessTokenAsync, parameters, true);
                        asyncHelper.Pulse -= pulseCallback;
                    }
                    finally {
                        // Runs even if starting the dialog or the call throws, so CloseProgress
                        // must accept the null dialog left when StartLoginProgress fails.
                        CloseProgress(dialog);
                    }
                    errorCode = asyncHelper.TryGetErrorMessage();

                    // Success needs both no transport error and no error code in the reply.
                    if (!asyncHelper.Error && errorCode == null) {
                        SyncConfigurationBase.SetLoginUserInfo(asyncHelper.GetDescryptedResult());
                        return true;
                    }
                } else {
                    errorCode = "InvalidAccessToken";
                }

                switch (errorCode) {
                    case "ConfirmationCodeRequired":
                        // A false from the dialog ends login with false and keeps the stored
                        // token.
                        if (!ShowConfirmationCodeMessage(out confirmationCode, out retry))
                            return false;
                        break;
                    case "InvalidConfirmationCode":
                        if (!ShowConfirmationCodeRetryMessage(out confirmationCode, out retry))
                            return false;
                        break;
                    default:
                        // Any unrecognised code is treated as a rejected token, which is cleared
                        // before SyncUserLogin runs.
                        SyncConfiguration.Addin.ICAccessToken = String.Empty;
                        retry = false;
                        SyncUserLogin();
                        break;
                }
            } while (retry);

            // Reached only after the default branch, or when a confirmation dialog returns true
            // with retry false. A token that SyncUserLogin stores gives true here without a server
            // check and without filling the login user info.
            return !String.IsNullOrWhiteSpace(SyncConfiguration.Addin.ICAccessToken);
        }

        /// <summary>
        /// Shows a translated message and returns true for the known codes; any other code returns
        /// false without showing anything, leaving the caller to handle it.
        /// </summary>
        public bool HandleCommonError(string errorCode) {
            string message;
            switch (errorCode) {
                case "GroupNameInUse":
                    message = Translator.GetString("The database group name is already in use!");
                    break;
                case "AccessDenied":
                    message = Translator.GetString("You are not allowed to make this change!");
                    break;
                case "InvalidGroupName":
                    message = Translator.GetString("The database group name is already in use!");
                    break;
                case "ConfirmationCodeRequired":
                    message = Translator.GetString("Your email address is not yet verified! Please verify it before making any changes.");
                    break;
                case "InvalidAccessToken":
                    message = Translator.GetString("Your session timed out! Please login again.");
                    break;
                case "LicenseAlreadyAdded":
                    message = Translator.GetString("There is already a main license added for that period!");
                    break;
                case "NoBasicLicenseToUpgrade":
                    message = Translator.GetString("There is no Basic license installed that can be upgraded! This license can be used only together with a Basic license.");
                    break;
                case "NoProLicenseToUpgrade":
                    message = Translator.GetString("There is no Pro license installed that can be upgraded! This license can be used only together with a Pro license.");
                    break;
                case "ActivationTimeout":
                    message = Translator.GetString("There was an error while contacting the activation server! Please try again later.");
                    break;
                default:
                    return false;
            }

            ShowErrorMessage(message);
            return true;
        }

        /// <summary>
        /// Applied to every adapter that SyncHelper.GetSyncAdapter creates; the default returns it
        /// unchanged.
        /// </summary>
        public virtual IClientManagingAdapter PrepareDatabaseAdapter(IClientManagingAdapter adapter) {
            return adapter;
        }

        #region GDPR

        public virtual bool TryDownloadEncryptionInformation() {

            // The setting name is built from the ServiceType.GDPRCompliance name and defaults to
            // false when missing; with the service not enabled there is nothing to load, which
            // counts as success.
            bool gdprAppEnabled = ConfigEntry.GetBoolValue($"ICS{ServiceType.GDPRCompliance}Enabled", null, null, false);
            if (!gdprAppEnabled)
                return true;

            AsyncHelper<GetGDPRSettingsCompletedEventArgs> asyncHelper = new AsyncHelper<GetGDPRSettingsCompletedEventArgs>();
            Manage manageService = asyncHelper.GetManagingInstance();
            manageService.GetGDPRSettingsCompleted += asyncHelper.CompletedHandler;

            string errorCode = SeldaNexExchangeHelper.RunWithTicksAuth(asyncHelper, manageService.GetGDPRSettingsAsync, new Dictionary<string, string>());

            // InvalidService from the server is also treated as success, with no settings loaded
            // and no handlers attached.
            if (errorCode == "InvalidService")
                return true;

            if (errorCode != null) {
                ErrorHandling.LogError(errorCode);
                return false;
            }

            // A null decrypted reply is logged and reported as failure, and gdprSettings keeps its
            // previous value.
            string values = asyncHelper.GetDecryptedString();
            if (values == null) {
                ErrorHandling.LogError("No GDPR settings received");
                return false;
            }

            gdprSettings = JsonConvert.DeserializeObject<GDPRSettingsDescription>(values);

            // The handlers are attached only after the settings are stored, so they receive the
            // newly downloaded values.
            DataEncryptionHelper.AttachHandlers(gdprSettings);

            return true;
        }

        public virtual void DiscardEncryptionInformation() {
            DataEncryptionHelper.DetachHandlers();
        }

        #endregion
    }
}
