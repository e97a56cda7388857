namespace Warehouse.Hardware.Obrarix.Receipts
{
    public abstract partial class CashReceiptBase
    {
        /// <summary>
        /// Resource name of the Bulgarian cash receipt without the SUPTO (sales software) lines.
        /// </summary>
        public const string ResourceNameBgNoSupto = "CashReceiptBgNoSupto";

        /// <summary>
        /// Resource name of the full Bulgarian cash receipt, with the SUPTO lines.
        /// </summary>
        public const string ResourceNameBgFull = "CashReceiptBgFull";
    }
}
