using System;
using System.Collections.Generic;

namespace Warehouse.Business
{
    /// <summary>
    /// The application settings. Members without a DbKey are kept on this device (by the derived
    /// holder's local storage); members with a DbKey are kept in the database and shared by its
    /// workstations. Defaults are given as strings and parsed into the member type.
    /// </summary>
    public abstract partial class ConfigurationHolderBase : ConfigurationProvider
    {
        /// <summary>
        /// Sorted ascending, sixteen values from 0.01 to 1000. The property below returns this
        /// array itself rather than a copy, and an array seen as an IList is fixed-size: Add and
        /// Remove throw NotSupportedException.
        /// </summary>
        private static readonly double[] allowedBankNotesAndCoins =
        {
            0.01, 0.02, 0.05, 0.1, 0.2, 0.5, 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000
        };

        /// <summary>
        /// These two carry no ConfigurationMember and their setters assign the field directly,
        /// unlike the stored settings below; each starts at 1 and may also be set to null.
        /// </summary>
        private int? fiscalReceiptOperator = 1;
        private int? fiscalReceiptPointNumber = 1;
        private DefaultPaymentAmount defaultPaymentAmount;

        /// <summary>
        /// The note and coin values a cash amount list may contain.
        /// </summary>
        public static IList<double> AllowedBankNotesAndCoins
        {
            get { return allowedBankNotesAndCoins; }
        }

        /// <summary>
        /// Operator number sent to the fiscal device with each receipt.
        /// </summary>
        public int? FiscalReceiptOperator
        {
            get { return fiscalReceiptOperator; }
            set { fiscalReceiptOperator = value; }
        }

        /// <summary>
        /// Point-of-sale number sent to the fiscal device with each receipt.
        /// </summary>
        public int? FiscalReceiptPointNumber
        {
            get { return fiscalReceiptPointNumber; }
            set { fiscalReceiptPointNumber = value; }
        }

        /// <summary>
        /// Kept in the database under "DefaultPaymentAmount"; the default is the enum member name
        /// TotalOwed, given as a string.
        /// </summary>
        [ConfigurationMember("TotalOwed", DbKey = "DefaultPaymentAmount")]
        public DefaultPaymentAmount DefaultPaymentAmount
        {
            get { return defaultPaymentAmount; }
            set { SetValueConfig(ref defaultPaymentAmount, value); }
        }

        /// <summary>
        /// Prices entered and shown include VAT; the value is kept in the database as VATIncludedDb.
        /// </summary>
        public bool VATIncluded
        {
            // Wrapper only: VATIncluded and VATIncludedDb read and write one field, stored under
            // the key "VATIncluded".
            get { return VATIncludedDb; }
            set { VATIncludedDb = value; }
        }

        /// <summary>
        /// Sales tax is added to prices instead of VAT; kept in the database as UseSalesTaxInsteadOfVATDb.
        /// </summary>
        public bool UseSalesTaxInsteadOfVAT
        {
            // Same wrapper pattern as VATIncluded; the stored key is "UseSalesTaxInsteadOfVAT".
            get { return UseSalesTaxInsteadOfVATDb; }
            set { UseSalesTaxInsteadOfVATDb = value; }
        }

        /// <summary>
        /// Items may be sold below zero availability; kept in the database as AllowNegativeAvailabilityDb.
        /// </summary>
        public bool AllowNegativeAvailability
        {
            // Wrapper over AllowNegativeAvailabilityDb; the stored key is
            // "AllowNegativeAvailability" and the default is false.
            get { return AllowNegativeAvailabilityDb; }
            set { AllowNegativeAvailabilityDb = value; }
        }

        /// <summary>
        /// The translation of <paramref name="key"/>, or <paramref name="localText"/> when the
        /// current language has none.
        /// </summary>
        public string LocalString(string localText, string key)
        {
            // Null, empty, or a result equal to the key itself all count as no translation and
            // fall back to localText. For example LocalString("Cash", "cash") returns "Cash" when
            // GetString returns "cash".
            string translated = Translator.GetString(key);
            return string.IsNullOrEmpty(translated) || translated == key ? localText : translated;
        }

        private string dbProvider;
        private string dbServer;
        private string dbUser;
        private string dbPassword;
        private string dbDatabase;
        private long lastLoggedInUserId;
        private string localization;
        private bool useSystemLocalization;
        private bool cashReceiptPrinterEnabled;
        private bool customerOrdersPrinterEnabled;
        private bool externalDisplayEnabled;
        private bool cashDrawerEnabled;
        private bool cardReaderEnabled;
        private bool electronicScaleEnabled;
        private bool salesDataControllerEnabled;
        private bool barcodeScannerEnabled;
        private bool extDisplayDigitsOnly;
        private bool pauseWhenPrintingMultipleReceipts;
        private int dbConnectTimeout;
        private int dbCommandTimeout;
        private bool verboseErrorLogging;
        private string startupPageClass;
        private string lastExporter;
        private string localizationCode;
        private bool vATIncludedDb;
        private bool useSalesTaxInsteadOfVATDb;
        private bool roundedPrices;
        private int currencyPrecision;
        private int quantityPrecision;
        private bool recalculateQuantityWhenChangingTheMeasurementUnit;
        private bool showItemSuggestionsWhenNotFound;
        private bool showUserCodeInAutoComplete;
        private bool allowNegativeAvailabilityDb;
        private bool allowPercentDiscounts;
        private bool autoProduction;
        private bool subtractRestaurantOrdersFromAvailability;
        private bool itemsManagementUseLots;
        private bool documentNumbersPerLocation;
        private bool calculateTurnoverUsingOperationUser;
        private DateTime businessDayStartEndTime;
        private bool checkForExternalModificationBeforeSave;
        private bool confirmPriceRules;
        private bool onlyFullyPaidSalesCanBeSaved;
        private bool showDocumentInfoInPayments;
        private bool showInItemPartnerCodes;
        private bool showPartnerSuggestionsWhenNotFound;
        private bool taxDateIsTodayByDefaultInInvoices;
        private bool useLastPurchasePriceByDefaultInPurchases;
        private bool warnPricesSaleLowerThanPurchase;
        private int defaultReservationStay;
        private int distributedChargeMethod;
        private bool printLocationOnReceipts;
        private bool printOperatorOnReceipts;
        private bool printPartnerOnReceipts;
        private bool printPartnerUICOnReceipts;
        private bool printPartnerBalanceOnReceipts;
        private bool printOrderCodeOnReceipts;
        private bool printTotalDiscountOnReceipts;
        private bool printDiscountInSubtotalOnReceipts;
        private bool printSaleCode;
        private bool printSaleBarCode;
        private bool printSaleBarCodeNumber;
        private bool printSalesReceiptWhenCashReceiptDisabled;
        private string generatedBarcodePrefix;
        private string customGeneratedBarcodeFormat;
        private bool autoGenerateUserCodes;
        private bool validateUserCodes;
        private string userCodePattern;
        private string warnUserCodePattern;
        private string errorUserCodePattern;
        private bool autoGenerateWorkstationCodes;
        private bool validateWorkstationCodes;
        private string workstationCodePattern;
        private string warnWorkstationCodePattern;
        private string errorWorkstationCodePattern;
        private bool autoGeneratePaymentTypeCodes;
        private string paymentTypeCodePattern;
        private string emailSender;
        private string emailSubject;
        private string smtpServer;
        private int smtpPort;
        private string smtpUserName;
        private string smtpPassword;

        /// <summary>
        /// The connection settings have no DbKey and stay on the device: they are needed to reach
        /// the database, so they cannot be read from it.
        /// </summary>
        [ConfigurationMember("")]
        public string DbProvider
        {
            get { return dbProvider; }
            set { SetClassConfig(ref dbProvider, value); }
        }

        [ConfigurationMember("")]
        public string DbServer
        {
            get { return dbServer; }
            set { SetClassConfig(ref dbServer, value); }
        }

        [ConfigurationMember("")]
        public string DbUser
        {
            get { return dbUser; }
            set { SetClassConfig(ref dbUser, value); }
        }

        [ConfigurationMember("")]
        public string DbPassword
        {
            get { return dbPassword; }
            set { SetClassConfig(ref dbPassword, value); }
        }

        [ConfigurationMember("")]
        public string DbDatabase
        {
            get { return dbDatabase; }
            set { SetClassConfig(ref dbDatabase, value); }
        }

        /// <summary>
        /// Starts at -1 until a user id is stored.
        /// </summary>
        [ConfigurationMember("-1")]
        public long LastLoggedInUserId
        {
            get { return lastLoggedInUserId; }
            set { SetValueConfig(ref lastLoggedInUserId, value); }
        }

        /// <summary>
        /// Per-device language choice; UseSystemLocalization below defaults to true.
        /// </summary>
        [ConfigurationMember("")]
        public string Localization
        {
            get { return localization; }
            set { SetClassConfig(ref localization, value); }
        }

        [ConfigurationMember("true")]
        public bool UseSystemLocalization
        {
            get { return useSystemLocalization; }
            set { SetValueConfig(ref useSystemLocalization, value); }
        }

        /// <summary>
        /// Every device flag from here to BarcodeScannerEnabled defaults to false and has no DbKey,
        /// so a new workstation starts with all of them off and each machine keeps its own.
        /// </summary>
        [ConfigurationMember("false")]
        public bool CashReceiptPrinterEnabled
        {
            get { return cashReceiptPrinterEnabled; }
            set { SetValueConfig(ref cashReceiptPrinterEnabled, value); }
        }

        [ConfigurationMember("false")]
        public bool CustomerOrdersPrinterEnabled
        {
            get { return customerOrdersPrinterEnabled; }
            set { SetValueConfig(ref customerOrdersPrinterEnabled, value); }
        }

        [ConfigurationMember("false")]
        public bool ExternalDisplayEnabled
        {
            get { return externalDisplayEnabled; }
            set { SetValueConfig(ref externalDisplayEnabled, value); }
        }

        [ConfigurationMember("false")]
        public bool CashDrawerEnabled
        {
            get { return cashDrawerEnabled; }
            set { SetValueConfig(ref cashDrawerEnabled, value); }
        }

        [ConfigurationMember("false")]
        public bool CardReaderEnabled
        {
            get { return cardReaderEnabled; }
            set { SetValueConfig(ref cardReaderEnabled, value); }
        }

        [ConfigurationMember("false")]
        public bool ElectronicScaleEnabled
        {
            get { return electronicScaleEnabled; }
            set { SetValueConfig(ref electronicScaleEnabled, value); }
        }

        [ConfigurationMember("false")]
        public bool SalesDataControllerEnabled
        {
            get { return salesDataControllerEnabled; }
            set { SetValueConfig(ref salesDataControllerEnabled, value); }
        }

        [ConfigurationMember("false")]
        public bool BarcodeScannerEnabled
        {
            get { return barcodeScannerEnabled; }
            set { SetValueConfig(ref barcodeScannerEnabled, value); }
        }

        [ConfigurationMember("false")]
        public bool ExtDisplayDigitsOnly
        {
            get { return extDisplayDigitsOnly; }
            set { SetValueConfig(ref extDisplayDigitsOnly, value); }
        }

        [ConfigurationMember("false")]
        public bool PauseWhenPrintingMultipleReceipts
        {
            get { return pauseWhenPrintingMultipleReceipts; }
            set { SetValueConfig(ref pauseWhenPrintingMultipleReceipts, value); }
        }

        /// <summary>
        /// The defaults 15 and 30 are parsed into int; the connect limit is the shorter of the two.
        /// </summary>
        [ConfigurationMember("15")]
        public int DbConnectTimeout
        {
            get { return dbConnectTimeout; }
            set { SetValueConfig(ref dbConnectTimeout, value); }
        }

        [ConfigurationMember("30")]
        public int DbCommandTimeout
        {
            get { return dbCommandTimeout; }
            set { SetValueConfig(ref dbCommandTimeout, value); }
        }

        [ConfigurationMember("false")]
        public bool VerboseErrorLogging
        {
            get { return verboseErrorLogging; }
            set { SetValueConfig(ref verboseErrorLogging, value); }
        }

        [ConfigurationMember("")]
        public string StartupPageClass
        {
            get { return startupPageClass; }
            set { SetClassConfig(ref startupPageClass, value); }
        }

        [ConfigurationMember("")]
        public string LastExporter
        {
            get { return lastExporter; }
            set { SetClassConfig(ref lastExporter, value); }
        }

        /// <summary>
        /// Unlike Localization, this code has a DbKey, so it is shared by all workstations of the
        /// database.
        /// </summary>
        [ConfigurationMember("", DbKey = "LocalizationCode")]
        public string LocalizationCode
        {
            get { return localizationCode; }
            set { SetClassConfig(ref localizationCode, value); }
        }

        /// <summary>
        /// The property name carries a Db suffix but the DbKey does not; the DbKey string names the
        /// stored value, so callers use the VATIncluded wrapper and the key stays as it is.
        /// </summary>
        [ConfigurationMember("true", DbKey = "VATIncluded")]
        public bool VATIncludedDb
        {
            get { return vATIncludedDb; }
            set { SetValueConfig(ref vATIncludedDb, value); }
        }

        [ConfigurationMember("false", DbKey = "UseSalesTaxInsteadOfVAT")]
        public bool UseSalesTaxInsteadOfVATDb
        {
            get { return useSalesTaxInsteadOfVATDb; }
            set { SetValueConfig(ref useSalesTaxInsteadOfVATDb, value); }
        }

        [ConfigurationMember("false", DbKey = "RoundedPrices")]
        public bool RoundedPrices
        {
            get { return roundedPrices; }
            set { SetValueConfig(ref roundedPrices, value); }
        }

        /// <summary>
        /// Two decimal places by default, which matches the smallest allowed coin of 0.01;
        /// quantities get three.
        /// </summary>
        [ConfigurationMember("2", DbKey = "CurrencyPrecision")]
        public int CurrencyPrecision
        {
            get { return currencyPrecision; }
            set { SetValueConfig(ref currencyPrecision, value); }
        }

        [ConfigurationMember("3", DbKey = "QuantityPrecision")]
        public int QuantityPrecision
        {
            get { return quantityPrecision; }
            set { SetValueConfig(ref quantityPrecision, value); }
        }

        [ConfigurationMember("false", DbKey = "RecalculateQuantityWhenChangingTheMeasurementUnit")]
        public bool RecalculateQuantityWhenChangingTheMeasurementUnit
        {
            get { return recalculateQuantityWhenChangingTheMeasurementUnit; }
            set { SetValueConfig(ref recalculateQuantityWhenChangingTheMeasurementUnit, value); }
        }

        [ConfigurationMember("true", DbKey = "ShowItemSuggestionsWhenNotFound")]
        public bool ShowItemSuggestionsWhenNotFound
        {
            get { return showItemSuggestionsWhenNotFound; }
            set { SetValueConfig(ref showItemSuggestionsWhenNotFound, value); }
        }

        [ConfigurationMember("false", DbKey = "ShowUserCodeInAutoComplete")]
        public bool ShowUserCodeInAutoComplete
        {
            get { return showUserCodeInAutoComplete; }
            set { SetValueConfig(ref showUserCodeInAutoComplete, value); }
        }

        /// <summary>
        /// Stored under "AllowNegativeAvailability" without the Db suffix; callers use the
        /// AllowNegativeAvailability wrapper.
        /// </summary>
        [ConfigurationMember("false", DbKey = "AllowNegativeAvailability")]
        public bool AllowNegativeAvailabilityDb
        {
            get { return allowNegativeAvailabilityDb; }
            set { SetValueConfig(ref allowNegativeAvailabilityDb, value); }
        }

        [ConfigurationMember("true", DbKey = "AllowPercentDiscounts")]
        public bool AllowPercentDiscounts
        {
            get { return allowPercentDiscounts; }
            set { SetValueConfig(ref allowPercentDiscounts, value); }
        }

        [ConfigurationMember("false", DbKey = "AutoProduction")]
        public bool AutoProduction
        {
            get { return autoProduction; }
            set { SetValueConfig(ref autoProduction, value); }
        }

        [ConfigurationMember("false", DbKey = "SubtractRestaurantOrdersFromAvailability")]
        public bool SubtractRestaurantOrdersFromAvailability
        {
            get { return subtractRestaurantOrdersFromAvailability; }
            set { SetValueConfig(ref subtractRestaurantOrdersFromAvailability, value); }
        }

        [ConfigurationMember("false", DbKey = "ItemsManagementUseLots")]
        public bool ItemsManagementUseLots
        {
            get { return itemsManagementUseLots; }
            set { SetValueConfig(ref itemsManagementUseLots, value); }
        }

        [ConfigurationMember("false", DbKey = "DocumentNumbersPerLocation")]
        public bool DocumentNumbersPerLocation
        {
            get { return documentNumbersPerLocation; }
            set { SetValueConfig(ref documentNumbersPerLocation, value); }
        }

        [ConfigurationMember("false", DbKey = "CalculateTurnoverUsingOperationUser")]
        public bool CalculateTurnoverUsingOperationUser
        {
            get { return calculateTurnoverUsingOperationUser; }
            set { SetValueConfig(ref calculateTurnoverUsingOperationUser, value); }
        }

        [ConfigurationMember("", DbKey = "BusinessDayStartEndTime")]
        public DateTime BusinessDayStartEndTime
        {
            get { return businessDayStartEndTime; }
            set { SetValueConfig(ref businessDayStartEndTime, value); }
        }

        [ConfigurationMember("true", DbKey = "CheckForExternalModificationBeforeSave")]
        public bool CheckForExternalModificationBeforeSave
        {
            get { return checkForExternalModificationBeforeSave; }
            set { SetValueConfig(ref checkForExternalModificationBeforeSave, value); }
        }

        [ConfigurationMember("false", DbKey = "ConfirmPriceRules")]
        public bool ConfirmPriceRules
        {
            get { return confirmPriceRules; }
            set { SetValueConfig(ref confirmPriceRules, value); }
        }

        [ConfigurationMember("false", DbKey = "OnlyFullyPaidSalesCanBeSaved")]
        public bool OnlyFullyPaidSalesCanBeSaved
        {
            get { return onlyFullyPaidSalesCanBeSaved; }
            set { SetValueConfig(ref onlyFullyPaidSalesCanBeSaved, value); }
        }

        [ConfigurationMember("false", DbKey = "ShowDocumentInfoInPayments")]
        public bool ShowDocumentInfoInPayments
        {
            get { return showDocumentInfoInPayments; }
            set { SetValueConfig(ref showDocumentInfoInPayments, value); }
        }

        [ConfigurationMember("false", DbKey = "ShowInItemPartnerCodes")]
        public bool ShowInItemPartnerCodes
        {
            get { return showInItemPartnerCodes; }
            set { SetValueConfig(ref showInItemPartnerCodes, value); }
        }

        [ConfigurationMember("true", DbKey = "ShowPartnerSuggestionsWhenNotFound")]
        public bool ShowPartnerSuggestionsWhenNotFound
        {
            get { return showPartnerSuggestionsWhenNotFound; }
            set { SetValueConfig(ref showPartnerSuggestionsWhenNotFound, value); }
        }

        [ConfigurationMember("true", DbKey = "TaxDateIsTodayByDefaultInInvoices")]
        public bool TaxDateIsTodayByDefaultInInvoices
        {
            get { return taxDateIsTodayByDefaultInInvoices; }
            set { SetValueConfig(ref taxDateIsTodayByDefaultInInvoices, value); }
        }

        [ConfigurationMember("true", DbKey = "UseLastPurchasePriceByDefaultInPurchases")]
        public bool UseLastPurchasePriceByDefaultInPurchases
        {
            get { return useLastPurchasePriceByDefaultInPurchases; }
            set { SetValueConfig(ref useLastPurchasePriceByDefaultInPurchases, value); }
        }

        [ConfigurationMember("true", DbKey = "WarnPricesSaleLowerThanPurchase")]
        public bool WarnPricesSaleLowerThanPurchase
        {
            get { return warnPricesSaleLowerThanPurchase; }
            set { SetValueConfig(ref warnPricesSaleLowerThanPurchase, value); }
        }

        [ConfigurationMember("1440", DbKey = "DefaultReservationStay")]
        public int DefaultReservationStay
        {
            get { return defaultReservationStay; }
            set { SetValueConfig(ref defaultReservationStay, value); }
        }

        [ConfigurationMember("0", DbKey = "DistributedChargeMethod")]
        public int DistributedChargeMethod
        {
            get { return distributedChargeMethod; }
            set { SetValueConfig(ref distributedChargeMethod, value); }
        }

        /// <summary>
        /// Of the receipt flags, only location, operator and partner are printed by default;
        /// partner UIC, balance, order code and both discount options start off.
        /// </summary>
        [ConfigurationMember("true", DbKey = "PrintLocationOnReceipts")]
        public bool PrintLocationOnReceipts
        {
            get { return printLocationOnReceipts; }
            set { SetValueConfig(ref printLocationOnReceipts, value); }
        }

        [ConfigurationMember("true", DbKey = "PrintOperatorOnReceipts")]
        public bool PrintOperatorOnReceipts
        {
            get { return printOperatorOnReceipts; }
            set { SetValueConfig(ref printOperatorOnReceipts, value); }
        }

        [ConfigurationMember("true", DbKey = "PrintPartnerOnReceipts")]
        public bool PrintPartnerOnReceipts
        {
            get { return printPartnerOnReceipts; }
            set { SetValueConfig(ref printPartnerOnReceipts, value); }
        }

        [ConfigurationMember("false", DbKey = "PrintPartnerUICOnReceipts")]
        public bool PrintPartnerUICOnReceipts
        {
            get { return printPartnerUICOnReceipts; }
            set { SetValueConfig(ref printPartnerUICOnReceipts, value); }
        }

        [ConfigurationMember("false", DbKey = "PrintPartnerBalanceOnReceipts")]
        public bool PrintPartnerBalanceOnReceipts
        {
            get { return printPartnerBalanceOnReceipts; }
            set { SetValueConfig(ref printPartnerBalanceOnReceipts, value); }
        }

        [ConfigurationMember("false", DbKey = "PrintOrderCodeOnReceipts")]
        public bool PrintOrderCodeOnReceipts
        {
            get { return printOrderCodeOnReceipts; }
            set { SetValueConfig(ref printOrderCodeOnReceipts, value); }
        }

        [ConfigurationMember("false", DbKey = "PrintTotalDiscountOnReceipts")]
        public bool PrintTotalDiscountOnReceipts
        {
            get { return printTotalDiscountOnReceipts; }
            set { SetValueConfig(ref printTotalDiscountOnReceipts, value); }
        }

        [ConfigurationMember("false", DbKey = "PrintDiscountInSubtotalOnReceipts")]
        public bool PrintDiscountInSubtotalOnReceipts
        {
            get { return printDiscountInSubtotalOnReceipts; }
            set { SetValueConfig(ref printDiscountInSubtotalOnReceipts, value); }
        }

        /// <summary>
        /// Sale code, sale barcode and barcode number all default to off; SaleBarCodeType in the
        /// Types part picks the symbology, Code128 by default.
        /// </summary>
        [ConfigurationMember("false", DbKey = "PrintSaleCode")]
        public bool PrintSaleCode
        {
            get { return printSaleCode; }
            set { SetValueConfig(ref printSaleCode, value); }
        }

        [ConfigurationMember("false", DbKey = "PrintSaleBarCode")]
        public bool PrintSaleBarCode
        {
            get { return printSaleBarCode; }
            set { SetValueConfig(ref printSaleBarCode, value); }
        }

        [ConfigurationMember("false", DbKey = "PrintSaleBarCodeNumber")]
        public bool PrintSaleBarCodeNumber
        {
            get { return printSaleBarCodeNumber; }
            set { SetValueConfig(ref printSaleBarCodeNumber, value); }
        }

        [ConfigurationMember("false", DbKey = "PrintSalesReceiptWhenCashReceiptDisabled")]
        public bool PrintSalesReceiptWhenCashReceiptDisabled
        {
            get { return printSalesReceiptWhenCashReceiptDisabled; }
            set { SetValueConfig(ref printSalesReceiptWhenCashReceiptDisabled, value); }
        }

        [ConfigurationMember("", DbKey = "GeneratedBarcodePrefix")]
        public string GeneratedBarcodePrefix
        {
            get { return generatedBarcodePrefix; }
            set { SetClassConfig(ref generatedBarcodePrefix, value); }
        }

        [ConfigurationMember("", DbKey = "CustomGeneratedBarcodeFormat")]
        public string CustomGeneratedBarcodeFormat
        {
            get { return customGeneratedBarcodeFormat; }
            set { SetClassConfig(ref customGeneratedBarcodeFormat, value); }
        }

        /// <summary>
        /// User code generation and validation both default to false, and the three user code
        /// patterns default to empty strings.
        /// </summary>
        [ConfigurationMember("false", DbKey = "AutoGenerateUserCodes")]
        public bool AutoGenerateUserCodes
        {
            get { return autoGenerateUserCodes; }
            set { SetValueConfig(ref autoGenerateUserCodes, value); }
        }

        [ConfigurationMember("false", DbKey = "ValidateUserCodes")]
        public bool ValidateUserCodes
        {
            get { return validateUserCodes; }
            set { SetValueConfig(ref validateUserCodes, value); }
        }

        [ConfigurationMember("", DbKey = "UserCodePattern")]
        public string UserCodePattern
        {
            get { return userCodePattern; }
            set { SetClassConfig(ref userCodePattern, value); }
        }

        [ConfigurationMember("", DbKey = "WarnUserCodePattern")]
        public string WarnUserCodePattern
        {
            get { return warnUserCodePattern; }
            set { SetClassConfig(ref warnUserCodePattern, value); }
        }

        [ConfigurationMember("", DbKey = "ErrorUserCodePattern")]
        public string ErrorUserCodePattern
        {
            get { return errorUserCodePattern; }
            set { SetClassConfig(ref errorUserCodePattern, value); }
        }

        /// <summary>
        /// Workstation codes follow the same layout as user codes: two flags off by default and
        /// three patterns.
        /// </summary>
        [ConfigurationMember("false", DbKey = "AutoGenerateWorkstationCodes")]
        public bool AutoGenerateWorkstationCodes
        {
            get { return autoGenerateWorkstationCodes; }
            set { SetValueConfig(ref autoGenerateWorkstationCodes, value); }
        }

        [ConfigurationMember("false", DbKey = "ValidateWorkstationCodes")]
        public bool ValidateWorkstationCodes
        {
            get { return validateWorkstationCodes; }
            set { SetValueConfig(ref validateWorkstationCodes, value); }
        }

        [ConfigurationMember("", DbKey = "WorkstationCodePattern")]
        public string WorkstationCodePattern
        {
            get { return workstationCodePattern; }
            set { SetClassConfig(ref workstationCodePattern, value); }
        }

        [ConfigurationMember("", DbKey = "WarnWorkstationCodePattern")]
        public string WarnWorkstationCodePattern
        {
            get { return warnWorkstationCodePattern; }
            set { SetClassConfig(ref warnWorkstationCodePattern, value); }
        }

        [ConfigurationMember("", DbKey = "ErrorWorkstationCodePattern")]
        public string ErrorWorkstationCodePattern
        {
            get { return errorWorkstationCodePattern; }
            set { SetClassConfig(ref errorWorkstationCodePattern, value); }
        }

        /// <summary>
        /// Payment type codes have a generation flag and one pattern, with no validation flag and
        /// no warn or error patterns.
        /// </summary>
        [ConfigurationMember("false", DbKey = "AutoGeneratePaymentTypeCodes")]
        public bool AutoGeneratePaymentTypeCodes
        {
            get { return autoGeneratePaymentTypeCodes; }
            set { SetValueConfig(ref autoGeneratePaymentTypeCodes, value); }
        }

        [ConfigurationMember("", DbKey = "PaymentTypeCodePattern")]
        public string PaymentTypeCodePattern
        {
            get { return paymentTypeCodePattern; }
            set { SetClassConfig(ref paymentTypeCodePattern, value); }
        }

        /// <summary>
        /// The e-mail and SMTP settings all have DbKeys, so every workstation of a database shares
        /// the same sender and server.
        /// </summary>
        [ConfigurationMember("", DbKey = "EmailSender")]
        public string EmailSender
        {
            get { return emailSender; }
            set { SetClassConfig(ref emailSender, value); }
        }

        [ConfigurationMember("", DbKey = "EmailSubject")]
        public string EmailSubject
        {
            get { return emailSubject; }
            set { SetClassConfig(ref emailSubject, value); }
        }

        [ConfigurationMember("", DbKey = "SmtpServer")]
        public string SmtpServer
        {
            get { return smtpServer; }
            set { SetClassConfig(ref smtpServer, value); }
        }

        /// <summary>
        /// 25 is the standard SMTP port.
        /// </summary>
        [ConfigurationMember("25", DbKey = "SmtpPort")]
        public int SmtpPort
        {
            get { return smtpPort; }
            set { SetValueConfig(ref smtpPort, value); }
        }

        [ConfigurationMember("", DbKey = "SmtpUserName")]
        public string SmtpUserName
        {
            get { return smtpUserName; }
            set { SetClassConfig(ref smtpUserName, value); }
        }

        /// <summary>
        /// Of all the members shown, only this one is flagged Encrypted.
        /// </summary>
        [ConfigurationMember("", DbKey = "SmtpPassword", Encrypted = true)]
        public string SmtpPassword
        {
            get { return smtpPassword; }
            set { SetClassConfig(ref smtpPassword, value); }
        }

    }
}
