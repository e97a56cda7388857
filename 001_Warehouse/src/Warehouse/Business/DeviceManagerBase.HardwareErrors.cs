/*
 * Turns a hardware error into a localized message and a set of buttons, passes them to the
 * subscribed hardware error handler, and returns the response that handler leaves behind. The
 * error's codes are tested in a fixed order and the first match decides the message. Buttons start
 * as Cancel and Retry, each branch may add to or replace them, and the caller's allowed buttons
 * then mask the result. The same partial class also maps receipt title types to display strings,
 * letting the workflow manager override them first. On dispose it deinitializes each device and
 * then stops the worker.
 */
using System;
using System.Collections.Generic;
using Warehouse.Business.Devices;
using Warehouse.Data;

namespace Warehouse.Business
{
    public abstract partial class DeviceManagerBase : IDisposable
    {

        #region Error Handling

        #region Show Result Methods

        /// <summary>
        /// Builds the message and buttons for one error and returns a response that starts with
        /// CancelLastReceipt set; with no handler subscribed, that default goes back unchanged.
        /// </summary>
        private HardwareErrorResponse HandleHardwareError2(HardwareErrorException ex, MessageButtons overrideButtons)
        {
            HardwareErrorResponse returnValue = new HardwareErrorResponse() {CancelLastReceipt = true};

            string message = string.Empty;
            // Default offer; branches below either add a button with |= or replace the whole set
            // with =, so each branch decides whether Retry stays available.
            MessageButtons buttons = MessageButtons.Cancel | MessageButtons.Retry;
            ErrorState error = ex.Error;
            // Custom captions keyed by button, passed to the handler as ButtonLabels; only buttons
            // given a tag here get a non-default caption.
            Dictionary<MessageButtons, string> buttonTags = new Dictionary<MessageButtons, string>();
            Action buttonAction = null;

            // Coordination errors return before any message is built, so the handler is never
            // called and the receipt is cancelled silently.
            if (error.Check(ECR_COORDINATION_ERROR))
            {
                return returnValue;
            }

            // Only the first matching code in this chain is used, so an error that carries several
            // codes shows just the earliest one; reordering branches changes what the cashier
            // sees.
            if (error.Check(GLOBAL_NOT_CONNECTED))
            {
                message = Translator.GetString("DeviceNotOnlineMessage");
            }
            else if (error.Check(GLOBAL_DEVICE_IN_USE))
            {
                message = Translator.GetString("DeviceInUseMessage");
            }
            else if (error.Check(GLOBAL_CORRUPT_RESPONSE))
            {
                message = Translator.GetString("CorruptResponseMessage");
            }
            else if (error.Check(GLOBAL_RESENDING_REQUEST))
            {
                message = Translator.GetString("DeviceIsBusyMessage");
            }
            else if (error.Check(PRINTER_NO_RESPONSE))
            {
                // The Deregister option is built only when the caller allows OK; otherwise the
                // mask below would drop OK anyway.
                if (overrideButtons.HasFlag(MessageButtons.OK))
                {
                    // The message includes the sending device's name when it is known and falls
                    // back to a generic wording when it is not.
                    message = error.Sender != null
                        ? string.Format(Translator.GetString("PrinterNoResponseMessage2"), error.Sender.Name, Translator.GetString("SuspiciousPrinterStatus"), Translator.GetString("Deregister"))
                        : string.Format(Translator.GetString("PrinterNoResponseMessage"), Translator.GetString("SuspiciousPrinterStatus"), Translator.GetString("Deregister"));
                    buttons |= MessageButtons.OK;
                    buttonTags[MessageButtons.OK] = Translator.GetString("Deregister");
                }
                else
                {
                    message = error.Sender != null
                        ? string.Format(Translator.GetString("PrinterNoResponseMessage3"), error.Sender.Name)
                        : Translator.GetString("PrinterNoResponseMessage4");
                }
            }
            else if (error.Check(SENT_TO_PRINT))
            {
                message = error.Sender != null
                    ? string.Format(Translator.GetString("ReceiptSentToPrint"), error.Sender.Name)
                    : Translator.GetString("SuspectedToPrint");
            }
            else if (error.Check(PRINTER_NO_ANSWER))
            {
                message = error.Sender != null
                    ? string.Format(Translator.GetString("PrinterNoAnswer"), error.Sender.Name)
                    : Translator.GetString("PrinterNoAnswerInReceiptQueueMessage");
            }
            else if (error.Check(PRINTER_ERROR))
            {
                message = Translator.GetString("PrinterErrorWasTemporary");
                // Replaces the defaults, so only Cancel is offered and Retry is removed.
                buttons = MessageButtons.Cancel;
            }
            else if (error.Check(OUT_OF_PAPER))
            {
                message = Translator.GetString("NoMoreReceiptPaper");
            }
            else if (error.Check(PRINTER_ERROR_2))
            {
                message = Translator.GetString("PrinterErrorWasTemporary2");
            }
            else if (error.Check(PRINTER_ERROR_RESEND))
            {
                message = Translator.GetString("PrinterErrorWasTemporary3");
                buttons |= MessageButtons.OK;
            }
            else if (error.Check(PRINTER_ERROR_3) || error.Check(PRINTER_ERROR_RESEND_WITHOUT_RESPONSE))
            {
                message = Translator.GetString("SomeErrorHappenedDuringPrinting");
                // Both codes share one message, and RetryWithoutPrint is taken from CheckError on
                // the resend-without-response code, which keeps the two cases apart.
                returnValue.RetryWithoutPrint = error.CheckError(PRINTER_ERROR_RESEND_WITHOUT_RESPONSE);
            }
            else if (error.Check(RECEIPT_NOT_PRINTED))
            {
                message = Translator.GetString("ErrorPrintingEveryCopyOfReceipt");
            }
            else if (error.Check(FISCAL_MEMORY_FULL))
            {
                message = Translator.GetString("FiscalMemoryIsFullMessage");
            }
            else if (error.Check(FISCAL_MEMORY_ABOUT_TO_BE_FULL))
            {
                message = Translator.GetString("FiscalMemoryIsAlmostFullMessage");
                // Unlike a full memory, the almost-full case marks the response so it can be
                // retried without printing.
                returnValue.RetryWithoutPrint = true;
            }
            else if (error.Check(FISCAL_DEVICE_BUSY))
            {
                message = Translator.GetString("FiscalDeviceIsBusyMessage");
                buttons |= MessageButtons.Restart;
                buttonTags[MessageButtons.Restart] = Translator.GetString("RestartAppAgain");
                // The restart runs only after the handler returns, only if a handler is
                // subscribed and the cashier chose Restart, so the cashier sees the message
                // before the app restarts.
                buttonAction = RestartAppAgain;
            }
            else if (error.Check(FISCAL_OPENED))
            {
                message = Translator.GetString("FiscalReceiptAlreadyOpenedMessage");
            }
            else if (error.Check(ORDER_TOO_SMALL))
            {
                message = Translator.GetString("FiscalOrderTooSmallMessage");
            }
            else if (error.Check(ORDER_TOO_BIG))
            {
                message = Translator.GetString("EcrOrderWayTooBigMessage");
            }
            else if (error.Check(ORDER_ACCEPTED))
            {
                message = Translator.GetString("EcrOrderAcceptedMessage");
            }
            else if (error.Check(ORDER_UNAUTHORIZED))
            {
                message = Translator.GetString("EcrOrderUnauthorizedMessage");
                // Tells the caller to ask for payment; the buttons stay Cancel and Retry.
                returnValue.AskForPayment = true;
            }
            else if (error.Check(ORDER_AUTHORIZED))
            {
                message = Translator.GetString("EcrOrderAuthorizedMessage");
            }
            else if (error.Check(ORDER_WAITW))
            {
                message = Translator.GetString("EcrOrderWaitingPaymentMessage");
                buttons = MessageButtons.Cancel;
            }
            else if (error.Check(ORDER_WAITA))
            {
                message = Translator.GetString("EcrOrderWaitingAnswerMessage");
                buttons = MessageButtons.Cancel;
            }
            else if (error.Check(PNA_PRODUCT_UNAVAILABLE))
            {
                // The product name from DataHelper fills the placeholder in this and the next
                // three messages.
                message = string.Format(Translator.GetString("OrderNotSentToPnaMessage"), DataHelper.ProductName);
                buttons = MessageButtons.Cancel;
            }
            else if (error.Check(PNA_ORDER_NOT_FINISHED))
            {
                message = string.Format(Translator.GetString("PnaOrderNotFinishedMessage"), DataHelper.ProductName);
                buttons = MessageButtons.Cancel;
            }
            else if (error.Check(PNA_INTERNAL_ISSUE))
            {
                message = string.Format(Translator.GetString("PnaInternalIssueMessage"), DataHelper.ProductName);
                buttons = MessageButtons.Cancel;
            }
            else if (error.Check(PNA_BAD_RESPONSE))
            {
                message = string.Format(Translator.GetString("PnaBadResponseMessage"), DataHelper.ProductName);
                buttons = MessageButtons.Cancel;
            }
            else if (error.Check(PNA_RECEIPT_CONTENT_ISSUE))
            {
                message = Translator.GetString("PnaBadReceiptContentMessage");
                buttons = MessageButtons.Cancel;
            }
            else if (error.Check(PNA_CONTACT_ADMIN))
            {
                message = Translator.GetString("PnaContactAdminMessage");
                buttons = MessageButtons.Cancel;
            }
            else if (error.Check(CANCEL_ERROR))
            {
                message = Translator.GetString("CancelPrintErrorMessage");
                buttons = MessageButtons.Cancel;
            }
            else if (error.DeviceCommand == DeviceCommands.InitiateReceipt)
            {
                message = Translator.GetString("PnaMystateFailToCreatePna");
                buttons = MessageButtons.Cancel;
            }
            else if (error.Check(UNKNOW_ERROR))
            {
                message = Translator.GetString("UnknowErrorMessage");
                // Starting from ex, the loop steps inward at least once and skips nested
                // HardwareErrorExceptions, stopping at the first other exception or null. For
                // example, ex wrapping a HardwareErrorException that wraps an IOException "Port
                // closed" shows "Port closed".
                Exception ex2 = ex;

                do
                {
                    ex2 = ex2.InnerException;
                } while (ex2 is HardwareErrorException);

                // A null end of the chain or a blank message keeps the translated unknown-error
                // text.
                if (!string.IsNullOrWhiteSpace(ex2?.Message))
                {
                    message = ex2.Message;
                }

                buttons = MessageButtons.Cancel;
            }
            else if (error.Check(PRINTING_ERROR_NON_RECOVERABLE))
            {
                message = Translator.GetString("ReceiptPrintingNonRecoverableErrorMessage");
                buttons = MessageButtons.Cancel;
            }
            else if (error.Check(PDF_UNAVAILABLE))
            {
                message = Translator.GetString("PDF_UnavailableErrorMessage");
                buttons = MessageButtons.Cancel;
            }
            else if (error.Count > 0)
            {
                message = Translator.GetString("ErrorCodeLabel");
                message += "\n" + error;
            }

            // Keeps only buttons the caller allows. For example, Cancel|Retry|OK masked with
            // Cancel|Retry leaves Cancel|Retry; if nothing overlaps, no flags remain.
            buttons &= overrideButtons;

            // Copies the delegate first so that an unsubscribe between the null check and the call
            // cannot leave a null invocation.
            var handler = hardwareErrorHandler;
            if (handler != null)
            {
                HandleHardwareErrorArgs args = new HandleHardwareErrorArgs
                {
                    Exception = ex,
                    Message = message,
                    Buttons = buttons,
                    ButtonLabels = buttonTags,
                    Response = returnValue,
                };

                handler(this, args);
                // The handler may swap in a new Response object, and whatever it leaves there is
                // what this method returns.
                returnValue = args.Response;

                // Only the fiscal-device-busy branch sets buttonAction, so a restart can happen
                // only for that error and only after the handler has returned.
                if (buttonAction != null && returnValue.Button == MessageButtons.Restart)
                    buttonAction();
            }

            return returnValue;
        }

        #endregion

        #endregion

        #region Translation

        /// <summary>
        /// Returns a dynamic title when the workflow manager supplies one for this type and device;
        /// otherwise it uses a fixed translation key, and any type not listed yields an empty
        /// string.
        /// </summary>
        public static string GetReceiptTitleString(ReceiptTitleType orderTitle, IConnectableDevice device)
        {
            string dynamicValue;
            if (BusinessDomain.WorkflowManager.TryGetReceiptTitleString(orderTitle, device, out dynamicValue))
                return dynamicValue;

            switch (orderTitle)
            {
                case ReceiptTitleType.KitchenOrder:
                    return Translator.GetString("KitchenOrderTitle");
                case ReceiptTitleType.ReceiptAnnulled:
                    return Translator.GetString("ReceiptAnnulledTitle");
                case ReceiptTitleType.SalesReceipt:
                    return Translator.GetString("SalesReceiptTitle");
                case ReceiptTitleType.ClientReceipt:
                    return Translator.GetString("ClientReceiptTitle");
                case ReceiptTitleType.PartialOrder:
                    return Translator.GetString("PartialOrderTitle");
                case ReceiptTitleType.PaymentNote:
                    return Translator.GetString("PaymentNoteTitle");
                case ReceiptTitleType.TransferToRoom:
                    return Translator.GetString("TransferToRoom");
                case ReceiptTitleType.BackupKitchenOrder:
                    return Translator.GetString("BackupKitchenOrderTitle");
            }

            return string.Empty;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases every device and then stops the worker.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // These calls run in sequence, so an exception in one skips the rest; it is logged
                // and not rethrown.
                this.DeinitCashReceiptPrinter();
                this.DeinitCustomerOrderPrinter();
                this.DeinitExternalDisplay();
                this.DeinitCashDrawer();
                this.DeinitCardReader();
                this.DeinitElectronicScale();
                this.DeinitSalesDataController();
                this.DeinitKitchenPrinters();
                this.DeinitBarcodeScanner();
            }
            catch (Exception ex)
            {
                ErrorHandling.LogException(ex, severity: ErrorSeverity.Error);
            }

            // Outside the try, so the worker is stopped even when a device deinitialization
            // failed.
            this.StopWorker();
        }

        #endregion
    }
}
