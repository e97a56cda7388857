namespace Warehouse.Hardware.Obrarix.Tanzania
{
    /// <summary>
    /// Fixed values and formats of the Z report sent to the Tanzania Revenue Authority's virtual
    /// fiscal device service.
    /// </summary>
    public static class TanzaniaHardwareResources
    {
        /// <summary>Amounts are sent with two decimals.</summary>
        public const string TransactionAmountFormat = "0.00";

        /// <summary>Tax rates are sent with two decimals.</summary>
        public const string TaxRateFormat = "0.00";

        /// <summary>An amount that is not kept (corrections, surcharges, voided tickets).</summary>
        public const string TransactionNoAmount = "0.00";

        /// <summary>A count that is not kept (voided and non-fiscal tickets).</summary>
        public const string NoTicketsVoid = "0";

        /// <summary>The TIN sent where the report has no owner TIN of its own.</summary>
        public const string TransactionTINFake = "000000000";

        /// <summary>The tax code of exempt sales (TRA tax code E).</summary>
        public const string TaxGroupExempted = "E";

        public const string PaymentTypeCash = "CASH";
        public const string PaymentTypeCard = "CCARD";
        public const string PaymentTypeCheque = "CHEQUE";
        public const string PaymentTypeCredit = "INVOICE";
    }
}
