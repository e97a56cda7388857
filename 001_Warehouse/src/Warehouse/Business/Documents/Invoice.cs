using System.Collections.Generic;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.Business.Documents
{
    /// <summary>
    /// An invoice issued for sales.
    /// </summary>
    public class Invoice : InvoiceBase
    {
        public Invoice()
        {
            DocumentType = OperationType.Invoice;
        }

        public Invoice(IEnumerable<Sale> sales)
            : this()
        {
            LoadOperations(sales, true);
        }

        public override string Name
        {
            get { return Translator.GetString("Invoice"); }
        }

        public override string FormName
        {
            get { return "Invoice"; }
        }

        /// <summary>
        /// Print the original of the invoice.
        /// </summary>
        public bool PrintOriginal { get; set; }

        /// <summary>
        /// How many copies to print besides the original.
        /// </summary>
        public int PrintCopies { get; set; }

        /// <summary>
        /// The invoice issued for the operation, or null.
        /// </summary>
        public static Invoice GetIssuedForOperation(long operationId, OperationType operationType)
        {
            return BusinessDomain.DataAccessProvider.GetDocumentForOperation<Invoice>(operationId, operationType, OperationType.Invoice);
        }
    }
}
