/*
 * Drives the customer-facing external display, a few receipt and cash drawer actions, and the
 * receipt progress events for the device manager. It also raises events so listeners can mirror
 * what the display shows. DisplaySaleDetail fits a sale line's quantity, price and total to the
 * display width and then schedules the idle message. ShowAdvertisementMessage,
 * RefreshAdvertisementMessage and the two private message methods share advertisementDueTime,
 * externalDisplayReady and externalDisplayClearPending to decide when the welcome or
 * register-closed text is written. Hardware calls go through TryDeviceCommand or, in the message
 * methods, run under cashDrawerLock and then commandLock, in that order; static helpers at the end
 * build width-limited amount and discount lines and split note text.
 */
namespace Warehouse.Business
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Warehouse.Business.Devices;
    using Warehouse.Business.Entities;
    using Warehouse.Business.Operations;
    using Warehouse.Data;

    public abstract partial class DeviceManagerBase : IDisposable
    {
        #region Events

        /// <summary>
        /// Raised by ShowRegisterClosedMessage before it checks for a connected display, so
        /// subscribers hear of it even when no device is attached.
        /// </summary>
        public event EventHandler ClientDisplayShowRegisterClosed
        {
            add { this.clientDisplayRegisterClosed += value; }
            remove { this.clientDisplayRegisterClosed -= value; }
        }

        /// <summary>
        /// Raised at the very start of DisplaySaleDetail, before the configuration check, so it
        /// fires even when the external display is disabled or the detail is null.
        /// </summary>
        public event EventHandler<DisplaySaleDetailEventArgs> ClientDisplayShowSaleDetail
        {
            add { this.clientDisplaySaleDetail += value; }
            remove { this.clientDisplaySaleDetail -= value; }
        }

        public event EventHandler<DisplayTotalEventArgs> ClientDisplayShowTotal
        {
            add { this.clientDisplayTotal += value; }
            remove { this.clientDisplayTotal -= value; }
        }

        /// <summary>
        /// Raised by ShowWelcomeMessageIfDue once the due time has passed, before any device check.
        /// </summary>
        public event EventHandler ClientDisplayShowWelcomeMessage
        {
            add { this.clientDisplayWelcomeMessage += value; }
            remove { this.clientDisplayWelcomeMessage -= value; }
        }

        public void DisplaySaleDetail(Warehouse.Business.Operations.Operation operation, System.Collections.Generic.List<Warehouse.Business.Operations.OperationDetail> allDetails, Warehouse.Business.Operations.OperationDetail detail)
        {
            // Listeners are notified first, so they still get the detail when the hardware path
            // below returns early or throws.
            this.clientDisplaySaleDetail?.Invoke(this, new Warehouse.Business.DisplaySaleDetailEventArgs(operation, allDetails, detail));
            // The finally block reschedules the idle message 300000 ms (five minutes) ahead on
            // every exit, including the early returns and the exception thrown below.
            try
            {
                // With the display switched off in configuration, the sale is only blocked when
                // the workflow forbids selling without a display; otherwise the method simply
                // returns.
                if (!BusinessDomain.AppConfiguration.ExternalDisplayEnabled)
                {
                    if (!BusinessDomain.WorkflowManager.AllowSaleWithoutDisplay)
                    {
                        throw new Warehouse.Business.Devices.HardwareErrorException(new Warehouse.Business.Devices.ErrorState("EXTERNAL_DISPLAY_NOT_ENABLED_ERROR", Warehouse.Business.Devices.HardwareErrorSeverity.Error), (System.Exception)null);
                    }
                    return;
                }
                // Connects lazily on first use; the connection attempt may still leave the field
                // null, which the next check handles.
                if (this.externalDisplay == null)
                {
                    this.ConnectExternalDisplay();
                }
                if (this.externalDisplay == null || detail == null)
                {
                    return;
                }
                double lineTotal;
                double quantity;
                int lineLength;
                System.Collections.Generic.HashSet<Warehouse.Data.DeviceCommands> supportedCommands = ((Warehouse.Business.Devices.IConnectableDevice)this.externalDisplay).SupportedCommands;
                bool useOnlyCurrencySymbols;
                bool singleLineUpperDisplay = false;
                bool singleLineLowerDisplay = false;
                useOnlyCurrencySymbols = false;
                // Picks one output mode from the device's commands, in priority order: upper line
                // when it can select a font and write upper-font text, lower line when it has
                // lower text, plain second line (amounts without currency symbols) when it has
                // only DisplayLine2Text, and nothing otherwise.
                if (supportedCommands.Contains(Warehouse.Data.DeviceCommands.ExternalDisplaySelectFont) && supportedCommands.Contains(Warehouse.Data.DeviceCommands.ExternalDisplayUpperFontText))
                {
                    singleLineUpperDisplay = true;
                }
                else if (supportedCommands.Contains(Warehouse.Data.DeviceCommands.ExternalDisplayLowerText))
                {
                    singleLineLowerDisplay = true;
                }
                else if (supportedCommands.Contains(Warehouse.Data.DeviceCommands.DisplayLine2Text))
                {
                    useOnlyCurrencySymbols = true;
                }
                else
                {
                    return;
                }
                string priceTotalText = string.Empty;
                // The "quantity x price = " prefix is added only when the rounded quantity is
                // neither zero nor one, e.g. quantity 3 at price 2.50 gives "3 x 2.50 = " followed
                // by the total 7.50, in the currency format chosen above.
                quantity = Warehouse.Business.Entities.Quantity.Round(detail.Quantity);
                if (!Warehouse.Data.Number.IsZero(quantity) && !Warehouse.Data.Number.IsEqualTo(quantity, 1.0))
                {
                    if (!Warehouse.Data.Number.IsZero(detail.PriceOutPlusVAT))
                    {
                        priceTotalText = string.Format("{0} x {1} = ", Warehouse.Data.Number.ToEditString(quantity), useOnlyCurrencySymbols ? Warehouse.Business.Entities.Currency.ToStringNoSymbols(detail.PriceOutPlusVAT, Warehouse.Business.Entities.PriceType.Sale) : Warehouse.Business.Entities.Currency.ToString(detail.PriceOutPlusVAT, Warehouse.Business.Entities.PriceType.Sale));
                    }
                    else
                    {
                        // A zero unit price keeps the quantity but drops the price, giving "3 x =
                        // " before the total.
                        priceTotalText = string.Format("{0} x = ", Warehouse.Data.Number.ToEditString(quantity));
                    }
                }
                // A zero quantity leaves the line total equal to the unit price rather than zero.
                lineTotal = detail.PriceOutPlusVAT;
                if (!Warehouse.Data.Number.IsZero(quantity))
                {
                    lineTotal *= quantity;
                }
                lineLength = this.externalDisplay.DisplayCharsPerLine;
                priceTotalText = priceTotalText + (useOnlyCurrencySymbols ? Warehouse.Business.Entities.Currency.ToStringNoSymbols(lineTotal, Warehouse.Business.Entities.PriceType.Sale) : Warehouse.Business.Entities.Currency.ToString(lineTotal, Warehouse.Business.Entities.PriceType.Sale));
                // PadLeft only right-aligns and never trims, so text longer than the line stays
                // too long and is handled by the checks below.
                priceTotalText = priceTotalText.PadLeft(lineLength);
                // Falls back to the bare total when the full text does not fit or when
                // configuration asks for digits only.
                if (priceTotalText.Length > lineLength || BusinessDomain.AppConfiguration.ExtDisplayDigitsOnly)
                {
                    priceTotalText = useOnlyCurrencySymbols ? Warehouse.Business.Entities.Currency.ToStringNoSymbols(lineTotal, Warehouse.Business.Entities.PriceType.Sale) : Warehouse.Business.Entities.Currency.ToString(lineTotal, Warehouse.Business.Entities.PriceType.Sale);
                    priceTotalText = priceTotalText.PadLeft(lineLength);
                }
                // Last resort: the total without currency symbols is forced to exactly the line
                // length by Str.PadOrTrimLeft.
                if (priceTotalText.Length > lineLength)
                {
                    priceTotalText = Warehouse.Data.Str.PadOrTrimLeft(Warehouse.Business.Entities.Currency.ToStringNoSymbols(lineTotal, Warehouse.Business.Entities.PriceType.Sale), lineLength, ' ');
                }
                // Each mode sends a single command and returns, so only one line is written per
                // detail.
                if (singleLineUpperDisplay)
                {
                    TryDeviceCommand(() => externalDisplay.DisplayTotal(priceTotalText), false, true);
                    return;
                }
                if (singleLineLowerDisplay)
                {
                    TryDeviceCommand(() => externalDisplay.DisplayTotalLower(priceTotalText), false, true);
                    return;
                }
                TryDeviceCommand(() => externalDisplay.DisplayLine2(priceTotalText), false, true);
            }
            finally
            {
                this.ShowAdvertisementMessage(300000);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reports annulled as false without touching the device when the sales data controller is
        /// not a cash receipt printer controller or lacks the cancel command.
        /// </summary>
        public void CancelCollectSalesDataReceipt(out bool annulled)
        {
            ICashReceiptPrinterController printer;
            printer = this.salesDataController as ICashReceiptPrinterController;
            if (printer == null || !printer.SupportedCommands.Contains(Warehouse.Data.DeviceCommands.FiscalPrinterCancelReceipt))
            {
                annulled = false;
                return;
            }
            // The owner is assigned before the command runs; annulled then carries whatever the
            // lambda stored, so it stays false unless CancelSalesDataReceipt returned true.
            printer.Owner = this.cashReceiptDevice;
            bool cancelled = false;
            TryDeviceCommand(() =>
            {
                cancelled = printer.CancelSalesDataReceipt();
            }, false, true);
            annulled = cancelled;
        }

        /// <summary>
        /// Same flow as CancelCollectSalesDataReceipt, but against the cash receipt printer field
        /// directly, with no cast.
        /// </summary>
        public void CancelFiscalReceipt(out bool annulled)
        {
            if (this.cashReceiptPrinter == null || !this.cashReceiptPrinter.SupportedCommands.Contains(Warehouse.Data.DeviceCommands.FiscalPrinterCancelReceipt))
            {
                annulled = false;
                return;
            }
            this.cashReceiptPrinter.Owner = this.cashReceiptDevice;
            bool cancelled = false;
            TryDeviceCommand(() =>
            {
                cancelled = cashReceiptPrinter.CancelFiscalReceipt();
            }, false, true);
            annulled = cancelled;
        }

        /// <summary>
        /// Returns silently when the customer order printer is not a cash receipt printer
        /// controller or lacks the cancel non-fiscal command; otherwise it sets the owner and sends
        /// CloseNonFiscal.
        /// </summary>
        public void CancelNonFiscalReceipt()
        {
            ICashReceiptPrinterController printer;
            printer = this.customerOrderPrinter as ICashReceiptPrinterController;
            if (printer == null || !printer.SupportedCommands.Contains(Warehouse.Data.DeviceCommands.FiscalPrinterCancelNonFiscalReceipt))
            {
                return;
            }
            this.customerOrderPrinter.Owner = this.customerOrderPrinterDevice;
            TryDeviceCommand(() => printer.CloseNonFiscal(), false, true);
        }

        public void OnReceiptPrintStart(string message, FinalizeOperationOptions options, Warehouse.Business.Devices.IConnectableDevice connectable)
        {
            if (options.SilentMode)
            {
                return;
            }
            // The membership test runs before the Add, so the pause flag is set only for a device
            // that has already started a receipt, i.e. the second and later receipts, and only
            // when pausing is enabled in configuration.
            bool pauseReceiptPrinting = BusinessDomain.AppConfiguration.PauseWhenPrintingMultipleReceipts && this.connectedDevices.Contains(connectable);
            this.connectedDevices.Add(connectable);
            this.progressStarted?.Invoke(this, new ProgressStartEventArgs(message, pauseReceiptPrinting));
        }

        /// <summary>
        /// Like the other progress helpers here, this does nothing in silent mode or when no
        /// handler is attached.
        /// </summary>
        private void RaiseProgressStep(double maximum, FinalizeOperationOptions options)
        {
            if (!options.SilentMode && this.receiptPrintStep != null)
            {
                this.receiptPrintStep(this, new ProgressStepEventArgs(maximum));
            }
        }

        private void RaisePrintPhaseCompleted(FinalizeOperationOptions options)
        {
            if (!options.SilentMode && this.printPhaseCompleted != null)
            {
                this.printPhaseCompleted(this, System.EventArgs.Empty);
            }
        }

        public void OnReceiptPrintEnd(FinalizeOperationOptions options)
        {
            if (!options.SilentMode)
            {
                this.receiptPrintEnd?.Invoke(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns without action when the drawer is disabled in configuration, cannot be connected
        /// lazily, or does not support OpenDrawer.
        /// </summary>
        public void OpenCashDrawer(FinalizeOperationOptions options)
        {
            if (!BusinessDomain.AppConfiguration.CashDrawerEnabled)
            {
                return;
            }
            if (this.cashDrawer == null)
            {
                this.ConnectCashDrawer();
            }
            if (this.cashDrawer == null || !((Warehouse.Business.Devices.IConnectableDevice)this.cashDrawer).SupportedCommands.Contains(Warehouse.Data.DeviceCommands.OpenDrawer))
            {
                return;
            }
            ((Warehouse.Business.Devices.IConnectableDevice)this.cashDrawer).Owner = this.cashDrawerDevice;
            // The second argument passes whether options ask for silent mode; null options count
            // as not silent.
            TryDeviceCommand(new System.Action(this.cashDrawer.OpenCashDrawer), options != null && options.SilentMode, true);
        }

        public void ShowAdvertisementMessage(int? afterMilliseconds)
        {
            // A null delay falls back to 300000 ms, the same five minutes DisplaySaleDetail uses.
            this.advertisementDueTime = System.DateTime.Now.AddMilliseconds(
                afterMilliseconds ?? 300000
                );
            // Clearing both flags lets the welcome message be shown again once the due time passes
            // and lets the register-closed message be shown again later.
            this.externalDisplayReady = false;
            this.externalDisplayClearPending = false;
        }

        /// <summary>
        /// A saved logged-in user means the register is open, so the welcome message is due;
        /// otherwise the register-closed message is shown.
        /// </summary>
        public void RefreshAdvertisementMessage()
        {
            if (BusinessDomain.LoggedInUser.IsSaved)
            {
                this.ShowWelcomeMessageIfDue();
                return;
            }

            this.ShowRegisterClosedMessage();
        }

        private void ShowWelcomeMessageIfDue()
        {
            // Runs at most once per scheduled due time: the finally below sets
            // externalDisplayReady even when the display is missing or unsupported, and only
            // ShowAdvertisementMessage clears it again.
            if (this.externalDisplayReady || System.DateTime.Now < this.advertisementDueTime)
            {
                return;
            }

            clientDisplayWelcomeMessage?.Invoke(this, EventArgs.Empty);
            try
            {
                lock (cashDrawerLock)
                {
                    lock (commandLock)
                    {
                        if (this.externalDisplay == null)
                        {
                            return;
                        }

                        HashSet<Warehouse.Data.DeviceCommands> supportedCommands = this.externalDisplay.SupportedCommands;
                        // Requires video playback plus either font selection or lower text;
                        // prefers the lower text line when both line types are available.
                        if ((!supportedCommands.Contains(DeviceCommands.ExternalDisplaySelectFont) && !supportedCommands.Contains(DeviceCommands.ExternalDisplayLowerText)) ||
                            !supportedCommands.Contains(DeviceCommands.ExternalDisplayPlayVideo))
                        {
                            return;
                        }

                        externalDisplay.DisplayClear();
                        var text = Str.AlignCenter(localizedLabelPrimary, externalDisplay.DisplayCharsPerLine, ' ');
                        if (supportedCommands.Contains(DeviceCommands.ExternalDisplayLowerText))
                        {
                            externalDisplay.DisplayText(text);
                        }
                        else
                        {
                            externalDisplay.DisplayUpperText(text);
                        }
                    }
                }
            }
            finally
            {
                externalDisplayReady = true;
                externalDisplayClearPending = false;
            }
        }

        private void ShowRegisterClosedMessage()
        {
            // The pending flag stops repeated writes while the register stays closed.
            if (externalDisplayClearPending)
            {
                return;
            }

            clientDisplayRegisterClosed?.Invoke(this, EventArgs.Empty);
            try
            {
                lock (cashDrawerLock)
                {
                    lock (commandLock)
                    {
                        if (this.externalDisplay == null)
                        {
                            return;
                        }

                        HashSet<Warehouse.Data.DeviceCommands> supportedCommands = this.externalDisplay.SupportedCommands;
                        if ((!supportedCommands.Contains(DeviceCommands.ExternalDisplaySelectFont) && !supportedCommands.Contains(DeviceCommands.ExternalDisplayLowerText)) ||
                            !supportedCommands.Contains(DeviceCommands.ExternalDisplayPlayVideo))
                        {
                            return;
                        }

                        externalDisplay.DisplayClear();
                        var text = Str.AlignCenter(localizedLabelSecondary, externalDisplay.DisplayCharsPerLine, ' ');
                        if (supportedCommands.Contains(DeviceCommands.ExternalDisplayLowerText))
                        {
                            externalDisplay.DisplayText(text);
                        }
                        else
                        {
                            externalDisplay.DisplayUpperText(text);
                        }
                    }
                }
            }
            finally
            {
                externalDisplayReady = false;
                externalDisplayClearPending = true;
                // Setting the due time to DateTime.MinValue with the ready flag false makes the
                // welcome message show on the very next refresh after a user logs in, since the
                // current time is always past it.
                advertisementDueTime = DateTime.MinValue;
            }
        }

        #endregion

        #region Supporting Methods

        private static void WriteLabelAmountLine(string label, double value, string unit, bool includeCurrencyOnTop,
            double conversionRate, int lineWidth, Action<string> output)
        {
            // The value is formatted unpadded with no plus sign, so its real length can be
            // measured against the width.
            var valueString = FormatAmountLine(lineWidth, string.Empty, value, unit, includeCurrencyOnTop, conversionRate, false);

            // Needs one space between label and value; e.g. width 20, label "Cash" and value
            // "12.00" give 4 + 5 + 1 = 10, so one line is written with the label padded to 15
            // characters followed by the value.
            if (label.Length + valueString.Length + 1 > lineWidth)
            {
                // An overlong label is wrapped by Str.WrapLines with 2 as its third argument, each
                // wrapped line is written, and the value then goes right-aligned on its own line.
                var wrapLines = Str.WrapLines(label, lineWidth, 2, true);
                foreach (var line in wrapLines)
                {
                    output(line);
                }

                output(valueString.PadLeft(lineWidth));
            }
            else
            {
                output(label.PadRight(lineWidth - valueString.Length) + valueString);
            }
        }

        private static string FormatAmountLine(int lineWidth, string plusSign, double quantity, string unit, bool includeCurrencyOnTop, double conversionRate, bool pad)
        {
            // The quantity uses invariant culture, while the rate and total go through sale
            // currency formatting.
            string quantityString = quantity.ToString(CultureInfo.InvariantCulture);
            string conversionString = Currency.ToString(conversionRate, PriceType.Sale);
            string totalString = Currency.ToString(quantity * conversionRate, PriceType.Sale);

            if (string.IsNullOrEmpty(plusSign))
            {
                plusSign = string.Empty;
            }

            string returnString;
            // Tries ever shorter forms until one fits: full "quantity unit \x2713 rate = total",
            // then without the unit, then without the rate, then the total alone; that last form
            // is used even if it is still too wide.
            if (includeCurrencyOnTop)
            {
                returnString = plusSign + quantityString + " " + unit + " \x2713 " + conversionString + " = " + totalString;
                if (returnString.Length > lineWidth)
                {
                    returnString = plusSign + quantityString + " \x2713 " + conversionString + " = " + totalString;
                    if (returnString.Length > lineWidth)
                    {
                        returnString = plusSign + quantityString + " " + unit + " = " + totalString;
                        if (returnString.Length > lineWidth)
                        {
                            returnString = plusSign + totalString;
                        }
                    }
                }
            }
            else
            {
                // Without the currency part, the unit is dropped when "quantity unit" exceeds the
                // width.
                returnString = plusSign + quantityString + " " + unit;
                if (returnString.Length > lineWidth)
                {
                    returnString = plusSign + quantityString;
                }
            }

            // WriteLabelAmountLine asks for an unpadded result because it does its own alignment.
            if (!pad)
            {
                return returnString;
            }
            return returnString.PadLeft(lineWidth);
        }

        private static string FormatManualDiscount(int lineWidth, double quantity, double conversionRate, double percent, string truncateLabel, string negativeLabel)
        {
            // A zero percent yields an empty string rather than a line.
            if (Number.IsZero(percent))
            {
                return string.Empty; // no discount
            }

            // The per-unit discount is rounded before being multiplied by quantity and rounded
            // again, e.g. rate 10, percent 15, quantity 3 gives -1.5 per unit and -4.5 in total; a
            // negative percent gives a positive amount.
            var amount = Currency.Round(Currency.Round(conversionRate * -percent / 100d, PriceType.Sale) * quantity, PriceType.Sale);
            // A positive percent is printed with truncateLabel, a negative one as its absolute
            // value with negativeLabel; the result is right-aligned to the line width.
            var returnString = percent > 0 ?
                string.Format("{0} {1} {2}", Percent.ToString(percent), truncateLabel, Currency.ToString(amount, PriceType.Sale))
                :
                string.Format("{0} {1} {2}", Percent.ToString(-percent), negativeLabel, Currency.ToString(amount, PriceType.Sale));
            return returnString.PadLeft(lineWidth);
        }

        private static string[] SplitPrintingNotes(FinalizeOperationOptions options, string textToPrint, bool skipFormatting)
        {
            // Skipped or blank notes give either a single string-table entry, when skipFormatting
            // is set, or an empty array.
            if (options.SkipPrintingNotes || string.IsNullOrWhiteSpace(textToPrint))
            {
                return skipFormatting ? new[] { StringTable.GetString2(-1981921882) } : new string[0];
            }

            // Splits on commas and trims each part without removing empties, so "a, b,,c" yields
            // "a", "b", "" and "c".
            return textToPrint.Trim().Split(',').Select(s => s.Trim()).ToArray();
        }

        #endregion
    }
}
