/*
 * Manages Bulgarian fiscal receipts in three situations: printing, annulment and searching. Before
 * a cash receipt prints, EnsureUSNReceipt makes sure the operation's ECRReceipt carries a unique
 * sale number. That number is built from the printer's serial number, the user's code and a newly
 * reserved fiscal sale id. Annulment and order saving only attach a receipt already stored for the
 * operation. Receipt searches turn a typed sale number into a filter on the matching operation id.
 * Each step loads operation.Receipt lazily and fills it in place, so later steps reuse whatever an
 * earlier one stored.
 */
namespace Warehouse.Business
{
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using Warehouse.Business.Devices;
    using Warehouse.Business.Entities;
    using Warehouse.Business.Operations;
    using Warehouse.Data;
    using Warehouse.Data.Model;
    using Warehouse.Hardware.Obrarix.Receipts;

    /// <summary>
    /// Workflow manager for Bulgaria without SUPTO support.
    /// </summary>
    public class WorkflowManagerBulgaria : WorkflowManagerBase
    {
        /// <summary>
        /// This manager's localization code.
        /// </summary>
        public const String LOCALIZATION_CODE = "bg-nosupto";

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowManagerBulgaria" /> class.
        /// </summary>
        public WorkflowManagerBulgaria()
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
		public override String LocalizationName => "Normal Bulgaria";

        /// <summary>
        /// Protected so that derived managers can reuse it. Restaurant orders are skipped. A stored
        /// receipt is loaded when none is attached, and the method returns early if that receipt
        /// already has a unique sale number. Otherwise it asks the device for its serial numbers,
        /// reserves a fiscal sale id and writes both into the receipt.
        /// </summary>
        protected void EnsureUSNReceipt<T>(ICashReceiptPrinterController driver, T operation)
            where T : Operation, IReceiptOperation
        {
            Int64 usn;
            // These locals are captured by the lambda below, so the device command can hand its
            // results and any failure back to this method after TryReceiptPrinterCommand returns.
            HardwareErrorException error = null;
            String ecrSerialNumber = null;
            String ecrFMemorySerialNumber = null;

            if (operation.OperationType == OperationType.RestaurantOrder)
            {
                return;
            }

            if (operation.Receipt == null)
            {
                operation.Receipt = CollectionHelpers.FirstItemOrDefault<ECRReceipt>(ECRReceipt.GetForOperation(operation));
            }

            if (operation.Receipt?.CheckContainsUniqueSaleNumber() == true)
            {
                return;
            }

            var requestUSN = new Action<HardwareErrorResponse>(deviceResponse =>
                {
                    try
                    {
                        // The lambda resets the error on every run, so only a failure in the run
                        // that completed last is rethrown below.
                        error = null;

                        // GetSerialNumbers is preferred. Diagnostic info is the fallback because
                        // it also returns both serials, and its other outputs are discarded. A
                        // null driver, or one with neither command, falls through to the throw.
                        if (driver?.SupportedCommands.Contains(DeviceCommands.GetSerialNumbers) == true)
                        {
                            driver.GetSerialNumbers(out ecrSerialNumber, out ecrFMemorySerialNumber);
                        }
                        else if (driver?.SupportedCommands.Contains(DeviceCommands.GetDiagnosticInfo) == true)
                        {
                            String deviceModel;
                            DateTime ecrDate;
                            String ecrFirmware;
                            Int32 taxTerminalNumber;

                            driver.GetDiagnosticInfo(false, out deviceModel, out ecrDate, out ecrFirmware, out taxTerminalNumber, out ecrSerialNumber, out ecrFMemorySerialNumber);
                        }
                        else
                        {
                            throw new HardwareErrorException(new ErrorState("The operation require the device to be connected.", HardwareErrorSeverity.Error), null);
                        }
                    }
                    catch (HardwareErrorException hardwareError)
                    {
                        // The error is recorded for the caller and also rethrown, so the command
                        // wrapper sees the failure too.
                        error = hardwareError;

                        throw;
                    }
                });

            BusinessDomain.DeviceManager.TryReceiptPrinterCommand(requestUSN, true, MessageButtons.All);

            if (error != null)
            {
                throw new HardwareErrorException(error);
            }
            try
            {
                // A failed reservation is reported as a hardware error, so callers handle a single
                // exception type.
                usn = Operation.CreateNewFiscalSaleId(ecrSerialNumber);
            }
            catch (OperationNumberReservationException reservationException)
            {
                throw new HardwareErrorException(new ErrorState("The operation require the device to be connected.", HardwareErrorSeverity.Error), reservationException);
            }

            User user = User.Cache.GetById(operation.UserId);
            // Builds the receipt text from three padded parts. For example, serial "1234" gives
            // "00001234", user code " 7 " is trimmed and sized to four characters, and usn 42
            // gives "0000042". Each part is separated by a newline, "-" and a newline.
            String description = ecrSerialNumber.PadLeft(8, '0') + Environment.NewLine + "-" + Environment.NewLine +
                                 Str.PadOrTrimLeft(user.Code.Trim(), 4, '0') + Environment.NewLine + "-" + Environment.NewLine +
                                 usn.ToString(CultureInfo.InvariantCulture).PadLeft(7, '0');

            // A new Standard receipt is created only when no stored receipt was found for the
            // operation.
            if (operation.Receipt == null)
            {
                operation.Receipt = new ECRReceipt()
                {
                    ReceiptType = ECRReceiptType.Standard
                };
            }

            operation.Receipt.Description = description;
            operation.Receipt.ECRID = ecrSerialNumber;
            operation.Receipt.ECRFMemoryID = ecrFMemorySerialNumber;
            operation.Receipt.ReceiptId = usn;
        }

        /// <summary>
        /// Only attaches an existing stored receipt. When none is stored, Receipt stays null.
        /// </summary>
        public override void OnPrepareOrderForSave(RestaurantOrder restaurantOrder)
        {
            if (restaurantOrder != null && restaurantOrder.Receipt == null)
            {
                // Create the receipt for the restaurant order.
                restaurantOrder.Receipt = CollectionHelpers.FirstItemOrDefault<ECRReceipt>(ECRReceipt.GetForOperation(restaurantOrder));
            }
        }

        /// <summary>
        /// The cast yields null for a device that is not a cash receipt printer controller. In that
        /// case EnsureUSNReceipt throws its "device to be connected" error.
        /// </summary>
        public override void OnPrintingCashReceipt(IConnectableDevice device, Sale sale)
        {
            if (device != null && device.SupportedCommands.Contains(DeviceCommands.PrintStandardReceipt))
            {
                this.EnsureUSNReceipt(device as ICashReceiptPrinterController, sale);
            }
        }

        /// <summary>
        /// Unlike the base, a missing receipt is looked up in storage and cached on the sale before
        /// deciding.
        /// </summary>
        public override Boolean OnPrintingCashReceiptAnnulment(Sale sale)
        {
            ECRReceipt receipt = sale.Receipt;

            if (receipt != null)
            {
                return true;
            }

            receipt = CollectionHelpers.FirstItemOrDefault<ECRReceipt>(ECRReceipt.GetForOperation(sale));
            sale.Receipt = receipt;

            return receipt != null;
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
            if (resourceName == CashReceiptBase.ResourceNameBgNoSupto)
            {
                return CashReceiptBase.ResourceNameBgNoSupto;
            }

            return base.ResolveResourceName(resourceName);
        }

        public override void OnBeforeChooseOperationFilterChanged<T>(OperationType operationType, IManageableListModel<T> model, FilterChangeEventArgs args)
        {
            // Clearing the override on every filter change keeps an earlier receipt match from
            // sticking to later searches.
            model.FilterProperties.ClearOverride();

            if (operationType == OperationType.SalesReceipt)
            {
                if (!String.IsNullOrWhiteSpace(args.FilterValue))
                {
                    // The pattern accepts an optional 7-digit number and a 4-digit code, then a
                    // 36-character identifier, such as "0000042-0007-" followed by 36 characters.
                    // Without the prefix, the Number group is empty.
                    Match match = Regex.Match(args.FilterValue, @"(?:(?<Number>\d{7})[-\s]+(?<Code>\d{4})[-\s])?(?<UID>[a-zA-Z0-9-]{36})");

                    if (match.Success)
                    {
                        ECRReceipt receipt = CollectionHelpers.FirstItemOrDefault<ECRReceipt>(ECRReceipt.Get(operationType, null, null, match.Groups["Number"].Value, match.Groups["UID"].Value));

                        if (receipt != null)
                        {
                            // The typed text is replaced by the receipt's operation id, and the
                            // OperationId override makes the list filter on that id.
                            args.FilterValue = receipt.OperationId.ToString(CultureInfo.InvariantCulture);
                            model.FilterProperties.AddOverride("OperationId");
                        }
                    }
                }
            }

            // The base hook is called after the filter has been rewritten, so it sees the final
            // filter value.
            base.OnBeforeChooseOperationFilterChanged<T>(operationType, model, args);
        }
    }
}
