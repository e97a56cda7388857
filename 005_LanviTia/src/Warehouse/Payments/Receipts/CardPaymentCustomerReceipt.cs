/*
 * Customer copy of a card payment receipt: every printed field comes from CardPaymentReceiptBase,
 * and this class sets only its display name, its form name and printing without asking.
 */
using Warehouse.Business;

namespace Warehouse.Payments.Receipts {
    internal class CardPaymentCustomerReceipt
        : CardPaymentReceiptBase {
        public override string Name {
            get { return Translator.GetString(Translator.GetString("Card Payment Customer Receipt")); }
        }

        public override string FormName {
            get { return "CardPaymentCustomerReceipt"; }
        }

        public override bool CanAskUserBeforePrint {
            get { return false; }
        }
    }
}
