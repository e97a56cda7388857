/*
 * Merchant copy of a card payment receipt, with the same fields as the customer copy. Only the
 * translated display name and form name differ, and printing never asks first.
 */
using Warehouse.Business;

namespace Warehouse.Payments.Receipts {
    internal class CardPaymentMerchantReceipt
        : CardPaymentReceiptBase {
        public override string Name {
            get { return Translator.GetString(Translator.GetString("Card Payment Merchant Receipt")); }
        }

        public override string FormName {
            get { return "CardPaymentMerchantReceipt"; }
        }

        public override bool CanAskUserBeforePrint {
            get { return false; }
        }
    }
}
