namespace Warehouse.Business
{
    using System;
    using System.Linq;
    using System.Text;
    using Warehouse.Business.Devices;
    using Warehouse.Business.Entities;
    using Warehouse.Business.Operations;
    using Warehouse.Data;
    using Warehouse.Data.Model;

    /// <summary>
    /// Base for the per-market sales rules. Every flag defaults to the permissive value and every
    /// hook to a no-op or a pass, so a subclass only overrides what its market restricts. Instances
    /// hold no state, which lets one shared instance per market sit in the static list.
    /// </summary>
    public abstract class WorkflowManagerBase
    {
        /// <summary>
        /// Represents the workflow manager, which is locked to specific project.
        /// </summary>
        private static Type lockedWorkflowManagerType;

        /// <summary>
        /// All currently supported workflow managers. If only one is needed, the <see cref="LockedWorkflowManagerType" /> property can be used for production.
        /// </summary>
        private static readonly WorkflowManagerBase[] allWorkflowManagers = new WorkflowManagerBase[]
        {
            new WorkflowManagerGlobal(),
            new WorkflowManagerBulgaria(),
            new WorkflowManagerBulgariaSUPTO(),
            new WorkflowManagerTanzania()
        };

        /// <summary>
        /// Gets the localization code for workflow manager.
        /// </summary>
        /// <value>
        /// The localization code.
        /// </value>
        public abstract String LocalizationCode { get; }

        /// <summary>
        /// Gets the localization name for workflow manager.
        /// </summary>
        /// <value>
        /// The localization name.
        /// </value>
        public abstract String LocalizationName { get; }

        /// <summary>
        /// Gets the collection with all available workflow managers.
        /// </summary>
        /// <value>
        /// All workflow managers.
        /// </value>
        public static WorkflowManagerBase[] AllWorkflowManagers
        {
            // The same array instance is returned on every call, so an element replaced through it
            // changes what Create later matches against.
            get { return WorkflowManagerBase.allWorkflowManagers; }
        }

        /// <summary>
        /// Gets or sets the locked workflow manager.
        /// </summary>
        /// <value>
        /// The type of the workflow manager. Null means that no workflow manager is locked and the current will be detected for the application localization.
        /// </value>
        public static Type LockedWorkflowManagerType
        {
            // Static, so the lock is shared by the whole process and takes effect on the next call
            // to Create.
            get { return WorkflowManagerBase.lockedWorkflowManagerType; }
            // The type must derive from WorkflowManagerBase and have a public parameterless
            // constructor. Otherwise the cast or Activator.CreateInstance in Create fails at run
            // time, not here.
            set { WorkflowManagerBase.lockedWorkflowManagerType = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this manager is able to be manually selected by the user.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this manager is selectable; otherwise, <c>false</c>.
        /// </value>
        public virtual Boolean IsSelectable
        {
            // Read by the selection UI. A manager that returns false can still be reached through
            // the localization code or the lock.
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this workflow manager allows for the sales to be made without connected cash receipt printer. Default is true.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this workflow manager allows sale without printer; otherwise, <c>false</c>.
        /// </value>
        public virtual Boolean AllowSaleWithoutCashReceiptPrinter
        {
            // Permissive default. Fiscal variants override it with false so a sale cannot proceed
            // while the receipt printer is disconnected.
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this workflow manager allows for the sales are made without connected cash receipt display.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this workflow manager allows sale without display; otherwise, <c>false</c>.
        /// </value>
        public virtual Boolean AllowSaleWithoutDisplay
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this workflow manager allows for the non-fiscal cash receipts to be generated. The default is true.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this workflow manager allows non-fiscal cash receipts; otherwise, <c>false</c>.
        /// </value>
        public virtual Boolean AllowNonFiscalCashReceipts
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this workflow manager allows for the non-fiscal partial cash receipts (prechecks) to be generated. The default is true.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this workflow manager allows non-fiscal partial cash receipts; otherwise, <c>false</c>.
        /// </value>
        public virtual Boolean AllowNonFiscalPartialReceipts
        {
            get { return true; }
        }


        /// <summary>
        /// Gets a value indicating whether this workflow manager allows to be switched to other workflow manager.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance allows for workflow manager change; otherwise, <c>false</c>.
        /// </value>
        public virtual Boolean AllowChangeToOtherWorkflowManager
        {
            // GetSwitchToThisManagerWarningMessage adds the "locked" warning line only when this
            // returns false.
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this workflow manager allows for sales edit, including cancellation.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this workflow manager allows edit sales; otherwise, <c>false</c>.
        /// </value>
        public virtual Boolean AllowSalesEdit
        {
            // GetSwitchToThisManagerWarningMessage adds the "no sale edit" warning line only when
            // this returns false.
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this workflow manager allows for the operations (such as sales, purchases, correction and income / outcome documents) to be completly deleted from the database.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this workflow manager allows for the permanent deletion of any operation.
        /// </value>
        public virtual Boolean AllowPermanentOperationsDeletion
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether [allow sale receipt selection on payment].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [allow cash receipt selection on payment]; otherwise, <c>false</c>.
        /// </value>
        public virtual Boolean AllowCashReceiptSelectionOnPayment
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this workflow manager allows to print cash receipts without a sale opened.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this workflow manager allows for printing cash receipts when no sale is opened; otherwise, <c>false</c>.
        /// </value>
        public virtual Boolean AllowCashReceiptWithoutSale
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this workflow manager allows to perform automatic pending orders operations.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this workflow manager allows to perform automatic pending orders operations; otherwise, <c>false</c>.
        /// </value>
        public virtual Boolean AllowAutomaticOrders
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether [always print cash receipt for cash payments].
        /// </summary>
        /// <value>
        /// <c>true</c> if [always cash receipt for cash payments]; otherwise, <c>false</c>.
        /// </value>
        public virtual Boolean AlwaysPrintCashReceiptForCashPayments
        {
            // The four AlwaysPrint flags default to false, so printing stays optional per payment
            // kind unless a market forces it.
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether [always print cash receipt for bank payments].
        /// </summary>
        /// <value>
        /// <c>true</c> if [always cash receipt for bank payments]; otherwise, <c>false</c>.
        /// </value>
        public virtual Boolean AlwaysPrintCashReceiptForBankPayments
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether [always print cash receipt for card payments].
        /// </summary>
        /// <value>
        /// <c>true</c> if [always cash receipt for card payments]; otherwise, <c>false</c>.
        /// </value>
        public virtual Boolean AlwaysPrintCashReceiptForCardPayments
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether [always print cash receipt for coupon payments].
        /// </summary>
        /// <value>
        /// <c>true</c> if [always cash receipt for coupon payments]; otherwise, <c>false</c>.
        /// </value>
        public virtual Boolean AlwaysPrintCashReceiptForCouponPayments
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether [always log all changes in operations].
        /// </summary>
        /// <value>
        /// <c>true</c> if [always log all changes in operations]; otherwise, <c>false</c>.
        /// </value>
        public virtual Boolean AlwaysLogAllChangesInOperations
        {
            get { return false; }
        }

        /// <summary>
        /// Determines whether the purchase receipt print is allowed.
        /// </summary>
        /// <param name="purchase">The purchase.</param>
        /// <param name="showWarning">if set to <c>true</c> [show warning].</param>
        /// <returns>
        ///   <c>true</c> if purchase receipt print is allowed; otherwise, <c>false</c>.
        /// </returns>
        public virtual Boolean AllowPurchaseReceiptPrint(Purchase purchase, Boolean showWarning)
        {
            return true;
        }

        /// <summary>
        /// Called when the blank data base is first created on the client side.
        /// </summary>
        public virtual void OnBlankDataBaseCreated()
        {
        }

        /// <summary>
        /// Called before the operation is going to be imported while the transfer process.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <returns></returns>
        public virtual Boolean BeforeOperationImported(Operation operation)
        {
            // Returning true lets the import continue. Overrides may also throw to reject the
            // operation.
            return true;
        }

        /// <summary>
        /// Called when sale item is evaluating.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="operation">The operation that's evaluating.</param>
        /// <returns></returns>
        public virtual Boolean OnSaleItemEvaluating<T>(T operation) where T : Operation, IReceiptOperation
        {
            // Returning true means the sale item may proceed.
            return true;
        }

        /// <summary>
        /// Executed when a order is being combined with pending order and before it gets validated.
        /// </summary>
        /// <param name="restaurantOrder">The restaurant order.</param>
        public virtual void OnPrepareOrderForSave(RestaurantOrder restaurantOrder)
        {
        }

        /// <summary>
        /// Executed before applying cancellation of operation.
        /// </summary>
        /// <param name="operation">The operation (the cancellation).</param>
        /// <param name="original">The original operation.</param>
        public virtual void OnPrepareOperationForCancel(Operation operation, Operation original)
        {
        }

        /// <summary>
        /// Called when cash receipt is about to be printed.
        /// </summary>
        /// <param name="device">The device on which the cash receipt is going to be printed.</param>
        /// <param name="sale">The sale for which the cash receipt is about to be printed.</param>
        public virtual void OnPrintingCashReceipt(IConnectableDevice device, Sale sale)
        {
        }

        /// <summary>
        /// Called when cash receipt annulment is about to be printed.
        /// </summary>
        /// <param name="sale">The sale for which the cash receipt annulment is about to be printed.</param>
        /// <returns>
        /// True if the annulment could be perforemd; others, false.
        /// </returns>
        public virtual Boolean OnPrintingCashReceiptAnnulment(Sale sale)
        {
            // Annulment needs an existing receipt. Here only the in-memory Receipt is checked,
            // with no lookup in the database.
            return sale.Receipt != null;
        }

        /// <summary>
        /// Creates the specific workflow manager instance. If one is locked, it will be returned. Otherwise the appropriate will be selected by the application localization.
        /// </summary>
        /// <returns></returns>
        public static WorkflowManagerBase Create()
        {
            // A locked type always wins over the localization setting and produces a fresh
            // instance on each call.
            if (WorkflowManagerBase.lockedWorkflowManagerType != null)
            {
                // The cast throws if the locked type does not derive from WorkflowManagerBase.
                return (WorkflowManagerBase)Activator.CreateInstance(WorkflowManagerBase.lockedWorkflowManagerType);
            }

            // Only read when no lock is set, so changing the localization has no effect while a
            // manager is locked.
            String localizationCode = BusinessDomain.AppConfiguration.LocalizationCode;

            // Returns the shared instance from the list, not a new one. An unknown code falls back
            // to a new Global manager. An empty code matches Global's String.Empty entry first
            // anyway.
            return (from manager in WorkflowManagerBase.allWorkflowManagers
                   where manager.LocalizationCode == localizationCode
                   select manager).FirstOrDefault() ?? new WorkflowManagerGlobal();
        }
        /// <summary>
        /// Validates the <see cref="User" /> entity by checking the additional rules for when the workflow manager is locked with particular localization.
        /// </summary>
        /// <param name="entity">The user being checked..</param>
        /// <param name="callback">The callback used for the notification of the validation errors.</param>
        /// <param name="state">If there were some additional objects to be sent with the validation errors, the should fit in this parameter.</param>
        /// <returns></returns>
        /// <summary>UserValidate without a state object (as the app calls it).</summary>
        public Boolean UserValidate(User entity, ValidateCallback callback)
        {
            return UserValidate(entity, callback, null);
        }

        public virtual Boolean UserValidate(User entity, ValidateCallback callback, StateHolder state)
        {
            return true;
        }

        /// <summary>
        /// Validates the <see cref="Partner" /> entity by checking the additional rules for when the workflow manager is locked with particular localization.
        /// </summary>
        /// <param name="entity">The partner being checked..</param>
        /// <param name="callback">The callback used for the notification of the validation errors.</param>
        /// <param name="state">If there were some additional objects to be sent with the validation errors, the should fit in this parameter.</param>
        /// <returns></returns>
		public virtual Boolean PartnerValidate(Partner entity, ValidateCallback callback, StateHolder state)
        {
            return true;
        }

        /// <summary>
        /// Validates the <see cref="Device" /> entity by checking the additional rules for when the workflow manager is locked with particular localization.
        /// </summary>
        /// <param name="entity">The device being checked..</param>
        /// <param name="callback">The callback used for the notification of the validation errors.</param>
        /// <param name="state">If there were some additional objects to be sent with the validation errors, the should fit in this parameter.</param>
        /// <returns></returns>
        /// <summary>DeviceValidate without a state object (as the app calls it).</summary>
		public Boolean DeviceValidate(Device entity, ValidateCallback callback)
        {
            return DeviceValidate(entity, callback, null);
        }

		public virtual Boolean DeviceValidate(Device entity, ValidateCallback callback, StateHolder state)
        {
            return true;
        }

        /// <summary>
        /// Validates the documenti custom template.
        /// </summary>
        /// <param name="customDocumentTemplate">The custom document template.</param>
        /// <param name="callback">The callback used for the notification of the validation errors.</param>
        /// <param name="state">If there were some additional objects to be sent with the validation errors, the should fit in this parameter.</param>
        /// <returns></returns>
        public virtual Boolean CustomDocumentValidate(String customDocumentTemplate, ValidateCallback callback, StateHolder state)
        {
            return true;
        }

        /// <summary>
        /// Validates the receipt field.
        /// </summary>
        /// <param name="text">The receipt sub-header or sub-footer value.</param>
        /// <returns></returns>
        public virtual Boolean ReceiptFieldValidate(String text)
        {
            return true;
        }

        /// <summary>
        /// Prepares the transfer to hotel receipt. The device which requested the receipt preparation can be base on (1) <see cref="IKitchenPrinterController"/> and (2) <see cref="ICashReceiptPrinterController"/>.
        /// </summary>
        /// <returns>
        /// True for successful preparation and false to use the default receipt logic.
        /// </returns>
        public virtual Boolean PrepareTransferToHotelReceipt(FinalizeOperationOptions options)
        {
            return true;
        }

        /// <summary>
        /// Tries to get the receipt title string.
        /// </summary>
        /// <param name="orderTitle">The order title.</param>
        /// <param name="device">The device for which the title will be taken.</param>
        /// <param name="title">The title.</param>
        /// <returns></returns>
		public virtual Boolean TryGetReceiptTitleString(ReceiptTitleType orderTitle, IConnectableDevice device, out String title)
        {
            // Uses the title only if the device, its owner and the owner's title map all exist and
            // contain this title type. Any null along the way yields false and a null title.
            if ((device != null && device.Owner != null)
                && device.Owner.CustomReceiptTitles != null && device.Owner.CustomReceiptTitles.TryGetValue(orderTitle, out title))
            {
                return true;
            }

            // An out parameter must be assigned on every path.
            title = null;

            return false;
        }

        /// <summary>
        /// Gets the switch to this manager warning message.
        /// </summary>
        /// <returns>
        /// The warning message.
        /// </returns>
        public String GetSwitchToThisManagerWarningMessage()
        {
            // Built in this order: a heading with the manager name, a blank line, any restriction
            // lines, then the closing prompt line.
            StringBuilder message = new StringBuilder();

            // The "switch-mode-warning-suffix" resource is used as a format string with
            // LocalizationName as its {0} argument.
            message.AppendLine(String.Format(Translator.GetString("switch-mode-warning-suffix", null), this.LocalizationName));
            message.AppendLine();

            if (!this.AllowChangeToOtherWorkflowManager)
            {
                message.AppendLine(" - " + Translator.GetString("switch-mode-warning-locked", null));
            }
            if (!this.AllowSalesEdit)
            {
                message.AppendLine(" - " + Translator.GetString("switch-mode-warning-no-sale-edit", null));
            }

            message.AppendLine(" - " + Translator.GetString("switch-mode-warning-prompt", null));

            return message.ToString();
        }

        /// <summary>
        /// Resolve send receipt resource name in specific translation
        /// </summary>
        /// <param name="resourceName">The receipt resource name</param>
        /// <returns>
        /// Resolved resource name
        /// </returns>
        public virtual String ResolveResourceName(String resourceName)
        {
            // Identity by default. Overrides map one resource name to another.
            return resourceName;
        }

        /// <summary>
        /// Raises the before choose operation filter changed event.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="operationType">Type of the operation.</param>
        /// <param name="model">The model.</param>
        /// <param name="args">The <see cref="FilterChangeEventArgs" /> instance containing the event data.</param>
        public virtual void OnBeforeChooseOperationFilterChanged<T>(OperationType operationType, IManageableListModel<T> model, FilterChangeEventArgs args)
            where T : class
        {
        }

        /// <summary>
        /// Determines whether [try get custom base type name].
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="name">The name.</param>
        /// <returns>
        ///   <c>true</c> if [try get custom base type name] [the specified type]; otherwise, <c>false</c>.
        /// </returns>
        public virtual Boolean TryGetCustomBaseTypeName(BasePaymentType type, out String name)
        {
            // A null name with false tells callers to use the standard payment type name.
            name = null;

            return false;
        }
    }
}
