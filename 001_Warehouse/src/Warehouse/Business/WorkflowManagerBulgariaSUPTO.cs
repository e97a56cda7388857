namespace Warehouse.Business
{
    using System;
    using System.Linq;
    using Warehouse.Business.Devices;
    using Warehouse.Business.Entities;
    using Warehouse.Business.Operations;
    using Warehouse.Data;

    /// <summary>
    /// Workflow manager for Bulgaria including SUPTO support.
    /// </summary>
    public class WorkflowManagerBulgariaSUPTO : WorkflowManagerBulgaria
    {
        /// <summary>
        /// This manager's supported localization code.
        /// </summary>
        public const String LOCALIZATION_CODE = "bg";

        /// <summary>
        /// Represents maximum SURTO count.
        /// </summary>
        private const Int32 MAXIMUM_SURTO_COUNT = 3;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowManagerBulgariaSUPTO"/> class.
        /// </summary>
        public WorkflowManagerBulgariaSUPTO()
        {
        }

        /// <summary>
        /// Gets the localization code for workflow manager.
        /// </summary>
        /// <value>
        /// The localization code.
        /// </value>
        public override String LocalizationCode => LOCALIZATION_CODE;

		/// <summary>
		/// Gets the localization name for workflow manager.
		/// </summary>
		/// <value>
		/// The localization name.
		/// </value>
		public override String LocalizationName => "ИМТО";

		/// <summary>
		/// Determines if this manager is able to be manually selected by the user.
		/// </summary>
		/// <value>
		/// If this manager is selectable.
		/// </value>
		public override Boolean IsSelectable => false;

		/// <summary>
		/// Allow sales are made without connected cash receipt printer.
		/// </summary>
		/// <value>
		/// If this workflow manager allows sale without printer.
		/// </value>
		public override Boolean AllowSaleWithoutCashReceiptPrinter => false;

		/// <summary>
		/// Allow sales are made without connected cash receipt display.
		/// </summary>
		/// <value>
		/// If this workflow manager allows sale without display.
		/// </value>
		public override Boolean AllowSaleWithoutDisplay => false;

		/// <summary>
		/// Allow non-fiscal cash receipts to be generated.
		/// </summary>
		/// <value>
		/// If this workflow manager allows non-fiscal cash receipts.
		/// </value>
		public override Boolean AllowNonFiscalCashReceipts => false;

		/// <summary>
		/// Allow non-fiscal partial cash receipts (prechecks) to be generated.
		/// </summary>
		/// <value>
		/// If this workflow manager allows non-fiscal partial cash receipts.
		/// </value>
		public override Boolean AllowNonFiscalPartialReceipts => false;

		/// <summary>
		/// Allow workflow manager is in locked mode. Can this manager be switched to another one?
		/// </summary>
		/// <value>
		/// If this manager can be changed to another one.
		/// </value>
		public override Boolean AllowChangeToOtherWorkflowManager => false;

		/// <summary>
		/// Allow edit or cancel sales.
		/// </summary>
		/// <value>
		///   <c>true</c> if this workflow manager allows edit sales.
		/// </value>
		public override Boolean AllowSalesEdit => false;

		/// <summary>
		/// Allow delete operations permanently.
		/// </summary>
		/// <value>
		///   <c>true</c> if this workflow manager allows the permanent deletion of any operation.
		/// </value>
		public override Boolean AllowPermanentOperationsDeletion => false;

        /// <summary>
        /// Gets a value indicating whether [allow cash receipt selection on payment].
        /// </summary>
        /// <value>
        /// <c>true</c> if [allow cash receipt selection on payment].
        /// </value>
        public override Boolean AllowCashReceiptSelectionOnPayment => false;

        /// <summary>
        /// Gets a value indicating whether this workflow manager allows to print cash receipts without a sale opened.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this workflow manager allows for printing cash receipts when no sale is opened.
        /// </value>
        public override Boolean AllowCashReceiptWithoutSale => false;

        /// <summary>
        /// Gets a value indicating whether [allow automatic orders].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [allow automatic orders].
        /// </value>
        public override Boolean AllowAutomaticOrders => false;

        /// <summary>
        /// Gets a value indicating whether [always print cash receipt for cash payments].
        /// </summary>
        /// <value>
        /// <c>true</c> if [always cash receipt for cash payments].
        /// </value>
        public override Boolean AlwaysPrintCashReceiptForCashPayments => true;

        /// <summary>
        /// Gets a value indicating whether [always print cash receipt for card payments].
        /// </summary>
        /// <value>
        /// <c>true</c> if [always cash receipt for card payments].
        /// </value>
        public override Boolean AlwaysPrintCashReceiptForCardPayments => true;

        /// <summary>
        /// Gets a value indicating whether [always log all changes in operations].
        /// </summary>
        /// <value>
        /// <c>true</c> if [always log all changes in operations].
        /// </value>
        public override Boolean AlwaysLogAllChangesInOperations => true;

		/// <summary>
		/// During import, sales with a known state must carry a unique sale number. A sale without
		/// a receipt gets one from the printer. An existing receipt without a number is rejected by
		/// throwing.
		/// </summary>
		public override Boolean BeforeOperationImported(Operation operation)
		{
			if (operation.State == OperationState.Unknown)
			{
				return true;
			}

			Sale sale = operation as Sale;

			if (sale == null)
			{
				return true;
			}

			ECRReceipt receipt = sale.Receipt;

			if (receipt == null)
			{
                // Returns false rather than throwing when the printer cannot supply a number.
                return this.OnSaleItemEvaluating(sale);
			}

			if (receipt.CheckContainsUniqueSaleNumber())
			{
				return true;
            }

			// The receipt description is passed as the format argument of the "deprecated"
			// message.
			throw new DataValidationException(String.Format(Translator.GetString("deprecated", null), receipt.Description));
        }

        /// <summary>
        /// Any failure, including a missing printer, is swallowed and reported only as false, so
        /// callers cannot tell why.
        /// </summary>
        public override Boolean OnSaleItemEvaluating<T>(T operation)
        {
            try
            {
                this.EnsureUSNReceipt(BusinessDomain.DeviceManager.CashReceiptPrinterDriver, operation);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Validates the <see cref="User" /> entity by checking the additional rules for when the workflow manager is locked with particular localization.
        /// </summary>
        /// <param name="entity">The user being checked..</param>
        /// <param name="state">If there were some additional objects to be sent with the validation errors, the should fit in this parameter.</param>
        /// <returns></returns>
        public override Boolean UserValidate(User entity, ValidateCallback callback, StateHolder state)
		{
			// The user with id 1 is exempt from the name rule.
			if (entity?.Id == 1)
			{
				return true;
			}

			// The name must have at least 3 words of at least 3 characters each. Example: "Ana
			// Maria Ivanova" passes, "Al Bo Cy" fails.
			String[] splitByWord = entity?.Name?.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// A null entity or name also fails. The callback decides whether validation continues
			// after the error.
			if (splitByWord == null || splitByWord.Length < 3 ||
				splitByWord.Any(_ => _.Length < 3))
				if (!callback(new ValidationErrorArgs(Translator.GetString("user-name-three-words", null), ErrorSeverity.Error, 100, state, null)))
				{
					return false;
				}

			return true;
		}

        /// <summary>
        /// Validates the <see cref="Device" /> entity by checking the additional rules for when the workflow manager is locked with particular localization.
        /// </summary>
        /// <param name="entity">The device being checked..</param>
        /// <param name="callback">The callback used for the notification of the validation errors.</param>
        /// <param name="state">If there were some additional objects to be sent with the validation errors, the should fit in this parameter.</param>
        /// <returns></returns>
        public override Boolean DeviceValidate(Device entity, ValidateCallback callback, StateHolder state)
        {
			Boolean valid = true;

            String content = entity?.HeaderText?.ToLower();

            // The header text and every custom receipt title are checked, case-insensitively, for
            // the word "time".
            if (content?.Contains("time") == true || entity?.CustomReceiptTitles?.Any(_ => _.Value?.ToLower().Contains("time") == true) == valid)
			{
				if (!callback(new ValidationErrorArgs(Translator.GetString("supto-receipt-events-time-data-supto", null), ErrorSeverity.Error, 100, state, null)))
				{
					return false;
				}
			}

            content = entity?.FooterText?.ToLower();

            if (content?.Contains("time") == true)
            {
                if (!callback(new ValidationErrorArgs(Translator.GetString("supto-cash-receipt-events-time-data-supto-fotter", null), ErrorSeverity.Error, 101, state, null)))
                {
                    return false;
                }
            }

            return true;
        }

        public override Boolean CustomDocumentValidate(String customDocumentTemplate, ValidateCallback callback, StateHolder state)
        {
            // Throws on a null template, because ToLower is called without a null check.
            if (customDocumentTemplate.ToLower().Contains("time") == true)
            {
                if (!callback(new ValidationErrorArgs(Translator.GetString("supto-documents-events-time-data-supto", null),
                    ErrorSeverity.Error, 100, state, null)))
                {
                    return false;
                }
            }

            return true;
        }

        public override Boolean ReceiptFieldValidate(String text)
        {
            // A null text counts as valid.
            return text?.ToLower().Contains("time") != true;
        }

        public override Boolean PrepareTransferToHotelReceipt(FinalizeOperationOptions options)
        {
            // Returning false here falls back to the default receipt logic.
            if (!BusinessDomain.AppConfiguration.CustomerOrdersPrinterEnabled)
            {
                // Cannot print if the customer orders printer is not enabled.
                return false;
            }

            IConnectableDevice driver;

            try
            {
                BusinessDomain.DeviceManager.ConnectCustomerOrderPrinter();

                driver = BusinessDomain.DeviceManager.CustomerOrderPrinter;

                // The printer must report a "surto.level" attribute of at least 3. A missing
                // attribute, or an exception while connecting, means the default receipt logic is
                // used.
                if (driver.GetAttributes().TryGetValue("surto.level", out object value) == false || (Int32)value < WorkflowManagerBulgariaSUPTO.MAXIMUM_SURTO_COUNT)
                {
                    // The connected printer driver does not have a default support for SURTO.
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            // The line length depends on the driver kind. Any driver that is neither cash nor
            // kitchen falls back to the default logic.
            Int32 lineLength;
            ICashReceiptPrinterController cashDriver = driver as ICashReceiptPrinterController;

            if (cashDriver != null)
            {
                lineLength = cashDriver.NonFiscalTextCharsPerLine;
            }
            else
            {
                IKitchenPrinterController kitchenDriver = driver as IKitchenPrinterController;

                if (kitchenDriver != null)
                {
                    lineLength = kitchenDriver.TextCharsPerLine;
                }
                else
                {
                    // Unsupported driver.
                    return false;
                }
            }

            Sale sale = options.CustomerOrderSale;
            ECRReceipt receipt = sale.Receipt ?? CollectionHelpers.FirstItemOrDefault<ECRReceipt>(ECRReceipt.GetForOperation(sale));

            // A hotel transfer receipt is written only for sales that already carry a unique sale
            // number.
            if (receipt == null || receipt.CheckContainsUniqueSaleNumber() == false)
            {
                return false;
            }

            // Write the receipt footer.
            String footerContent = sale.GetStringPropertyValue("ReceiptFooter") ?? String.Empty;
            // Appends to any existing footer, so calling this twice repeats the block.
            footerContent += "#Title#" + receipt.Description;
            
            sale.SetPropertyValue("ReceiptFooter", footerContent, true);

            // Write the receipt title.
            String titleText = String.Join("T", "<00:00>".WrapLines(lineLength / 3, 100, true).Select(line => line.AlignCenter(lineLength / 3)));
            // The title is centred in a third of the line width. Example: 48 characters per line
            // gives a 16-character column.
            String titleContent = sale.GetStringPropertyValue("ReceiptTitle") ?? String.Empty;

            titleContent += "#Title#" + titleText + "#Title#";
            
            sale.SetPropertyValue("ReceiptTitle", titleContent, true);

            return base.PrepareTransferToHotelReceipt(options);
        }

        /// <summary>
        /// Tries to get the receipt title string.
        /// </summary>
        /// <param name="orderTitle">The order title.</param>
        /// <param name="device">The device for which the title will be taken.</param>
        /// <param name="title">The title.</param>
        /// <returns></returns>
        public override Boolean TryGetReceiptTitleString(ReceiptTitleType orderTitle, IConnectableDevice device, out String title)
        {
            // Applies to room transfers on any device and ignores the device's custom titles.
            if (orderTitle == ReceiptTitleType.TransferToRoom && device != null)
            {
                title = "#Title#Прехвърляне към стая номер #TicketNumber#<00:00>#EmployeeName#,#WaiterFirstName##WaiterLastName# в #OperationDate# #OperationTime#";

                return true;
            }

            return base.TryGetReceiptTitleString(orderTitle, device, out title);
        }

        /// <summary>
        /// Resolve send receipt resource name in specific translation
        /// </summary>
        /// <param name="resourceName">The receipt resource name</param>
        /// <returns>
        /// Resolved resource name
        /// </returns>
        public override String ResolveResourceName(String resourceName)
        {
            // With SUPTO support the receipt carries the SUPTO lines.
            if (resourceName == Warehouse.Hardware.Obrarix.Receipts.CashReceiptBase.ResourceNameBgNoSupto)
            {
                return Warehouse.Hardware.Obrarix.Receipts.CashReceiptBase.ResourceNameBgFull;
            }

            return base.ResolveResourceName(resourceName);
        }
    }
}
