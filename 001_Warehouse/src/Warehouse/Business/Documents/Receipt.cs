using System.Collections.Generic;
using System.Linq;

namespace Warehouse.Business.Documents
{
    /// <summary>
    /// A printed receipt of an operation: header, lines and totals.
    /// </summary>
    public abstract class Receipt : Document
    {
        /// <summary>
        /// Key of the operation property holding the number of the order a sale was made from.
        /// </summary>
        protected const string SourceOrderNumberProperty = Operations.OperationProperty.SOURCE_ORDER_KEY;

        private readonly List<ReceiptDetail> receiptDetails = new List<ReceiptDetail>();

        [FormMemberMapping("ReceiptSubTitle")]
        public string ReceiptSubTitle { get; set; }

        [FormMemberMapping("InvoiceNumber")]
        public string InvoiceNumber { get; set; }

        [FormMemberMapping("InvoiceDate")]
        public string InvoiceDate { get; set; }

        [FormMemberMapping("TotalQuantity")]
        public string TotalQuantity { get; set; }

        [FormMemberMapping("TotalDiscount")]
        public double TotalDiscount { get; set; }

        [FormMemberMapping("ReceiptDetails")]
        public List<ReceiptDetail> ReceiptDetails
        {
            get { return receiptDetails; }
        }

        protected void LoadReceiptDetails(IEnumerable<ReceiptDetail> details)
        {
            receiptDetails.Clear();
            receiptDetails.AddRange(details);
        }
    }
}
