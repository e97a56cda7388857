using System;
using Warehouse.Business.Documents;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.DataBinding;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// What finalizing an operation is to do (Action) and the operations, documents and
    /// payments it works on. The device manager reads and updates it while it commits and prints.
    /// </summary>
    public class FinalizeOperationOptions : ICloneable
    {
        public FinalizeAction Action { get; set; }

        /// <summary>The sale that is committed.</summary>
        public Sale Sale { get; set; }

        /// <summary>The restaurant order that is committed.</summary>
        public RestaurantOrder RestaurantOrder { get; set; }

        /// <summary>The root location the restaurant order numbers are taken for.</summary>
        public long? RestaurantOrderMainLocation { get; set; }

        public bool RestaurantOrderCheckAvailability { get; set; }

        /// <summary>The operation committed by CommitOperation.</summary>
        public Operation Operation { get; set; }

        /// <summary>The document committed with CommitDocument.</summary>
        public Document Document { get; set; }

        private Sale cashReceiptSale;

        /// <summary>The sale printed on the fiscal printer: the committed Sale unless another one is set.</summary>
        public Sale CashReceiptSale
        {
            get { return cashReceiptSale ?? Sale; }
            set { cashReceiptSale = value; }
        }

        public Invoice CashReceiptInvoice { get; set; }

        public Sale CustomerOrderSale { get; set; }

        public Sale CustomerOrderDeltaSale { get; set; }

        public Invoice CustomerOrderInvoice { get; set; }

        public ReceiptTitleType CustomerOrderTitle { get; set; }

        public Sale KitchenOrderSale { get; set; }

        public Sale KitchenOrderDeltaSale { get; set; }

        public ReceiptTitleType KitchenOrderTitle { get; set; }

        /// <summary>The payments the sale is closed with.</summary>
        public BindList<Payment> FinalPayments { get; set; } = new BindList<Payment> ();

        /// <summary>The payment type chosen first by the user.</summary>
        public long PrimaryPaymentTypeId { get; set; } = PaymentType.CashId;

        /// <summary>The partner an invoice is created for after the sale, or null.</summary>
        public Partner InvoiceReceiptPartner { get; set; }

        /// <summary>A cash withdrawal registered with RegisterCashWithdrawal.</summary>
        public double CashExpenseAmount { get; set; }

        public string CashExpenseNote { get; set; }

        /// <summary>The locale the receipts are printed in, or null for the current one.</summary>
        public string LocalizedReceiptLocale { get; set; }

        /// <summary>Called just before and just after the sale is committed.</summary>
        public Action BeforeSaleCommitted { get; set; }

        public Action AfterSaleCommitted { get; set; }

        /// <summary>Show no messages while printing.</summary>
        public bool SilentMode { get; set; }

        /// <summary>Commit without printing again, after a failed print the user chose to skip.</summary>
        public bool RetryWithoutPrint { get; set; }

        /// <summary>Do not take the device lock (the caller holds it).</summary>
        public bool NoLock { get; set; }

        public bool SkipPrintingNotes { get; set; }

        /// <summary>Print the operation on the fiscal device.</summary>
        public bool FiscalPrint { get; set; }

        public bool PrintFooter { get; set; } = true;

        /// <summary>Whether the footer is printed on the copy too.</summary>
        public bool? NOCopyPrint { get; set; } = false;

        /// <summary>
        /// Commits Operation, when there is one.
        /// </summary>
        public void CommitOperation ()
        {
            Operation?.Commit ();
        }

        /// <summary>
        /// A shallow copy: the copy shares the operations, documents and payment list.
        /// </summary>
        public object Clone ()
        {
            return MemberwiseClone ();
        }
    }
}
