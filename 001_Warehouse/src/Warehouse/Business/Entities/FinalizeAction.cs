using System;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// The steps that finalizing an operation takes (see <see cref="FinalizeOperationOptions"/>).
    /// The last members are the usual combinations of the single steps.
    /// </summary>
    [Flags]
    public enum FinalizeAction
    {
        NoAction = 0,
        CollectSaleData = 1 << 0,
        CommitSale = 1 << 1,
        CommitOrder = 1 << 2,
        CommitDocument = 1 << 3,
        CommitOperation = 1 << 4,
        Cancel = 1 << 6,
        CanPrintCashReceipt = 1 << 7,
        PrintCashReceipt = 1 << 8,
        PrintCashReceiptAnnulment = 1 << 9,
        PrintCashReceiptInvoice = 1 << 10,
        PrintCashReceiptReturn = 1 << 11,
        PrintCustomerOrder = 1 << 12,
        PrintCustomerOrderAnnulment = 1 << 13,
        PrintCustomerOrderInvoice = 1 << 14,
        PrintKitchen = 1 << 17,
        PrintNonFinalReceipt = 1 << 18,
        RegisterCashWithdrawal = 1 << 19,
        OpenCashDrawer = 1 << 20,
        DoNotOpenCashDrawer = 1 << 21,

        /// <summary>Collect the sale's data and commit it as a sale.</summary>
        SaveToSales = CollectSaleData | CommitSale,
        /// <summary>Commit the restaurant order.</summary>
        SaveRestaurantOrder = CommitOrder,
        /// <summary>Print what changed in the order on the kitchen printers.</summary>
        SendDeltaToKitchenPrinter = PrintKitchen,
        /// <summary>Print the sale as a customer order (non-fiscal) receipt.</summary>
        Print = PrintCustomerOrder,

        // The invoice screen names the steps for an invoice document thus: the same steps under each name.
        /// <summary>Commit the invoice (the options' document).</summary>
        CreateInvoice = CommitDocument,
        /// <summary>Print the invoice on the cash receipt printer.</summary>
        PrintInvoice = PrintCashReceiptInvoice,
        /// <summary>Print the invoice on the customer order printer.</summary>
        PrintInvoiceOnNonFiscal = PrintCustomerOrderInvoice
    }
}
