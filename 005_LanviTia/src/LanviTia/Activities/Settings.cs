/*
 * Shows the application and layout settings as checkable rows and as tappable rows that open
 * single-choice dialogs, and writes every change straight back to the shared configuration
 * objects. OnCreate stops early when AutoLoginUser returns true. Otherwise it inflates the layout
 * and builds the locale list. It then calls ReloadAllSettings to fill every control and choice
 * list from BusinessDomain.AppConfiguration and LayoutConfiguration.Addin, wires one click handler
 * per control, and ends with SetStrings for the captions. Changing the language, the country
 * localization or the current device re-runs parts of that loading, so the captions, value labels
 * and choice lists follow the new state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using LanviTia.StartupPages;
using LanviTia.Workflow;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Data.Model;
using Warehouse.TouchScreen;

namespace LanviTia.Activities
{
    /// <summary>
    /// Settings activity with the settings icon. Its field lists and view fields are shared by the
    /// click handlers, ReloadAllSettings, ReloadTranslatableSettings and SetStrings.
    /// </summary>
    [Activity(Icon = "@drawable/ic_action_settings")]
    class Settings : BaseActivity
    {
        #region Fields

        /// <summary>
        /// Pairs of culture name and native name with its first letter raised to upper case. The
        /// list is built once in OnCreate and is not rebuilt on a device or country switch. Both
        /// localization handlers and SetStrings look up entries by culture name.
        /// </summary>
        private List<KeyValuePair<string, string>> localizations;
        /// <summary>
        /// Layout profile names paired with their captions, rebuilt by ReloadTranslatableSettings.
        /// The list is never empty, because a "Default" entry with an empty key is added when no
        /// profiles exist; SetStrings relies on that when it falls back to position 0.
        /// </summary>
        private List<KeyValuePair<string, string>> profiles;
        /// <summary>
        /// Keys run from -3 to 6 and each value is the invariant text of ten to the power of minus
        /// the key. For example, key 2 gives "0.01" and key -3 gives "1000". The key is what is
        /// stored in config.CurrencyPrecision.
        /// </summary>
        private List<KeyValuePair<int, string>> currencyPrecisionValues;
        /// <summary>
        /// Same keys and texts as the currency list, built separately and stored in
        /// config.QuantityPrecision.
        /// </summary>
        private List<KeyValuePair<int, string>> quantityPrecisionValues;
        /// <summary>
        /// Keys 0 through 50, each paired with its own invariant text, so a stored value outside
        /// that range matches no entry.
        /// </summary>
        private List<KeyValuePair<int, string>> defaultNumberOfPeopleValues;
        /// <summary>
        /// Three captions whose positions carry meaning: 0 means off, 1 means the single default
        /// customer flag and 2 means the first unused customer flag. The partner dialog and
        /// ReloadTranslatableSettings both depend on this order.
        /// </summary>
        private string[] autoSelectPartnerValues;
        /// <summary>
        /// The first entry has the key BasePaymentType cast from -1 and the caption "Last used".
        /// The remaining entries come from PaymentType.GetAllBaseTypePairs in the order that call
        /// returns them.
        /// </summary>
        private List<KeyValuePair<BasePaymentType, string>> defaultPaymentTypeValues;
        /// <summary>
        /// Exactly two entries, TotalOwed followed by Zero. Position 0 is the fallback when the
        /// stored value matches neither.
        /// </summary>
        private List<KeyValuePair<DefaultPaymentAmount, string>> defaultPaymentAmountValues;
        /// <summary>
        /// Preset connect timeouts in seconds, from 3 to 50.
        /// </summary>
        private List<KeyValuePair<int, string>> connectTimeoutValues;
        /// <summary>
        /// Preset command timeouts in seconds, from 3 to 180.
        /// </summary>
        private List<KeyValuePair<int, string>> commandTimeoutValues;

        /// <summary>
        /// Fields marked AndroidView hold controls of the Settings layout. Every method in this
        /// class reads or writes them only after SetNavigatedContentView has run in OnCreate.
        /// </summary>
        [AndroidView]
        private TextView lblVisual;
        /// <summary>
        /// When checked, the localization row and both of its labels are disabled, and
        /// ChangeLocalization treats the system setting as the active one.
        /// </summary>
        [AndroidView]
        private CheckedTextView ctvUseSystemLocalization;
        [AndroidView]
        private LinearLayout lilLocalization;
        [AndroidView]
        private TextView lblLocalization;
        [AndroidView]
        private TextView lblLocalizationValue;
        /// <summary>
        /// Divider hidden together with the country localization row when switching country
        /// localization is not offered.
        /// </summary>
        [AndroidView]
        private View divCountryLocalization;
        [AndroidView]
        private LinearLayout lilCountryLocalization;
        [AndroidView]
        private TextView lblCountryLocalization;
        [AndroidView]
        private TextView lblCountryLocalizationValue;
        [AndroidView]
        private LinearLayout lilLayoutProfile;
        [AndroidView]
        private TextView lblLayoutProfile;
        [AndroidView]
        private TextView lblLayoutProfileValue;
        [AndroidView]
        private CheckedTextView ctvFullScreen;
        [AndroidView]
        private LinearLayout lilCurrencyFormat;
        [AndroidView]
        private TextView lblCurrencyFormat;
        [AndroidView]
        private TextView lblCurrencyFormatValue;
        [AndroidView]
        private LinearLayout lilQuantityFormat;
        [AndroidView]
        private TextView lblQuantityFormat;
        [AndroidView]
        private TextView lblQuantityFormatValue;
        [AndroidView]
        private CheckedTextView ctvShowLabelWithImage;
        [AndroidView]
        private CheckedTextView ctvShowPricesInItemButtons;
        [AndroidView]
        private CheckedTextView ctvDisableItemButtonsWithNoAvailabilityAndDisabledAutoProduction;
        [AndroidView]
        private CheckedTextView ctvAutoLogoutOnOperationSave;
        [AndroidView]
        private CheckedTextView ctvCombineDetailsOnOrder;
        [AndroidView]
        private CheckedTextView ctvSplitQuantityIncrementsOnOrder;
        [AndroidView]
        private CheckedTextView ctvAllowFinishSale;
        [AndroidView]
        private CheckedTextView ctvAskForNumberOfPeople;
        [AndroidView]
        private LinearLayout lilDefaultNumberOfPeople;
        [AndroidView]
        private TextView lblDefaultNumberOfPeople;
        [AndroidView]
        private TextView lblDefaultNumberOfPeopleValue;
        [AndroidView]
        private TextView lblPrinting;
        [AndroidView]
        private CheckedTextView ctvPrintSaleCode;
        [AndroidView]
        private CheckedTextView ctvPrintOrderCode;
        [AndroidView]
        private CheckedTextView ctvPrintLocation;
        [AndroidView]
        private CheckedTextView ctvPrintPartner;
        [AndroidView]
        private CheckedTextView ctvPrintOperator;
        /// <summary>
        /// Shown checked only when both the layout flag and the workflow manager's
        /// AllowNonFiscalPartialReceipts are true, and it is disabled when the manager disallows
        /// partial receipts.
        /// </summary>
        [AndroidView]
        private CheckedTextView ctvPrintPartialReceipts;
        [AndroidView]
        private CheckedTextView ctvPauseWhenPrintingMultipleReceipts;
        [AndroidView]
        private TextView lblScanning;
        [AndroidView]
        private CheckedTextView ctvShowScanBarcodeInLocations;
        [AndroidView]
        private CheckedTextView ctvShowScanBarcodeInPartners;
        [AndroidView]
        private CheckedTextView ctvShowScanBarcodeInOperations;
        [AndroidView]
        private CheckedTextView ctvShowScanBarcodeInPriceChecker;
        [AndroidView]
        private CheckedTextView ctvAskForQuantityWhenBarcodeIsScannedInOperations;
        [AndroidView]
        private TextView lblOperations;
        [AndroidView]
        private CheckedTextView ctvAutoSelectLocation;
        [AndroidView]
        private LinearLayout lilAutoSelectPartner;
        [AndroidView]
        private TextView lblAutoSelectPartner;
        [AndroidView]
        private TextView lblAutoSelectPartnerValue;
        /// <summary>
        /// Switching this off is refused while any item still has negative availability.
        /// </summary>
        [AndroidView]
        private CheckedTextView ctvAllowNegativeAvailability;
        [AndroidView]
        private CheckedTextView ctvCheckAvailabilityWhenTakingOrders;
        [AndroidView]
        private CheckedTextView ctvUseSalesTax;
        [AndroidView]
        private CheckedTextView ctvUseVATIncluded;
        [AndroidView]
        private CheckedTextView ctvUseLastPurchasePriceByDefaultInPurchases;
        [AndroidView]
        private CheckedTextView ctvRecalculateQuantityWhenChangingTheMeasurementUnit;
        [AndroidView]
        private CheckedTextView ctvCheckForExternalModificationBeforeSave;
        [AndroidView]
        private TextView lblPayments;
        /// <summary>
        /// Enabled, and given a click handler, only when the restriction tree grants access to
        /// editing payment types.
        /// </summary>
        [AndroidView]
        private TextView lblPaymentTypes;
        /// <summary>
        /// Enabled, and given a click handler, only when the restriction tree grants access to
        /// editing payment processors.
        /// </summary>
        [AndroidView]
        private TextView lblPaymentProcessors;
        [AndroidView]
        private LinearLayout lilDefaultPaymentType;
        [AndroidView]
        private TextView lblDefaultPaymentType;
        [AndroidView]
        private TextView lblDefaultPaymentTypeValue;
        [AndroidView]
        private LinearLayout lilDefaultPaymentAmount;
        [AndroidView]
        private TextView lblDefaultPaymentAmount;
        [AndroidView]
        private TextView lblDefaultPaymentAmountValue;
        [AndroidView]
        private CheckedTextView ctvOnlyFullyPaidSalesCanBeSaved;
        [AndroidView]
        private TextView lblSpecial;
        [AndroidView]
        private LinearLayout lilStartupPage;
        [AndroidView]
        private TextView lblStartupPage;
        [AndroidView]
        private TextView lblStartupPageValue;
        /// <summary>
        /// Enabled only with the workstation edit access right. Picking a device reloads the
        /// settings of that workstation.
        /// </summary>
        [AndroidView]
        private LinearLayout lilWorkstation;
        [AndroidView]
        private TextView lblWorkstation;
        [AndroidView]
        private TextView lblWorkstationValue;
        [AndroidView]
        private CheckedTextView ctvAutoReconnectWiFi;
        [AndroidView]
        private CheckedTextView ctvShowItemSuggestionsWhenNotFound;
        /// <summary>
        /// Picking a value here saves it and also applies it to the live data access provider.
        /// </summary>
        [AndroidView]
        private LinearLayout lilDbConnectTimeout;
        [AndroidView]
        private TextView lblDbConnectTimeout;
        [AndroidView]
        private TextView lblDbConnectTimeoutValue;
        /// <summary>
        /// Picking a value here saves it and also applies it to the live data access provider.
        /// </summary>
        [AndroidView]
        private LinearLayout lilDbCommandTimeout;
        [AndroidView]
        private TextView lblDbCommandTimeout;
        [AndroidView]
        private TextView lblDbCommandTimeoutValue;
        [AndroidView]
        private TextView lblFeedback;
        [AndroidView]
        private CheckedTextView ctvVerboseErrorLogging;

        #endregion

        #region OnCreate

        /// <summary>
        /// Builds the screen. The base setup and the auto-login check come first, then the layout,
        /// the locale list, the loaded values, the click handlers and finally the captions.
        /// SetStrings must stay last, because it indexes into localizations and profiles, which are
        /// created earlier in this method.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // When AutoLoginUser returns true, nothing below runs: the layout is never set and no
            // handler is wired.
            if (AutoLoginUser())
                return;

            // Must come before any access to the view fields, which the reload and the handler
            // wiring below both touch.
            SetNavigatedContentView(Resource.Layout.Settings);

            // config and lConfig are captured by every handler below, so each handler writes
            // directly into the live configuration objects that the rest of the application reads.
            var config = BusinessDomain.AppConfiguration;
            var lConfig = LayoutConfiguration.Addin;

            // Built here rather than in ReloadAllSettings, so it is filled once per activity
            // instance.
            localizations = BusinessDomain.GetAvailableLocales().Select(l => new KeyValuePair<string, string>(l.Name, l.NativeName.ToFirstUpper())).ToList();

            // Creates every choice list that the dialogs below index into and sets each checkbox
            // from the stored values, before any handler can run.
            ReloadAllSettings();

            // visual
            ctvUseSystemLocalization.Click += (sender, args) =>
                {
                    // CheckedTextView does not toggle itself on click, so each handler calls
                    // Toggle first and then reads Checked as the new value. The same pattern
                    // repeats for every checkbox below.
                    ctvUseSystemLocalization.Toggle();
                    lilLocalization.Enabled = !ctvUseSystemLocalization.Checked;
                    lblLocalization.Enabled = !ctvUseSystemLocalization.Checked;
                    lblLocalizationValue.Enabled = !ctvUseSystemLocalization.Checked;

                    // Passes the stored culture name when it is still in the list and an empty
                    // string otherwise. For example, with "de" stored and present,
                    // ChangeLocalization receives "de" and only the system flag changes.
                    var i = localizations.FindIndex(pair => pair.Key == config.Localization);
                    ChangeLocalization(i >= 0 ? localizations[i].Key : string.Empty);
                };
            lilLocalization.Click += (sender, args) =>
                {
                    // Can be -1 when the stored culture is not in the list. The Android
                    // single-choice dialog then opens with no item checked.
                    var currentIndex = localizations.FindIndex(pair => pair.Key == config.Localization);

                    new AlertDialog.Builder(this)
                        .SetTitle(Translator.GetString("Localization"))
                        .SetSingleChoiceItems(localizations.Select(l => l.Value).ToArray(), currentIndex, (o, eventArgs) =>
                            {
                                // Which is the tapped position in the array built from
                                // localizations, so it indexes the same list in the same order.
                                ChangeLocalization(localizations[eventArgs.Which].Key);

                                var dialog = (AlertDialog)o;
                                dialog.Dismiss();
                            })
                        .Show();
                };
            lilCountryLocalization.Click += (sender, args) =>
                {
                    // Only selectable managers are offered, in the order AllWorkflowManagers
                    // returns them. The dialog callback indexes this local list by the tapped
                    // position.
                    var managers = WorkflowManagerBase.AllWorkflowManagers
                        .Where(w => w.IsSelectable)
                        .ToList();
                    // Falls back to a new WorkflowManagerGlobal when the stored code matches no
                    // selectable manager. If the global code is not in the list either,
                    // currentIndex is -1 and nothing is checked.
                    var currentManager = managers.FirstOrDefault(m => m.LocalizationCode == config.LocalizationCode) ?? new WorkflowManagerGlobal();

                    var currentIndex = managers.FindIndex(m => m.LocalizationCode == currentManager.LocalizationCode);

                    new AlertDialog.Builder(this)
                        .SetTitle(Translator.GetString("Country Localization"))
                        .SetSingleChoiceItems(managers.Select(l => l.LocalizationName).ToArray(), currentIndex, (o, eventArgs) =>
                        {
                            var dialog = (AlertDialog)o;
                            // The choice dialog is dismissed before ChangeCountryLocalization
                            // opens its own confirmation dialog.
                            dialog.Dismiss();

                            ChangeCountryLocalization(managers[eventArgs.Which]);
                        })
                        .Show();
                };
            lilLayoutProfile.Click += (sender, args) =>
                {
                    var currentIndex = profiles.FindIndex(pair => pair.Key == lConfig.TouchScreenLayoutProfile);

                    new AlertDialog.Builder(this)
                        .SetTitle(Translator.GetString("Layout Profiles"))
                        .SetSingleChoiceItems(profiles.Select(l => l.Value).ToArray(), currentIndex, (o, eventArgs) =>
                        {
                            // The profile is stored in the layout configuration, saved, and copied
                            // to Entity.StaticEntity.DatabaseProfile before the label is updated.
                            lConfig.TouchScreenLayoutProfile = profiles[eventArgs.Which].Key;
                            config.SaveSetting(() => lConfig.TouchScreenLayoutProfile, lConfig);
                            Entity.StaticEntity.DatabaseProfile = lConfig.TouchScreenLayoutProfile;
                            lblLayoutProfileValue.Text = profiles[eventArgs.Which].Value;

                            var dialog = (AlertDialog)o;
                            dialog.Dismiss();
                        })
                        .Show();
                };
            // Full screen and the other settings in the Special and Feedback groups are stored
            // with a whole config.Save() call instead of a per-property SaveSetting call.
            ctvFullScreen.Click += (sender, args) =>
                {
                    ctvFullScreen.Toggle();
                    config.FullScreen = ctvFullScreen.Checked;
                    config.Save();
                };

            // user experience
            lilCurrencyFormat.Click += (sender, args) =>
                {
                    // Can be -1 when the stored precision lies outside -3 to 6, in which case no
                    // item is checked.
                    var currentIndex = currencyPrecisionValues.FindIndex(pair => pair.Key == config.CurrencyPrecision);

                    new AlertDialog.Builder(this)
                        .SetSingleChoiceItems(currencyPrecisionValues.Select(l => l.Value).ToArray(), currentIndex, (o, eventArgs) =>
                        {
                            var pair = currencyPrecisionValues[eventArgs.Which];
                            // The log line is written while config.CurrencyPrecision still holds
                            // the old value. For example, picking "0.001" with 2 stored logs a
                            // change from 2 to 3. Moving the assignment above this line would log
                            // the new value twice.
                            ApplicationLogEntry.AddNewDetailedMessage(string.Format(Translator.GetString("Prices format changed from {0} to {1}"), config.CurrencyPrecision, pair.Key));

                            config.CurrencyPrecision = pair.Key;
                            config.SaveSetting(() => config.CurrencyPrecision);
                            lblCurrencyFormatValue.Text = pair.Value;

                            var dialog = (AlertDialog)o;
                            dialog.Dismiss();
                        })
                        .Show();
                };
            lilQuantityFormat.Click += (sender, args) =>
                {
                    var currentIndex = quantityPrecisionValues.FindIndex(pair => pair.Key == config.QuantityPrecision);

                    new AlertDialog.Builder(this)
                        .SetSingleChoiceItems(quantityPrecisionValues.Select(l => l.Value).ToArray(), currentIndex, (o, eventArgs) =>
                        {
                            // Taken once and used for both the log line and the assignment, so the
                            // log shows the old and the new key.
                            var newQuantityPrecision = quantityPrecisionValues[eventArgs.Which].Key;

                            // Logged before the assignment so the old precision still appears in
                            // the message.
                            ApplicationLogEntry.AddNewDetailedMessage(string.Format(Translator.GetString("Quantities format changed from {0} to {1}"), config.QuantityPrecision, newQuantityPrecision));

                            config.QuantityPrecision = newQuantityPrecision;
                            config.SaveSetting(() => config.QuantityPrecision);
                            lblQuantityFormatValue.Text = quantityPrecisionValues[eventArgs.Which].Value;

                            var dialog = (AlertDialog)o;
                            dialog.Dismiss();
                        })
                        .Show();
                };
            // Layout settings are written to lConfig and saved by passing lConfig as the second
            // argument to SaveSetting, whereas application settings on config pass only the
            // property expression.
            ctvShowLabelWithImage.Click += (sender, args) =>
                {
                    ctvShowLabelWithImage.Toggle();
                    lConfig.ShowLabelWithItemIcon = ctvShowLabelWithImage.Checked;
                    config.SaveSetting(() => lConfig.ShowLabelWithItemIcon, lConfig);
                };
            ctvShowPricesInItemButtons.Click += (sender, args) =>
                {
                    ctvShowPricesInItemButtons.Toggle();
                    lConfig.ShowPricesInTouchScreenItems = ctvShowPricesInItemButtons.Checked;
                    config.SaveSetting(() => lConfig.ShowPricesInTouchScreenItems, lConfig);
                };
            // Same toggle, assign and save pattern as the other layout checkboxes.
            ctvDisableItemButtonsWithNoAvailabilityAndDisabledAutoProduction.Click += (sender, args) =>
            {
                ctvDisableItemButtonsWithNoAvailabilityAndDisabledAutoProduction.Toggle();
                lConfig.DisableItemButtonsWithNoAvailabilityAndDisabledAutoProduction = ctvDisableItemButtonsWithNoAvailabilityAndDisabledAutoProduction.Checked;
                config.SaveSetting(() => lConfig.DisableItemButtonsWithNoAvailabilityAndDisabledAutoProduction, lConfig);
            };
            ctvAutoLogoutOnOperationSave.Click += (sender, args) =>
            {
                ctvAutoLogoutOnOperationSave.Toggle();
                lConfig.AutoLogoutOnOperationSave = ctvAutoLogoutOnOperationSave.Checked;
                config.SaveSetting(() => lConfig.AutoLogoutOnOperationSave, lConfig);
            };
            ctvCombineDetailsOnOrder.Click += (sender, args) =>
            {
                ctvCombineDetailsOnOrder.Toggle();
                lConfig.CombineDetailsOnOrder = ctvCombineDetailsOnOrder.Checked;
                config.SaveSetting(() => lConfig.CombineDetailsOnOrder, lConfig);
            };
            ctvSplitQuantityIncrementsOnOrder.Click += (sender, args) =>
            {
                ctvSplitQuantityIncrementsOnOrder.Toggle();
                lConfig.SplitQuantityIncrementsOnOrder = ctvSplitQuantityIncrementsOnOrder.Checked;
                config.SaveSetting(() => lConfig.SplitQuantityIncrementsOnOrder, lConfig);
            };
            ctvAllowFinishSale.Click += (sender, args) =>
                {
                    ctvAllowFinishSale.Toggle();
                    lConfig.AllowWorkstationToFinishSale = ctvAllowFinishSale.Checked;
                    config.SaveSetting(() => lConfig.AllowWorkstationToFinishSale, lConfig);
                };
            // The default number of people row and both of its labels are enabled only while
            // asking for the number of people is on, matching what ReloadAllSettings sets at load.
            ctvAskForNumberOfPeople.Click += (sender, args) =>
                {
                    ctvAskForNumberOfPeople.Toggle();
                    lilDefaultNumberOfPeople.Enabled = ctvAskForNumberOfPeople.Checked;
                    lblDefaultNumberOfPeople.Enabled = ctvAskForNumberOfPeople.Checked;
                    lblDefaultNumberOfPeopleValue.Enabled = ctvAskForNumberOfPeople.Checked;
                    lConfig.AskForNumberOfPeople = ctvAskForNumberOfPeople.Checked;
                    config.SaveSetting(() => lConfig.AskForNumberOfPeople, lConfig);
                };
            lilDefaultNumberOfPeople.Click += (sender, args) =>
                {
                    // Because the keys run 0 to 50 in order, the index equals the stored value.
                    // For example, 4 gives position 4, while 60 gives -1 and leaves nothing
                    // checked.
                    var currentIndex = defaultNumberOfPeopleValues.FindIndex(pair => pair.Key == lConfig.DefaultNumberOfPeople);

                    new AlertDialog.Builder(this)
                        .SetSingleChoiceItems(defaultNumberOfPeopleValues.Select(l => l.Value).ToArray(), currentIndex, (o, eventArgs) =>
                        {
                            lConfig.DefaultNumberOfPeople = defaultNumberOfPeopleValues[eventArgs.Which].Key;
                            config.SaveSetting(() => lConfig.DefaultNumberOfPeople, lConfig);
                            lblDefaultNumberOfPeopleValue.Text = defaultNumberOfPeopleValues[eventArgs.Which].Value;

                            var dialog = (AlertDialog)o;
                            dialog.Dismiss();
                        })
                        .Show();
                };

            // printing
            ctvPrintSaleCode.Click += (sender, args) =>
                {
                    ctvPrintSaleCode.Toggle();
                    config.PrintSaleCode = ctvPrintSaleCode.Checked;
                    config.SaveSetting(() => config.PrintSaleCode);
                };
            ctvPrintOrderCode.Click += (sender, args) =>
                {
                    ctvPrintOrderCode.Toggle();
                    config.PrintOrderCodeOnReceipts = ctvPrintOrderCode.Checked;
                    config.SaveSetting(() => config.PrintOrderCodeOnReceipts);
                };
            ctvPrintLocation.Click += (sender, args) =>
                {
                    ctvPrintLocation.Toggle();
                    config.PrintLocationOnReceipts = ctvPrintLocation.Checked;
                    config.SaveSetting(() => config.PrintLocationOnReceipts);
                };
            ctvPrintPartner.Click += (sender, args) =>
                {
                    ctvPrintPartner.Toggle();
                    config.PrintPartnerOnReceipts = ctvPrintPartner.Checked;
                    config.SaveSetting(() => config.PrintPartnerOnReceipts);
                };
            ctvPrintOperator.Click += (sender, args) =>
                {
                    ctvPrintOperator.Toggle();
                    config.PrintOperatorOnReceipts = ctvPrintOperator.Checked;
                    config.SaveSetting(() => config.PrintOperatorOnReceipts);
                };
            ctvPrintPartialReceipts.Click += (sender, args) =>
                {
                    ctvPrintPartialReceipts.Toggle();
                    lConfig.PrintPartialCustomerReceipts = ctvPrintPartialReceipts.Checked;
                    config.SaveSetting(() => lConfig.PrintPartialCustomerReceipts, lConfig);
                };
            // Saved as an application setting on config, unlike the partial receipts flag above
            // it.
            ctvPauseWhenPrintingMultipleReceipts.Click += (sender, args) =>
                {
                    ctvPauseWhenPrintingMultipleReceipts.Toggle();
                    config.PauseWhenPrintingMultipleReceipts = ctvPauseWhenPrintingMultipleReceipts.Checked;
                    config.SaveSetting(() => config.PauseWhenPrintingMultipleReceipts);
                };

            // scanning

            ctvShowScanBarcodeInLocations.Click += (sender, args) =>
            {
                ctvShowScanBarcodeInLocations.Toggle();
                config.ShowScanBarcodeInLocations = ctvShowScanBarcodeInLocations.Checked;
                config.SaveSetting(() => config.ShowScanBarcodeInLocations);
            };
            ctvShowScanBarcodeInPartners.Click += (sender, args) =>
            {
                ctvShowScanBarcodeInPartners.Toggle();
                config.ShowScanBarcodeInPartners = ctvShowScanBarcodeInPartners.Checked;
                config.SaveSetting(() => config.ShowScanBarcodeInPartners);
            };
            ctvShowScanBarcodeInOperations.Click += (sender, args) =>
            {
                ctvShowScanBarcodeInOperations.Toggle();
                config.ShowScanBarcodeInOperations = ctvShowScanBarcodeInOperations.Checked;
                config.SaveSetting(() => config.ShowScanBarcodeInOperations);
            };
            ctvShowScanBarcodeInPriceChecker.Click += (sender, args) =>
            {
                ctvShowScanBarcodeInPriceChecker.Toggle();
                config.ShowScanBarcodeInPriceChecker = ctvShowScanBarcodeInPriceChecker.Checked;
                config.SaveSetting(() => config.ShowScanBarcodeInPriceChecker);
            };
            ctvAskForQuantityWhenBarcodeIsScannedInOperations.Click += (sender, args) =>
            {
                ctvAskForQuantityWhenBarcodeIsScannedInOperations.Toggle();
                config.AskForQuantityWhenBarcodeIsScannedInOperations = ctvAskForQuantityWhenBarcodeIsScannedInOperations.Checked;
                config.SaveSetting(() => config.AskForQuantityWhenBarcodeIsScannedInOperations);
            };

            // operations
            ctvAutoSelectLocation.Click += (sender, args) =>
                {
                    ctvAutoSelectLocation.Toggle();
                    lConfig.AutoChooseSingleLocations = ctvAutoSelectLocation.Checked;
                    config.SaveSetting(() => lConfig.AutoChooseSingleLocations, lConfig);
                };
            lilAutoSelectPartner.Click += (sender, args) =>
                {
                    // Maps the two flags to the dialog position. The single default customer flag
                    // is checked first, so when both flags are true position 1 is shown.
                    int selectedIndex = 0;
                    if (lConfig.AutoChooseSingleDefaultCustomer)
                        selectedIndex = 1;
                    else if (lConfig.AutoChooseFirstUnusedCustomer)
                        selectedIndex = 2;

                    new AlertDialog.Builder(this)
                        .SetTitle(Translator.GetString("Auto choose customer"))
                        .SetSingleChoiceItems(autoSelectPartnerValues, selectedIndex, (o, eventArgs) =>
                            {
                                // Each branch leaves at most one flag set. Both flags are then
                                // saved every time, so the stored pair always matches the chosen
                                // position.
                                switch (eventArgs.Which)
                                {
                                    case 0:
                                        lConfig.AutoChooseSingleDefaultCustomer = false;
                                        lConfig.AutoChooseFirstUnusedCustomer = false;
                                        break;
                                    case 1:
                                        lConfig.AutoChooseSingleDefaultCustomer = true;
                                        lConfig.AutoChooseFirstUnusedCustomer = false;
                                        break;
                                    case 2:
                                        lConfig.AutoChooseSingleDefaultCustomer = false;
                                        lConfig.AutoChooseFirstUnusedCustomer = true;
                                        break;
                                }
                                config.SaveSetting(() => lConfig.AutoChooseSingleDefaultCustomer, lConfig);
                                config.SaveSetting(() => lConfig.AutoChooseFirstUnusedCustomer, lConfig);
                                lblAutoSelectPartnerValue.Text = autoSelectPartnerValues[eventArgs.Which];

                                var dialog = (AlertDialog)o;
                                dialog.Dismiss();
                            })
                        .Show();
                };
            // The check runs only when the setting is currently on, that is, when the user is
            // turning it off. Turning it on has no check.
            ctvAllowNegativeAvailability.Click += (sender, args) =>
                {
                    if (config.AllowNegativeAvailability)
                    {
                        var item = Item.GetWithNegativeAvailability();
                        // When an item with negative availability exists, its name goes into the
                        // message and the handler returns before Toggle, so the checkbox and the
                        // stored value both stay on.
                        if (item != null)
                        {
                            new AlertDialog.Builder(this)
                                .SetPositiveButton(Translator.GetString("OK"), (obj, e) => { })
                                .SetMessage(string.Format(Translator.GetString("There are items like \"{0}\" with negative availability! Make sure that there are no items with negative availability before switching to work without negative availability."), item.Name))
                                .Show();
                            
                            return;
                        }
                    }
                    
                    ctvAllowNegativeAvailability.Toggle();
                    var newValue = ctvAllowNegativeAvailability.Checked;
                    // Logs the On/Off captions of the old value, read from config before the
                    // assignment, and of the new value taken from the checkbox.
                    ApplicationLogEntry.AddNewDetailedMessage(string.Format(Translator.GetString("Working with negative availability changed from {0} to {1}"), config.AllowNegativeAvailability ? Translator.GetString("On") : Translator.GetString("Off"), newValue ? Translator.GetString("On") : Translator.GetString("Off")));
                    config.AllowNegativeAvailability = newValue;
                    config.SaveSetting(() => config.AllowNegativeAvailabilityDb);   
                };
            ctvCheckAvailabilityWhenTakingOrders.Click += (sender, args) =>
                {
                    ctvCheckAvailabilityWhenTakingOrders.Toggle();
                    lConfig.CheckAvailabilityOnOrder = ctvCheckAvailabilityWhenTakingOrders.Checked;
                    config.SaveSetting(() => lConfig.CheckAvailabilityOnOrder, lConfig);
                };
            // After saving, SetStrings is called because the caption of the included-tax checkbox
            // depends on this flag, and the navigation adapter is refreshed so the rest of the
            // screen picks up the change.
            ctvUseSalesTax.Click += (sender, args) => 
                {
                    ctvUseSalesTax.Toggle();
                    config.UseSalesTaxInsteadOfVAT = ctvUseSalesTax.Checked;
                    config.SaveSetting(() => config.UseSalesTaxInsteadOfVATDb);

                    SetStrings();
                    RefreshNavigationAdapter();
                };
            ctvUseVATIncluded.Click += (sender, args) => 
                {
                    ctvUseVATIncluded.Toggle();
                    var newValue = ctvUseVATIncluded.Checked;
                    // Logged before the assignment so the old state is still read from
                    // config.VATIncluded.
                    ApplicationLogEntry.AddNewDetailedMessage(string.Format(Translator.GetString("Working with prices with VAT included changed from {0} to {1}"), config.VATIncluded ? Translator.GetString("On") : Translator.GetString("Off"), newValue ? Translator.GetString("On") : Translator.GetString("Off")));
                    config.VATIncluded = newValue;
                    config.SaveSetting(() => config.VATIncludedDb);
                };
            ctvUseLastPurchasePriceByDefaultInPurchases.Click += (sender, args) => 
                {
                    ctvUseLastPurchasePriceByDefaultInPurchases.Toggle();
                    config.UseLastPurchasePriceByDefaultInPurchases = ctvUseLastPurchasePriceByDefaultInPurchases.Checked;
                    config.SaveSetting(() => config.UseLastPurchasePriceByDefaultInPurchases);
                };
            ctvRecalculateQuantityWhenChangingTheMeasurementUnit.Click += (sender, args) => 
                {
                    ctvRecalculateQuantityWhenChangingTheMeasurementUnit.Toggle();
                    config.RecalculateQuantityWhenChangingTheMeasurementUnit = ctvRecalculateQuantityWhenChangingTheMeasurementUnit.Checked;
                    config.SaveSetting(() => config.RecalculateQuantityWhenChangingTheMeasurementUnit);
                };
            ctvCheckForExternalModificationBeforeSave.Click += (sender, args) =>
                {
                    ctvCheckForExternalModificationBeforeSave.Toggle();
                    config.CheckForExternalModificationBeforeSave = ctvCheckForExternalModificationBeforeSave.Checked;
                    config.SaveSetting(() => config.CheckForExternalModificationBeforeSave);
                };

            // payment
            lblPaymentTypes.Enabled = BusinessDomain.RestrictionTree.HasAccess("mnuEditPaymentTypes");
            if (lblPaymentTypes.Enabled)
            {
                lblPaymentTypes.Click += (sender, args) => StartActivity(new Intent(this, typeof(ChooseEditPaymentTypes)));
            }

            lblPaymentProcessors.Enabled = BusinessDomain.RestrictionTree.HasAccess("mnuEditPaymentProcessors");
            if (lblPaymentProcessors.Enabled)
            {
                lblPaymentProcessors.Click += (sender, args) => StartActivity(new Intent(this, typeof(ChooseEditPaymentProcessors)));
            }

            lilDefaultPaymentType.Click += (sender, args) =>
                {
                    // IndexOf here takes a predicate. When nothing matches, position 0, "Last
                    // used", is checked instead of leaving the dialog without a selection.
                    var currentIndex = defaultPaymentTypeValues.IndexOf(p => p.Key == config.DefaultPaymentType);
                    if (currentIndex < 0)
                        currentIndex = 0;

                    new AlertDialog.Builder(this)
                        .SetTitle(Translator.GetString("Default payment type"))
                        .SetSingleChoiceItems(defaultPaymentTypeValues.Select(p => p.Value).ToArray(), currentIndex, (o, eventArgs) =>
                        {
                            // The chosen key may be the -1 "Last used" value, which is stored as
                            // it is.
                            config.DefaultPaymentType = defaultPaymentTypeValues[eventArgs.Which].Key;
                            config.SaveSetting(() => config.DefaultPaymentTypeDb);
                            lblDefaultPaymentTypeValue.Text = defaultPaymentTypeValues[eventArgs.Which].Value;

                            var dialog = (AlertDialog)o;
                            dialog.Dismiss();
                        })
                        .Show();
                };
            lilDefaultPaymentAmount.Click += (sender, args) =>
                {
                    // Falls back to position 0, TotalOwed, when the stored amount matches neither
                    // entry.
                    var currentIndex = defaultPaymentAmountValues.IndexOf(p => p.Key == config.DefaultPaymentAmount);
                    if (currentIndex < 0)
                        currentIndex = 0;

                    new AlertDialog.Builder(this)
                        .SetTitle(Translator.GetString("Default payment amount"))
                        .SetSingleChoiceItems(defaultPaymentAmountValues.Select(p => p.Value).ToArray(), currentIndex, (o, eventArgs) =>
                            {
                                config.DefaultPaymentAmount = defaultPaymentAmountValues[eventArgs.Which].Key;
                                config.SaveSetting(() => config.DefaultPaymentAmount);
                                lblDefaultPaymentAmountValue.Text = defaultPaymentAmountValues[eventArgs.Which].Value;

                                var dialog = (AlertDialog)o;
                                dialog.Dismiss();
                            })
                        .Show();
                };
            ctvOnlyFullyPaidSalesCanBeSaved.Click += (sender, args) =>
                {
                    ctvOnlyFullyPaidSalesCanBeSaved.Toggle();
                    config.OnlyFullyPaidSalesCanBeSaved = ctvOnlyFullyPaidSalesCanBeSaved.Checked;
                    config.SaveSetting(() => config.OnlyFullyPaidSalesCanBeSaved);
                };

            // special
            lilStartupPage.Click += (sender, args) =>
                {
                    // The list is sorted by Name with string.Compare before the captions and the
                    // current index are taken, so dialog positions and startupPages indices line
                    // up.
                    var startupPages = ApplicationDomain.StartupPages;
                    startupPages.Sort((sp1, sp2) => string.Compare(sp1.Name, sp2.Name));
                    var values = startupPages.Select(s => s.Name).ToArray();
                    var startupPageClass = config.StartupPageClass;
                    var currentIndex = startupPages.IndexOf(s => s.ClassName == startupPageClass);

                    // When the stored class is not among the startup pages, the entry whose class
                    // name is "Warehouse.Presentation.WbpSale" is checked. If that is missing too,
                    // the index stays -1.
                    if (currentIndex < 0)
                        currentIndex = startupPages.IndexOf(s => s.ClassName == "Warehouse.Presentation.WbpSale");

                    new AlertDialog.Builder(this)
                        .SetTitle(Translator.GetString("Change startup screen"))
                        .SetSingleChoiceItems(values, currentIndex, (o, eventArgs) =>
                            {
                                // The class name is what gets stored, and the page name is shown
                                // in the label.
                                config.StartupPageClass = startupPages[eventArgs.Which].ClassName;
                                config.SaveSetting(() => config.StartupPageClass);
                                lblStartupPageValue.Text = startupPages[eventArgs.Which].Name;

                                var dialog = (AlertDialog)o;
                                dialog.Dismiss();
                            })
                        .Show();
                };
            lilWorkstation.Click += (sender, args) =>
                {
                    // Workstations are listed in the order GetAll returns them, and the callback
                    // indexes the same list.
                    var workstations = Workstation.GetAll();
                    var values = workstations.Select(w => w.Name).ToArray();

                    // Matches the current workstation by Id. It is -1 when the current workstation
                    // is not among the returned records.
                    var currentIndex = workstations.IndexOf(w => w.Id == BusinessDomain.CurrentWorkstation.Id);

                    new AlertDialog.Builder(this)
                           .SetTitle(Translator.GetString("Change current device"))
                        .SetSingleChoiceItems(values, currentIndex, (o, eventArgs) =>
                        {
                            // save current settings
                            config.Save(true);

                            // update db obj with current settings
                            var database = workstations[eventArgs.Which];
                            // The chosen workstation record receives the current network
                            // interfaces and is committed before it becomes the current one.
                            database.AssignCurrentNetworkInterfaces();
                            database.CommitChanges();

                            // set current database for future use
                            database.SetAsCurrent();

                            // load new settings
                            config.DatabaseLoad();

                            // Runs after DatabaseLoad so the controls, choice lists and device
                            // label show the newly loaded settings of the chosen workstation.
                            ReloadAllSettings();

                            // requires a call to InitializeHardware
                            BusinessDomain.DeviceManager.HardwareInitialized = false;
                            // The initialized flag is cleared and the basic-hardware signal is
                            // reset together, so both report an uninitialized state after the
                            // switch.
                            BusinessDomain.DeviceManager.BasicHardwareInitialized.Reset();

                            var dialog = (AlertDialog)o;
                            dialog.Dismiss();
                        })
                        .Show();
                };
            // Stored with a whole config.Save() like full screen.
            ctvAutoReconnectWiFi.Click += (sender, args) =>
                {
                    ctvAutoReconnectWiFi.Toggle();
                    config.AutoReconnectWiFi = ctvAutoReconnectWiFi.Checked;
                    config.Save();
                };
            ctvShowItemSuggestionsWhenNotFound.Click += (sender, args) =>
                {
                    ctvShowItemSuggestionsWhenNotFound.Toggle();
                    config.ShowItemSuggestionsWhenNotFound = ctvShowItemSuggestionsWhenNotFound.Checked;
                    config.Save();
                };
            lilDbConnectTimeout.Click += (sender, args) =>
                {
                    var connectTimeoutList = connectTimeoutValues.Select(l => l.Value).ToArray();
                    // Can be -1 when the stored timeout is not a preset, for example 7 seconds. No
                    // item is checked then, and the label keeps the text it had before
                    // ReloadAllSettings ran.
                    var currentIndex = connectTimeoutValues.IndexOf(l => l.Key == config.DbConnectTimeout);

                    new AlertDialog.Builder(this)
                        .SetTitle(Translator.GetString("Change connect timeout"))
                        .SetSingleChoiceItems(connectTimeoutList, currentIndex, (o, eventArgs) =>
                        {
                            var connectTimeout = connectTimeoutValues[eventArgs.Which];
                            lblDbConnectTimeoutValue.Text = connectTimeout.Value;
                            config.DbConnectTimeout = connectTimeout.Key;
                            config.Save();
                            // Applied to BusinessDomain.DataAccessProvider right away as well as
                            // saved, so new connections use the new value without reloading the
                            // configuration.
                            BusinessDomain.DataAccessProvider.ConnectTimeout = connectTimeout.Key;

                            var dialog = (AlertDialog)o;
                            dialog.Dismiss();
                        })
                        .Show();
                };
            lilDbCommandTimeout.Click += (sender, args) =>
                {
                    var commandTimeoutList = commandTimeoutValues.Select(l => l.Value).ToArray();
                    // Can be -1 for a stored timeout that is not a preset, in which case no item
                    // is checked.
                    var currentIndex = commandTimeoutValues.IndexOf(l => l.Key == config.DbCommandTimeout);

                    new AlertDialog.Builder(this)
                        .SetTitle(Translator.GetString("Change command timeout"))
                        .SetSingleChoiceItems(commandTimeoutList, currentIndex, (o, eventArgs) =>
                        {
                            var commandTimeout = commandTimeoutValues[eventArgs.Which];
                            lblDbCommandTimeoutValue.Text = commandTimeout.Value;
                            config.DbCommandTimeout = commandTimeout.Key;
                            config.Save();
                            // Applied to the live provider as well as saved, like the connect
                            // timeout.
                            BusinessDomain.DataAccessProvider.CommandTimeout = commandTimeout.Key;

                            var dialog = (AlertDialog)o;
                            dialog.Dismiss();
                        })
                        .Show();
                };

            // feedback
            ctvVerboseErrorLogging.Click += (sender, args) =>
                {
                    ctvVerboseErrorLogging.Toggle();
                    config.VerboseErrorLogging = ctvVerboseErrorLogging.Checked;
                    config.Save();
                };

            // Runs last because it reads localizations and profiles, and because it overwrites the
            // value labels for localization and layout profile.
            SetStrings();
        }

        /// <summary>
        /// Refreshes every control and rebuilds every choice list from the current configuration
        /// objects. It is called from OnCreate, after a device switch and after a country
        /// localization switch. Apart from the value labels it sets no captions, which SetStrings
        /// does. A value label is updated only when the stored value matches one of the presets.
        /// </summary>
        private void ReloadAllSettings()
        {
            var config = BusinessDomain.AppConfiguration;
            var lConfig = LayoutConfiguration.Addin;

            // The localization row is disabled whenever the system localization is in use.
            ctvUseSystemLocalization.Checked = config.UseSystemLocalization;
            lilLocalization.Enabled = !ctvUseSystemLocalization.Checked;
            lblLocalization.Enabled = !ctvUseSystemLocalization.Checked;
            lblLocalizationValue.Enabled = !ctvUseSystemLocalization.Checked;

            var manager = BusinessDomain.WorkflowManager;
            // The country row is filled only when the current manager allows switching and more
            // than one selectable manager exists. Otherwise the divider, the row and both labels
            // are hidden.
            if (manager.AllowChangeToOtherWorkflowManager && WorkflowManagerBase.AllWorkflowManagers.Count(w => w.IsSelectable) > 1)
                lblCountryLocalizationValue.Text = manager.LocalizationName;
            else
            {
                divCountryLocalization.Visibility = ViewStates.Gone;
                lilCountryLocalization.Visibility = ViewStates.Gone;
                lblCountryLocalization.Visibility = ViewStates.Gone;
                lblCountryLocalizationValue.Visibility = ViewStates.Gone;
            }

            // Rebuilds the lists whose captions are translated: profiles, partner choices and
            // payment defaults.
            ReloadTranslatableSettings();

            ctvFullScreen.Checked = config.FullScreen;

            currencyPrecisionValues = new List<KeyValuePair<int, string>>();
            // For example, i = 2 yields "0.01" and i = -1 yields "10". The label shows the entry
            // that equals the stored precision.
            for (var i = -3; i <= 6; i++)
            {
                var value = ((decimal)Math.Pow(10, -i)).ToString(CultureInfo.InvariantCulture);
                currencyPrecisionValues.Add(new KeyValuePair<int, string>(i, value));

                if (config.CurrencyPrecision == i)
                    lblCurrencyFormatValue.Text = value;
            }

            ctvAskForNumberOfPeople.Checked = lConfig.AskForNumberOfPeople;
            lilDefaultNumberOfPeople.Enabled = lConfig.AskForNumberOfPeople;
            lblDefaultNumberOfPeople.Enabled = lConfig.AskForNumberOfPeople;
            lblDefaultNumberOfPeopleValue.Enabled = lConfig.AskForNumberOfPeople;

            // Built the same way as the currency list, but matched against
            // config.QuantityPrecision.
            quantityPrecisionValues = new List<KeyValuePair<int, string>>();
            for (var i = -3; i <= 6; i++)
            {
                var value = ((decimal)Math.Pow(10, -i)).ToString(CultureInfo.InvariantCulture);
                quantityPrecisionValues.Add(new KeyValuePair<int, string>(i, value));

                if (config.QuantityPrecision == i)
                    lblQuantityFormatValue.Text = value;
            }

            ctvShowLabelWithImage.Checked = lConfig.ShowLabelWithItemIcon;
            ctvShowPricesInItemButtons.Checked = lConfig.ShowPricesInTouchScreenItems;
            ctvDisableItemButtonsWithNoAvailabilityAndDisabledAutoProduction.Checked = lConfig.DisableItemButtonsWithNoAvailabilityAndDisabledAutoProduction;
            ctvAutoLogoutOnOperationSave.Checked = lConfig.AutoLogoutOnOperationSave;
            ctvCombineDetailsOnOrder.Checked = lConfig.CombineDetailsOnOrder;
            ctvSplitQuantityIncrementsOnOrder.Checked = lConfig.SplitQuantityIncrementsOnOrder;
            ctvAllowFinishSale.Checked = lConfig.AllowWorkstationToFinishSale;

            defaultNumberOfPeopleValues = new List<KeyValuePair<int, string>>();
            // Fills 0 through 50 and shows the stored default when it is in that range.
            for (var i = 0; i <= 50; i++)
            {
                var value = i.ToString(CultureInfo.InvariantCulture);
                defaultNumberOfPeopleValues.Add(new KeyValuePair<int, string>(i, value));

                if (lConfig.DefaultNumberOfPeople == i)
                    lblDefaultNumberOfPeopleValue.Text = value;
            }

            ctvPrintSaleCode.Checked = config.PrintSaleCode;
            ctvPrintOrderCode.Checked = config.PrintOrderCodeOnReceipts;
            ctvPrintLocation.Checked = config.PrintLocationOnReceipts;
            ctvPrintPartner.Checked = config.PrintPartnerOnReceipts;
            ctvPrintOperator.Checked = config.PrintOperatorOnReceipts;
            // Checked only when the layout flag is set and the workflow manager allows non-fiscal
            // partial receipts. The checkbox is disabled whenever the manager does not allow them.
            ctvPrintPartialReceipts.Checked = lConfig.PrintPartialCustomerReceipts && manager.AllowNonFiscalPartialReceipts;
            ctvPrintPartialReceipts.Enabled = manager.AllowNonFiscalPartialReceipts;
            ctvPauseWhenPrintingMultipleReceipts.Checked = config.PauseWhenPrintingMultipleReceipts;

            ctvAutoSelectLocation.Checked = lConfig.AutoChooseSingleLocations;
            ctvShowScanBarcodeInLocations.Checked = config.ShowScanBarcodeInLocations;
            ctvShowScanBarcodeInPartners.Checked = config.ShowScanBarcodeInPartners;
            ctvShowScanBarcodeInOperations.Checked = config.ShowScanBarcodeInOperations;
            ctvShowScanBarcodeInPriceChecker.Checked = config.ShowScanBarcodeInPriceChecker;
            ctvAskForQuantityWhenBarcodeIsScannedInOperations.Checked = config.AskForQuantityWhenBarcodeIsScannedInOperations;
            ctvAllowNegativeAvailability.Checked = config.AllowNegativeAvailability;
            ctvCheckAvailabilityWhenTakingOrders.Checked = lConfig.CheckAvailabilityOnOrder;
            ctvUseSalesTax.Checked = config.UseSalesTaxInsteadOfVAT;
            ctvUseVATIncluded.Checked = config.VATIncluded;
            ctvUseLastPurchasePriceByDefaultInPurchases.Checked = config.UseLastPurchasePriceByDefaultInPurchases;
            ctvRecalculateQuantityWhenChangingTheMeasurementUnit.Checked = config.RecalculateQuantityWhenChangingTheMeasurementUnit;
            ctvCheckForExternalModificationBeforeSave.Checked = config.CheckForExternalModificationBeforeSave;
            ctvOnlyFullyPaidSalesCanBeSaved.Checked = config.OnlyFullyPaidSalesCanBeSaved;

            // Shows the name of the startup page with the stored class name, or the translated
            // "Sale" when none matches.
            lblStartupPageValue.Text = ApplicationDomain.StartupPages.FirstOrDefault(s => s.ClassName == config.StartupPageClass)?.Name ?? Translator.GetString("Sale");

            // The device row is enabled only with the workstation edit access right. The current
            // device name is refreshed on every call, including the call made after a device
            // switch.
            lilWorkstation.Enabled = BusinessDomain.RestrictionTree.HasAccess("mnuEditWorkstationsbtnEdit");
            lblWorkstationValue.Text = BusinessDomain.CurrentWorkstation.Name;

            ctvAutoReconnectWiFi.Checked = config.AutoReconnectWiFi;
            ctvShowItemSuggestionsWhenNotFound.Checked = config.ShowItemSuggestionsWhenNotFound;

            connectTimeoutValues = new List<KeyValuePair<int, string>>();
            // Each preset gets a translated "{0} seconds" caption, and the label is set only when
            // the stored timeout equals a preset.
            foreach (var i in new[] { 3, 5, 10, 15, 20, 25, 30, 40, 50 })
            {
                var value = string.Format(Translator.GetString("{0} seconds"), i.ToString(CultureInfo.InvariantCulture));
                connectTimeoutValues.Add(new KeyValuePair<int, string>(i, value));

                if (config.DbConnectTimeout == i)
                    lblDbConnectTimeoutValue.Text = value;
            }
            commandTimeoutValues = new List<KeyValuePair<int, string>>();
            // Same as the connect list with longer presets, up to 180 seconds.
            foreach (var i in new[] { 3, 5, 10, 15, 20, 25, 30, 40, 50, 60, 80, 100, 120, 150, 180 })
            {
                var value = string.Format(Translator.GetString("{0} seconds"), i.ToString(CultureInfo.InvariantCulture));
                commandTimeoutValues.Add(new KeyValuePair<int, string>(i, value));

                if (config.DbCommandTimeout == i)
                    lblDbCommandTimeoutValue.Text = value;
            }

            ctvVerboseErrorLogging.Checked = config.VerboseErrorLogging;
        }

        #endregion

        #region Protected properties 

        /// <summary>
        /// Fixed page name "Settings" for this activity.
        /// </summary>
        protected override string PageName
        {
            get { return "Settings"; }
        }

        #endregion

        /// <summary>
        /// Applies a language change. The new system-localization flag is read from the checkbox,
        /// which has already been toggled by the caller. A change counts when the flag differs from
        /// the stored one, or when the system localization is off and the culture name differs. For
        /// example, with the flag off and "de" stored, passing "fr" counts as a change, while with
        /// the flag on a different name is ignored. Nothing is saved or reloaded when there is no
        /// change.
        /// </summary>
        private void ChangeLocalization(string newLocalization)
        {
            var newUseSystemLocalization = ctvUseSystemLocalization.Checked;

            var config = BusinessDomain.AppConfiguration;
            var localizationChanged = newUseSystemLocalization != config.UseSystemLocalization ||
                (!newUseSystemLocalization && newLocalization != config.Localization);

            if (!localizationChanged)
                return;

            config.UseSystemLocalization = newUseSystemLocalization;
            // The culture name is stored even when the system localization is being switched on.
            config.Localization = newLocalization;
            config.Save();

            // The translator culture is reset and the current thread is set up from the saved
            // configuration before anything is re-translated.
            Translator.ResetCulture();
            Translator.InitThread(config, Thread.CurrentThread);

            // Currencies and the restriction tree are reloaded or re-translated under the new
            // culture before the screen's own lists and captions are rebuilt.
            Currency.ReloadDefaultCurrencies();
            BusinessDomain.RestrictionTree.TranslateRecursive();

            // Translated lists are rebuilt before SetStrings, which reads profiles to fill the
            // layout profile label.
            ReloadTranslatableSettings();
            SetStrings();
            RefreshNavigationAdapter();
        }

        /// <summary>
        /// Shows the new manager's switch warning with Yes and No buttons, and No does nothing. On
        /// Yes, when a UI workflow manager with the same localization code exists, its
        /// ValidateDatabase runs and is given SetNewWorkflowManager as the continuation. Otherwise
        /// the switch happens directly.
        /// </summary>
        private void ChangeCountryLocalization(WorkflowManagerBase newWorkflowManager)
        {
            var dialog = new AlertDialog.Builder(this);
            dialog.SetMessage(newWorkflowManager.GetSwitchToThisManagerWarningMessage())
                .SetPositiveButton(Translator.GetString("Yes"), (sender, args) =>
                {
                    var validateManager = UIWorkflowManagerBase.AllWorkflowManagers.FirstOrDefault(w => w.LocalizationCode == newWorkflowManager.LocalizationCode);
                    if (validateManager != null)
                        validateManager.ValidateDatabase(this, () => SetNewWorkflowManager(newWorkflowManager));
                    else
                        SetNewWorkflowManager(newWorkflowManager);
                })
                .SetNegativeButton(Translator.GetString("No"), (sender, args) => { })
                .Show();
        }

        /// <summary>
        /// Logs the old and new country localization names, stores the new code with Save(true) and
        /// reloads the workflow manager. The old manager is resolved from the stored code before it
        /// is overwritten, and falls back to a new WorkflowManagerGlobal, so the log always has a
        /// name to show.
        /// </summary>
        private void SetNewWorkflowManager(WorkflowManagerBase newWorkflowManager)
        {
            var allManagers = WorkflowManagerBase.AllWorkflowManagers;

            var config = BusinessDomain.AppConfiguration;
            var activeWorkflowManager = allManagers.FirstOrDefault(w => w.LocalizationCode == config.LocalizationCode) ?? new WorkflowManagerGlobal();

            ApplicationLogEntry.AddNewDetailedMessage(string.Format(Translator.GetString("Current country localization changed from {0} to {1}"), activeWorkflowManager.LocalizationName, newWorkflowManager.LocalizationName));

            config.LocalizationCode = newWorkflowManager.LocalizationCode;
            config.Save(true);

            // The workflow manager is reloaded after the code is saved, so ReloadAllSettings then
            // reads the new manager's flags, such as partial receipts and country switching.
            ApplicationDomain.ReloadWorkflowManager();

            // RunOnUiThread makes the view updates happen on the UI thread, whichever thread the
            // validation continuation runs on.
            RunOnUiThread(ReloadAllSettings);
        }

        /// <summary>
        /// Sets every caption from the translator and fills the localization and layout profile
        /// value labels. It runs at the end of OnCreate, after a language change and after the
        /// sales tax flag changes.
        /// </summary>
        private void SetStrings()
        {
            Title = Translator.GetString("Settings");

            lblVisual.Text = Translator.GetString("Visual");
            ctvUseSystemLocalization.Text = Translator.GetString("Use system localization");
            lblLocalization.Text = Translator.GetString("Localization");
            // When the stored culture is not in the list, the entry keyed "en" is shown instead.
            var index = localizations.FindIndex(pair => pair.Key == BusinessDomain.AppConfiguration.Localization);
            if (index < 0)
                index = localizations.FindIndex(pair => pair.Key == "en");
            lblLocalizationValue.Text = localizations[index].Value;
            lblCountryLocalization.Text = Translator.GetString("Country localization");
            lblLayoutProfile.Text = Translator.GetString("Layout profile");
            // Falls back to position 0, which always exists because ReloadTranslatableSettings
            // never leaves profiles empty.
            index = profiles.FindIndex(pair => pair.Key == LayoutConfiguration.Addin.TouchScreenLayoutProfile);
            if (index < 0)
                index = 0;
            lblLayoutProfileValue.Text = profiles[index].Value;
            ctvFullScreen.Text = Translator.GetString("Full screen");

            lblCurrencyFormat.Text = Translator.GetString("Prices format");
            lblQuantityFormat.Text = Translator.GetString("Quantities format");
            ctvShowLabelWithImage.Text = Translator.GetString("Show item name when image is present");
            ctvShowPricesInItemButtons.Text = Translator.GetString("Show item prices");
            ctvDisableItemButtonsWithNoAvailabilityAndDisabledAutoProduction.Text = Translator.GetString("Disable buttons for items when there is no availability and the item is manual production only");
            ctvAutoLogoutOnOperationSave.Text = Translator.GetString("Auto logout on operation save");
            ctvCombineDetailsOnOrder.Text = Translator.GetString("Combine operation details while ordering");
            ctvSplitQuantityIncrementsOnOrder.Text = Translator.GetString("Split order details with incremented quantity");
            ctvAllowFinishSale.Text = Translator.GetString("Allow sales to be finished from this device");
            ctvAskForNumberOfPeople.Text = Translator.GetString("Ask for number of people");
            lblDefaultNumberOfPeople.Text = Translator.GetString("Default number of people");

            lblPrinting.Text = Translator.GetString("Printing");
            ctvPrintSaleCode.Text = Translator.GetString("Print sale code on receipts");
            ctvPrintOrderCode.Text = Translator.GetString("Print order code on receipts");
            ctvPrintLocation.Text = Translator.GetString("Print location on receipts");
            ctvPrintPartner.Text = Translator.GetString("Print partner on receipts");
            ctvPrintOperator.Text = Translator.GetString("Print operator on receipts");
            ctvPrintPartialReceipts.Text = Translator.GetString("Print partial customer receipts");
            ctvPauseWhenPrintingMultipleReceipts.Text = Translator.GetString("Pause when printing multiple receipts");

            lblScanning.Text = Translator.GetString("Scanning");
            ctvShowScanBarcodeInLocations.Text = Translator.GetString("Show scan barcode button in locations");
            ctvShowScanBarcodeInPartners.Text = Translator.GetString("Show scan barcode button in partners");
            ctvShowScanBarcodeInOperations.Text = Translator.GetString("Show scan barcode button in operations");
            ctvShowScanBarcodeInPriceChecker.Text = Translator.GetString("Show scan barcode button in price checker");
            ctvAskForQuantityWhenBarcodeIsScannedInOperations.Text = Translator.GetString("Ask for quantity when barcode is scanned in operations");

            lblOperations.Text = Translator.GetString("Operations");
            ctvAutoSelectLocation.Text = Translator.GetString("Auto select location");
            lblAutoSelectPartner.Text = Translator.GetString("Auto select partner");
            ctvAllowNegativeAvailability.Text = Translator.GetString("Work with negative availability");
            ctvCheckAvailabilityWhenTakingOrders.Text = Translator.GetString("Check availability when taking orders");
            ctvUseSalesTax.Text = Translator.GetString("Use sales tax instead of VAT");
            // This caption depends on the sales tax flag, which is why the sales tax handler calls
            // SetStrings after saving.
            ctvUseVATIncluded.Text = BusinessDomain.AppConfiguration.UseSalesTaxInsteadOfVAT
                                          ? Translator.GetString("Use prices with included sales tax")
                                          : Translator.GetString("Use prices with included VAT");
            ctvUseLastPurchasePriceByDefaultInPurchases.Text = Translator.GetString("Use last purchase price by default in purchases");
            ctvRecalculateQuantityWhenChangingTheMeasurementUnit.Text = Translator.GetString("Recalculate the quantity when changing the measurement unit");
            ctvCheckForExternalModificationBeforeSave.Text = Translator.GetString("Check if the operation was modified before save");

            lblPayments.Text = Translator.GetString("Payments");
            lblPaymentTypes.Text = Translator.GetString("Payment types");
            lblPaymentProcessors.Text = Translator.GetString("Payment processors");
            lblDefaultPaymentType.Text = Translator.GetString("Default payment type");

            lblDefaultPaymentAmount.Text = Translator.GetString("Default payment amount");
            ctvOnlyFullyPaidSalesCanBeSaved.Text = Translator.GetString("Only fully paid sales can be saved");

            lblSpecial.Text = Translator.GetString("Special");
            lblStartupPage.Text = Translator.GetString("Startup screen");
            lblWorkstation.Text = Translator.GetString("Current device");
            ctvAutoReconnectWiFi.Text = Translator.GetString("Auto reconnect Wi-Fi");
            ctvShowItemSuggestionsWhenNotFound.Text = Translator.GetString("Show item suggestions when an item is not found");
            lblDbConnectTimeout.Text = Translator.GetString("Database connect timeout");
            lblDbCommandTimeout.Text = Translator.GetString("Database command timeout");

            lblFeedback.Text = Translator.GetString("Feedback");
            ctvVerboseErrorLogging.Text = Translator.GetString("Verbose error logging");
        }

        /// <summary>
        /// Rebuilds the choice lists whose captions are translated and sets their value labels. It
        /// is called from ReloadAllSettings and again after a language change, so the dialog items
        /// use the current language.
        /// </summary>
        private void ReloadTranslatableSettings()
        {
            var config = BusinessDomain.AppConfiguration;
            var lConfig = LayoutConfiguration.Addin;

            // A blank or whitespace profile name keeps its own key but gets the translated
            // "Default" caption.
            profiles = Entity.GetAllProfiles().Select(p => new KeyValuePair<string, string>((p), (string.IsNullOrWhiteSpace((p)) ? Translator.GetString("Default") : (p)))).ToList();
            // Guarantees at least one entry, an empty key captioned "Default", so the profile
            // dialog and SetStrings always have something at position 0.
            if (profiles.Count == 0)
                profiles.Add(new KeyValuePair<string, string>(string.Empty, Translator.GetString("Default")));

            autoSelectPartnerValues = new[]
                    {
                        Translator.GetString("Off"),
                        Translator.GetString("Default Customer"),
                        Translator.GetString("First Unused Customer")
                    };
            // Uses the same precedence as the partner dialog: the default customer flag wins over
            // the first unused customer flag, and neither set means "Off".
            if (lConfig.AutoChooseSingleDefaultCustomer)
                lblAutoSelectPartnerValue.Text = autoSelectPartnerValues[1];
            else if (lConfig.AutoChooseFirstUnusedCustomer)
                lblAutoSelectPartnerValue.Text = autoSelectPartnerValues[2];
            else
                lblAutoSelectPartnerValue.Text = autoSelectPartnerValues[0];

            defaultPaymentTypeValues = PaymentType.GetAllBaseTypePairs().Select(p => new KeyValuePair<BasePaymentType, string>((BasePaymentType)p.Key, p.Value)).ToList();
            // Position 0 is the "Last used" entry keyed by -1. It is inserted after the base
            // types, so every base type moves down by one position.
            defaultPaymentTypeValues.Insert(0, new KeyValuePair<BasePaymentType, string>((BasePaymentType)(-1), Translator.GetString("Last used", "PaymentType")));
            var i = defaultPaymentTypeValues.IndexOf(p => p.Key == config.DefaultPaymentType);
            // A stored payment type that matches no entry shows the "Last used" caption.
            lblDefaultPaymentTypeValue.Text = i >= 0 ? defaultPaymentTypeValues[i].Value : defaultPaymentTypeValues[0].Value;

            defaultPaymentAmountValues = new List<KeyValuePair<DefaultPaymentAmount, string>>
                {
                    new KeyValuePair<DefaultPaymentAmount, string>(DefaultPaymentAmount.TotalOwed, Translator.GetString("Total owed", "PaymentAmount")),
                    new KeyValuePair<DefaultPaymentAmount, string>(DefaultPaymentAmount.Zero, Translator.GetString("Zero", "PaymentAmount"))
                };
            i = defaultPaymentAmountValues.IndexOf(p => p.Key == config.DefaultPaymentAmount);
            // A stored amount that matches neither entry shows the "Total owed" caption.
            lblDefaultPaymentAmountValue.Text = i >= 0 ? defaultPaymentAmountValues[i].Value : defaultPaymentAmountValues[0].Value;
        }
    }
}
