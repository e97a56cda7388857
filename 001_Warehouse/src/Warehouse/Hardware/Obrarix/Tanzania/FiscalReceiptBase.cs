namespace Warehouse.Hardware.Obrarix.Tanzania
{
    using System;
    using Warehouse.Business;
    using Warehouse.Hardware.Obrarix.Receipts;

    /// <summary>
    /// A cash receipt as the Tanzanian fiscal service signs it: the time it was fiscalised and
    /// the change given back.
    /// </summary>
    public abstract class FiscalReceiptBase : CashReceiptBase
    {
        /// <summary>
        /// The change given back; negative when money is returned to the customer.
        /// </summary>
        public double Change { get; set; }

        /// <summary>
        /// The date and time the fiscal service registered the receipt.
        /// </summary>
        public DateTime FiscalDateTimeValue { get; set; }

        public override string Name
        {
            get { return Translator.GetString("FiscalReceipt"); }
        }

        public override string FormName
        {
            get { return "FiscalReceipt"; }
        }
    }
}
