using System;

namespace Warehouse.Business.Documents
{
    /// <summary>
    /// Saving an invoice failed because another document already has its number.
    /// </summary>
    public class InvoiceNumberInUseException : Exception
    {
        public InvoiceNumberInUseException(string number)
            : base(string.Format("Invoice number {0} is already in use.", number))
        {
            Number = number;
        }

        /// <summary>The invoice number that is taken.</summary>
        public string Number { get; }
    }
}
