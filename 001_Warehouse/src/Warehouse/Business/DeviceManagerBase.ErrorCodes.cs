namespace Warehouse.Business
{
    public abstract partial class DeviceManagerBase
    {
        // Error codes a driver puts into its ErrorState (ErrorState.SetError / Set), read by
        // HandleHardwareError2 to choose the message shown to the user. The printer codes that the
        // drivers already set keep the drivers' names.
        private const string ECR_COORDINATION_ERROR = "EcrCoordinationError";
        /// <summary>
        /// GLOBAL_ codes are not tied to one device kind. The rest are named for the device or
        /// document they report on.
        /// </summary>
        private const string GLOBAL_NOT_CONNECTED = "DeviceNotConnected";
        private const string GLOBAL_DEVICE_IN_USE = "DeviceInUse";
        private const string GLOBAL_CORRUPT_RESPONSE = "CorruptResponse";
        private const string GLOBAL_RESENDING_REQUEST = "ResendingRequest";
        private const string PRINTER_NO_RESPONSE = "PrinterNoResponse";
        private const string SENT_TO_PRINT = "SentToPrint";
        private const string PRINTER_NO_ANSWER = "PrinterNoAnswer";
        private const string PRINTER_ERROR = "PrinterMechanismError";
        private const string OUT_OF_PAPER = "PrinterOutOfPaper";
        private const string PRINTER_ERROR_2 = "PrinterError2";
        private const string PRINTER_ERROR_RESEND = "PrinterErrorResend";
        private const string PRINTER_ERROR_3 = "PrinterError3";
        private const string PRINTER_ERROR_RESEND_WITHOUT_RESPONSE = "PrinterErrorResendWithoutResponse";
        private const string RECEIPT_NOT_PRINTED = "ReceiptNotPrinted";
        private const string FISCAL_MEMORY_FULL = "FiscalMemoryFull";
        private const string FISCAL_MEMORY_ABOUT_TO_BE_FULL = "FiscalMemoryAlmostFull";
        private const string FISCAL_DEVICE_BUSY = "FiscalDeviceBusy";
        private const string FISCAL_OPENED = "FiscalReceiptOpened";
        private const string ORDER_TOO_SMALL = "OrderTooSmall";
        private const string ORDER_TOO_BIG = "OrderTooBig";
        private const string ORDER_ACCEPTED = "OrderAccepted";
        private const string ORDER_UNAUTHORIZED = "OrderUnauthorized";
        private const string ORDER_AUTHORIZED = "OrderAuthorized";
        private const string ORDER_WAITW = "OrderWaitingPayment";
        private const string ORDER_WAITA = "OrderWaitingAnswer";
        private const string PNA_PRODUCT_UNAVAILABLE = "PnaProductUnavailable";
        private const string PNA_ORDER_NOT_FINISHED = "PnaOrderNotFinished";
        private const string PNA_INTERNAL_ISSUE = "PnaInternalIssue";
        private const string PNA_BAD_RESPONSE = "PnaBadResponse";
        private const string PNA_RECEIPT_CONTENT_ISSUE = "PnaReceiptContentIssue";
        private const string PNA_CONTACT_ADMIN = "PnaContactAdmin";
        private const string CANCEL_ERROR = "CancelError";
        private const string UNKNOW_ERROR = "UnknownError";
        private const string PRINTING_ERROR_NON_RECOVERABLE = "PrintingErrorNonRecoverable";
        private const string PDF_UNAVAILABLE = "PdfUnavailable";
    }
}
