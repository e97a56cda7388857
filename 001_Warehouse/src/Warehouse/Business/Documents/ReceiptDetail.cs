using Warehouse.Business.Entities;
using Warehouse.Business.Operations;

namespace Warehouse.Business.Documents
{
    /// <summary>
    /// A line of a printed receipt, taken from a sale or purchase line.
    /// </summary>
    public class ReceiptDetail : DocumentDetail
    {
        public ReceiptDetail(OperationDetail detail)
            : base(detail)
        {
            ItemCode = detail.ItemCode;
            // The line total with VAT is taken from the operation line, not recomputed from
            // Quantity and PriceObject, so the discount stays as the operation worked it out.
            TotalObject = detail.TotalPlusVAT;
        }

        [FormMemberMapping("ItemCode")]
        public string ItemCode { get; }

        [FormMemberMapping("Quantity")]
        public string Quantity
        {
            // Formatted on every read from the stored number.
            get { return Entities.Quantity.ToString(QuantityObject); }
        }

        [FormMemberMapping("Price")]
        public string Price
        {
            // Formatted as a sale price on purchase receipts too.
            get { return Entities.Currency.ToString(PriceObject, PriceType.Sale); }
        }

        public double TotalObject { get; }

        [FormMemberMapping("Total")]
        public string Total
        {
            get { return Entities.Currency.ToString(TotalObject, PriceType.SaleTotal); }
        }

        /// <summary>
        /// The same value as VATRateObject under the name the VAT grouping uses.
        /// </summary>
        public double VatPercent
        {
            get { return VATRateObject; }
        }
    }
}
