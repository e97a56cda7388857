/*
 * Holds touch-screen settings in two forms: static permission flags that ask
 * BusinessDomain.RestrictionTree about a key on every read, and instance settings tagged with
 * ConfigurationMember, each backed by a private field and written through SetValueConfig or
 * SetClassConfig. Every key read by the static flags except mnuOperMeasureZeroWeight is one that
 * AdjustRestrictionTree inserts, so the two lists must stay in step when a key is renamed or
 * added. LayoutConfiguration derives from this class and joins the protected AllowUserToFinishSale
 * check with the per-workstation AllowWorkstationToFinishSale setting. A few static values carry
 * no attribute and are plain shared state.
 */
using System;

using Warehouse.Business;
using Warehouse.Business.Entities;

using AndroidApp = Android.App.Application;


namespace Warehouse.TouchScreen
{
    /// <summary>
    /// Static members are shared by every instance and by the derived LayoutConfiguration; the
    /// instance properties are the stored settings, and each one is marked PerWorkstation.
    /// </summary>
    internal class LayoutConfigurationBase : ConfigurationBase
    {
        #region TouchScreenImplementation specific

        /// <summary>
        /// Plain static values that callers set and read; nothing in this class assigns
        /// OpenedTouchScreenPages or RealScrollbarWidth.
        /// </summary>
        public static int OpenedTouchScreenPages { get; set; }
        public static int RealScrollbarWidth { get; set; }
        /// <summary>
        /// Returns the same fixed value on every read and has no setter, unlike RealScrollbarWidth,
        /// which callers assign.
        /// </summary>
        public static int NewScrollbarWidth => 40;
        /// <summary>
        /// Each Allow* flag calls HasAccess on every read and caches nothing, so a change of
        /// logged-in user or of the tree shows at the next read; the key text must match a node key
        /// built in AdjustRestrictionTree.
        /// </summary>
        public static bool AllowOperatorsManage => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenManage");
        public static bool AllowUIEdit => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenEditUI");
        public static bool AllowAddingSecondOrder => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenAddSecondOrder");
        public static bool AllowCorrections => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenCorrections");
        public static bool AllowNewOrderCorrections => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenNewDetailCorrections");
        public static bool AllowSplitBill => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenSplitBill");
        public static bool AllowMergeBills => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenMergeBills");
        public static bool AllowTransferCustomer => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenTransferCustomer");
        public static bool AllowChangeCustomer => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenChangeCustomer");
        public static bool AllowNonFinalReceipts => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenNonFinalReceipts");
        public static bool AllowOrders => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenOrders");
        /// <summary>
        /// Protected, so code outside the class hierarchy gets this permission only through
        /// LayoutConfiguration.AllowFinishSale, which also requires the workstation setting and a
        /// saved user.
        /// </summary>
        protected static bool AllowUserToFinishSale => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenSales");
        public static bool AllowReservations => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenReservation");
        public static bool AllowReservationEdit => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenReservationEdit");
        public static bool AllowRequests => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenRequest");
        public static bool AllowReports => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenReports");
        public static bool AllowOrderReports => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenOrderReports");
        /// <summary>
        /// This key is a child of mnuOperTouchScreenOrderReports in the tree, and it is restricted
        /// for operators by default when the tree is built.
        /// </summary>
        public static bool AllowOrderReportsManageAllLocations => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenOrderReportsAllLocations");
        public static bool AllowSaleReports => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenSaleReports");
        public static bool AllowReservationReports => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenReservationReports");
        public static bool AllowOperatorEndOfDayReports => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenOperatorEndOfDayReports");
        /// <summary>
        /// Restricted for operators by default when the tree is built, while the operator
        /// end-of-day key beside it is not.
        /// </summary>
        public static bool AllowManagerEndOfDayReports => BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenManagerEndOfDayReports");
        /// <summary>
        /// Unlike every other flag here, this key is not among the nodes that AdjustRestrictionTree
        /// inserts.
        /// </summary>
        public static bool AllowMeasureZeroWeight => BusinessDomain.RestrictionTree.HasAccess("mnuOperMeasureZeroWeight");

        /// <summary>
        /// Every setting follows one pattern: ConfigurationMember supplies a text value and a
        /// database key, a private field holds the value, and the setter passes that field by ref
        /// to SetValueConfig, which lets the base class write the field; the getter just returns
        /// the field.
        /// </summary>
        [ConfigurationMember("true", DbKey = "TouchScreenAutoChooseSingleLocations", MigrateToDb = true, PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool AutoChooseSingleLocations
        {
            get => autoChooseSingleLocations;
            set => SetValueConfig(ref autoChooseSingleLocations, value);
        }
        private bool autoChooseSingleLocations;

        [ConfigurationMember("true", DbKey = "TouchScreenAutoChooseSingleDefaultCustomer", MigrateToDb = true, PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool AutoChooseSingleDefaultCustomer
        {
            get => autoChooseSingleDefaultCustomer;
            set => SetValueConfig(ref autoChooseSingleDefaultCustomer, value);
        }
        private bool autoChooseSingleDefaultCustomer;

        /// <summary>
        /// The two settings above have the text "true" and this one has "false", so the
        /// single-choice shortcuts start on and this one starts off unless a workstation changes
        /// it.
        /// </summary>
        [ConfigurationMember("false", DbKey = "TouchScreenAutoChooseFirstUnusedCustomer", MigrateToDb = true, PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool AutoChooseFirstUnusedCustomer
        {
            get => autoChooseFirstUnusedCustomer;
            set => SetValueConfig(ref autoChooseFirstUnusedCustomer, value);
        }
        private bool autoChooseFirstUnusedCustomer;

        [ConfigurationMember("false", DbKey = "TouchScreenAutoLogoutOnOperationSave", MigrateToDb = true, PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool AutoLogoutOnOperationSave
        {
            get => autoLogoutOnOperationSave;
            set => SetValueConfig(ref autoLogoutOnOperationSave, value);
        }
        private bool autoLogoutOnOperationSave;

        [ConfigurationMember("false", DbKey = "TouchScreenShowLabelWithItemIcon", MigrateToDb = true, PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool ShowLabelWithItemIcon
        {
            get => showLabelWithItemIcon;
            set => SetValueConfig(ref showLabelWithItemIcon, value);
        }
        private bool showLabelWithItemIcon;

        /// <summary>
        /// CombineDetailsOnOrder and CombineDetailsOnFinish use separate keys, so each of the two
        /// can be set on its own per workstation.
        /// </summary>
        [ConfigurationMember("true", DbKey = "TouchScreenCombineDetailsOnOrder", MigrateToDb = true, PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool CombineDetailsOnOrder
        {
            get => combineDetailsOnOrder;
            set => SetValueConfig(ref combineDetailsOnOrder, value);
        }
        private bool combineDetailsOnOrder;

        [ConfigurationMember("true", DbKey = "TouchScreenCombineDetailsOnFinish", MigrateToDb = true, PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool CombineDetailsOnFinish
        {
            get => combineDetailsOnFinish;
            set => SetValueConfig(ref combineDetailsOnFinish, value);
        }
        private bool combineDetailsOnFinish;

        /// <summary>
        /// Unlike the settings around it, this one and PreserveKitchenStatusOnFinish omit
        /// MigrateToDb.
        /// </summary>
        [ConfigurationMember("true", DbKey = "TouchScreenSplitQuantityIncrementsOnOrder", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool SplitQuantityIncrementsOnOrder
        {
            get => splitQuantityIncrementsOnOrder;
            set => SetValueConfig(ref splitQuantityIncrementsOnOrder, value);
        }
        private bool splitQuantityIncrementsOnOrder;

        [ConfigurationMember("false", DbKey = "TouchScreenPreserveKitchenStatusOnFinish", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool PreserveKitchenStatusOnFinish
        {
            get => preserveKitchenStatusOnFinish;
            set => SetValueConfig(ref preserveKitchenStatusOnFinish, value);
        }
        private bool preserveKitchenStatusOnFinish;

        /// <summary>
        /// MigrateToDb is set again here and on the next three settings, through
        /// TouchScreenShowPricesForItems.
        /// </summary>
        [ConfigurationMember("false", DbKey = "TouchScreenCheckAvailabilityOnOrder", MigrateToDb = true, PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool CheckAvailabilityOnOrder
        {
            get => checkAvailabilityOnOrder;
            set => SetValueConfig(ref checkAvailabilityOnOrder, value);
        }
        private bool checkAvailabilityOnOrder;

        [ConfigurationMember("false", DbKey = "TouchScreenPrintPartialCustomerReceipts", MigrateToDb = true, PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool PrintPartialCustomerReceipts
        {
            get => printPartialCustomerReceipts;
            set => SetValueConfig(ref printPartialCustomerReceipts, value);
        }
        private bool printPartialCustomerReceipts;

        /// <summary>
        /// The two string settings, this one and LastLayoutExportFolder, go through SetClassConfig,
        /// while every bool, int, long and enum setting goes through SetValueConfig.
        /// </summary>
        [ConfigurationMember("", DbKey = "TouchScreenLayoutProfile", MigrateToDb = true, PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public string TouchScreenLayoutProfile
        {
            get => touchScreenLayoutProfile;
            set => SetClassConfig(ref touchScreenLayoutProfile, value);
        }
        private string touchScreenLayoutProfile;

        /// <summary>
        /// The DbKey text differs from the property name, so a search by property name will not
        /// find the stored key.
        /// </summary>
        [ConfigurationMember("true", DbKey = "TouchScreenShowPricesForItems", MigrateToDb = true, PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool ShowPricesInTouchScreenItems
        {
            get => showPricesInTouchScreenItems;
            set => SetValueConfig(ref showPricesInTouchScreenItems, value);
        }
        private bool showPricesInTouchScreenItems;

        /// <summary>
        /// From this setting to the end of the class, no ConfigurationMember sets MigrateToDb.
        /// </summary>
        [ConfigurationMember("false", DbKey = "TouchScreenDisableItemButtonsWithNoAvailabilityAndDisabledAutoProduction", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool DisableItemButtonsWithNoAvailabilityAndDisabledAutoProduction
        {
            get => disableItemButtonsWithNoAvailabilityAndDisabledAutoProduction;
            set => SetValueConfig(ref disableItemButtonsWithNoAvailabilityAndDisabledAutoProduction, value);
        }
        private bool disableItemButtonsWithNoAvailabilityAndDisabledAutoProduction;

        /// <summary>
        /// Read through LayoutConfiguration.Addin in AllowFinishSale; when this is false that check
        /// ends there and returns false, whatever rights the logged-in user has.
        /// </summary>
        [ConfigurationMember("true", DbKey = "TouchScreenAllowFinishSale", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool AllowWorkstationToFinishSale
        {
            get => allowWorkstationToFinishSale;
            set => SetValueConfig(ref allowWorkstationToFinishSale, value);
        }
        private bool allowWorkstationToFinishSale;

        /// <summary>
        /// Text value "false"; only the name and key tie this setting to item handling, and no code
        /// in this class reads it.
        /// </summary>
        [ConfigurationMember("false", DbKey = "TouchScreenAllowDuplicateItems", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool AllowDuplicateItems
        {
            get => allowDuplicateItems;
            set => SetValueConfig(ref allowDuplicateItems, value);
        }
        private bool allowDuplicateItems;

        /// <summary>
        /// A long setting with the text value "-1"; this class runs no range or existence check on
        /// the stored id.
        /// </summary>
        [ConfigurationMember("-1", DbKey = "TouchScreenLimitSearchItemsByTagId", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public long LimitSearchItemsByTagId
        {
            get => limitSearchItemsByTagId;
            set => SetValueConfig(ref limitSearchItemsByTagId, value);
        }
        private long limitSearchItemsByTagId;

        /// <summary>
        /// This switch and DefaultNumberOfPeople below are separate keys, and nothing in this class
        /// links their values.
        /// </summary>
        [ConfigurationMember("false", DbKey = "TouchScreenAskForNumberOfPeople", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool AskForNumberOfPeople
        {
            get => askForNumberOfPeople;
            set => SetValueConfig(ref askForNumberOfPeople, value);
        }
        private bool askForNumberOfPeople;

        /// <summary>
        /// An int setting with the text value "4"; no bounds are checked in this class, so any int
        /// reaches SetValueConfig.
        /// </summary>
        [ConfigurationMember("4", DbKey = "TouchScreenDefaultNumberOfPeople", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public int DefaultNumberOfPeople
        {
            get => defaultNumberOfPeople;
            set => SetValueConfig(ref defaultNumberOfPeople, value);
        }
        private int defaultNumberOfPeople;

        [ConfigurationMember("false", DbKey = "TouchScreenOpenCashDrawerOnFinish", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool OpenCashDrawerOnFinish
        {
            get => openCashDrawerOnFinish;
            set => SetValueConfig(ref openCashDrawerOnFinish, value);
        }
        private bool openCashDrawerOnFinish;

        /// <summary>
        /// An enum setting whose text value is the AskDialogState member name "NotSaved" rather
        /// than a number.
        /// </summary>
        [ConfigurationMember("NotSaved", DbKey = "TouchScreenAskTransferCustomerOnCardScanned", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public AskDialogState AskTransferCustomerOnCardScanned
        {
            get => askTransferCustomerOnCardScanned;
            set => SetValueConfig(ref askTransferCustomerOnCardScanned, value);
        }
        private AskDialogState askTransferCustomerOnCardScanned;

        /// <summary>
        /// A string setting with an empty text value, written through SetClassConfig like
        /// TouchScreenLayoutProfile.
        /// </summary>
        [ConfigurationMember("", DbKey = "TouchScreenLastLayoutExportFolder", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public string LastLayoutExportFolder
        {
            get => lastLayoutExportFolder;
            set => SetClassConfig(ref lastLayoutExportFolder, value);
        }
        private string lastLayoutExportFolder;

        /// <summary>
        /// An int setting with the text value "10"; this class defines no unit or lower limit for
        /// it.
        /// </summary>
        [ConfigurationMember("10", DbKey = "TouchScreenLocationsStatusRefresh", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public int StatusRefresh
        {
            get => statusRefresh;
            set => SetValueConfig(ref statusRefresh, value);
        }
        private int statusRefresh;
        #endregion

        /// <summary>
        /// A static flag with no ConfigurationMember attribute, so it is shared by all callers and
        /// is not one of the declared settings.
        /// </summary>
        public static bool LicenseLimitationWarningDisplayed { get; set; }

        /// <summary>
        /// Builds the touch-screen and kitchen-display permission branches and inserts them after
        /// the node keyed by insertAfter, then adds a kiosk branch when enableKiosk is true. This
        /// method does not check whether these nodes already exist before inserting them.
        /// </summary>
        internal static void AdjustRestrictionTree(string insertAfter, bool enableKiosk)
        {
            // Labels are passed as lambdas, so Translator.GetString runs each time a label
            // delegate is called and not once while the tree is built.
            var tree = BusinessDomain.RestrictionTree;
            // One call inserts two sibling branches, mnuOperTouchScreen and then
            // mnuOperKitchenDisplay. The nodes restricted for operators by default are manage, UI
            // edit, VAT exempt, reservation delete, all-locations order reports, manager
            // end-of-day and kitchen display settings. Keys such as the modifiers, VAT-exempt, new
            // and delete reservation, and kitchen display nodes have no matching Allow* property
            // in this class.
            tree.InsertAfter(insertAfter,
                new RestrictionNode("mnuOperTouchScreen", () => Translator.GetString("Touch Screen"),
                    new RestrictionNode("mnuOperTouchScreenManage", () => Translator.GetString("Manage Operators"), Array.Empty<RestrictionNode>()).RestrictByDefaultFor(UserAccessLevel.Operator),
                    new RestrictionNode("mnuOperTouchScreenEditUI", () => Translator.GetString("Edit User Interface"), Array.Empty<RestrictionNode>()).RestrictByDefaultFor(UserAccessLevel.Operator),
                    new RestrictionNode("mnuOperTouchScreenExcludeVAT", () => Translator.GetString("Allow VAT exempt orders"), Array.Empty<RestrictionNode>()).RestrictByDefaultFor(UserAccessLevel.Operator),
                    new RestrictionNode("mnuOperTouchScreenModifiers", () => Translator.GetString("Modifiers"), Array.Empty<RestrictionNode>()),
                    new RestrictionNode("mnuOperTouchScreenCorrections", () => Translator.GetString("Corrections"), Array.Empty<RestrictionNode>()),
                    new RestrictionNode("mnuOperTouchScreenNewDetailCorrections", () => Translator.GetString("Corrections of new details"), Array.Empty<RestrictionNode>()),
                    new RestrictionNode("mnuOperTouchScreenCustomer", () => Translator.GetString("Customer"),
                        new RestrictionNode("mnuOperTouchScreenAddSecondOrder", () => Translator.GetString("Add another client to the same location"), Array.Empty<RestrictionNode>()),
                        new RestrictionNode("mnuOperTouchScreenSplitBill", () => Translator.GetString("Split Bill"), Array.Empty<RestrictionNode>()),
                        new RestrictionNode("mnuOperTouchScreenMergeBills", () => Translator.GetString("Merge Bills"), Array.Empty<RestrictionNode>()),
                        new RestrictionNode("mnuOperTouchScreenTransferCustomer", () => Translator.GetString("Transfer", "Customer"), Array.Empty<RestrictionNode>()),
                        new RestrictionNode("mnuOperTouchScreenChangeCustomer", () => Translator.GetString("Change", "Customer"), Array.Empty<RestrictionNode>())
                    ),
                    new RestrictionNode("mnuOperTouchScreenNonFinalReceipts", () => Translator.GetString("Print Non-Final Receipts"), Array.Empty<RestrictionNode>()),
                    new RestrictionNode("mnuOperTouchScreenOrders", () => Translator.GetString("Make Orders"), Array.Empty<RestrictionNode>()),
                    new RestrictionNode("mnuOperTouchScreenSales", () => Translator.GetString("Make Sales"), Array.Empty<RestrictionNode>()),
                    new RestrictionNode("mnuOperTouchScreenReservation", () => Translator.GetString("Reservations"),
                        new RestrictionNode("mnuOperTouchScreenReservationNew", () => Translator.GetString("New", "Reservation"), Array.Empty<RestrictionNode>()),
                        new RestrictionNode("mnuOperTouchScreenReservationEdit", () => Translator.GetString("Edit"), Array.Empty<RestrictionNode>()),
                        new RestrictionNode("mnuOperTouchScreenReservationDelete", () => Translator.GetString("Delete"), Array.Empty<RestrictionNode>()).RestrictByDefaultFor(UserAccessLevel.Operator)
                    ),
                    new RestrictionNode("mnuOperTouchScreenRequest", () => Translator.GetString("Make Order Requests"), Array.Empty<RestrictionNode>()),
                    new RestrictionNode("mnuOperTouchScreenReports", () => Translator.GetString("Reports"),
                        new RestrictionNode("mnuOperTouchScreenOrderReports", () => Translator.GetString("Orders"),
                            new RestrictionNode(
                                "mnuOperTouchScreenOrderReportsAllLocations",
                                () => Translator.GetString("Show for all locations")
                            ).RestrictByDefaultFor(UserAccessLevel.Operator)
                        ),
                        new RestrictionNode("mnuOperTouchScreenSaleReports", () => Translator.GetString("Sales")),
                        new RestrictionNode("mnuOperTouchScreenReservationReports", () => Translator.GetString("Reservations")),
                        new RestrictionNode("mnuOperTouchScreenOperatorEndOfDayReports", () => Translator.GetString("Operator End Of Day Report")),
                        new RestrictionNode("mnuOperTouchScreenManagerEndOfDayReports", () => Translator.GetString("Manager End Of Day Report")).RestrictByDefaultFor(UserAccessLevel.Operator)
                    )
                ),
                new RestrictionNode("mnuOperKitchenDisplay", () => Translator.GetString("Kitchen Display"),
                    new RestrictionNode("mnuOperKitchenDisplayUndo", () => Translator.GetString("Undo"), Array.Empty<RestrictionNode>()),
                    new RestrictionNode("mnuOperKitchenDisplaySettings", () => Translator.GetString("Settings"), Array.Empty<RestrictionNode>()).RestrictByDefaultFor(UserAccessLevel.Operator)
                )
            );
            // This second insertion has to follow the first because it anchors on
            // mnuOperKitchenDisplay, which the first call adds. Run before it, the anchor would be
            // missing unless the tree already held it.
            if (enableKiosk)
            {
                // The kiosk branch has a single settings child, restricted for operators by
                // default like the kitchen display settings node.
                tree.InsertAfter("mnuOperKitchenDisplay",
                    new RestrictionNode("mnuOperKiosk", () => Translator.GetString("Kiosk"),
                        new RestrictionNode("mnuOperKioskSettings", () => Translator.GetString("Settings"), Array.Empty<RestrictionNode>()).RestrictByDefaultFor(UserAccessLevel.Operator)
                    )
                );
            }
        }
    }
}
