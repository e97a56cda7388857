using System;

namespace Warehouse.AdvancedOperations.Business.Operations
{
    /// <summary>
    /// Thrown when a line of an operation that may no longer change is changed, e.g. a booking
    /// line of a sale an invoice was issued for.
    /// </summary>
    public class ReadOnlyOperationException : Exception
    {
        public enum ErrorReason
        {
            IssuedInvoice
        }

        public ErrorReason Reason { get; set; }

        public long SaleId { get; set; }

        public long InvoiceNumber { get; set; }

        public override string Message
        {
            get
            {
                return Reason == ErrorReason.IssuedInvoice
                    ? string.Format("Sale {0} cannot be changed: invoice {1} was issued for it.", SaleId, InvoiceNumber)
                    : base.Message;
            }
        }
    }
}
