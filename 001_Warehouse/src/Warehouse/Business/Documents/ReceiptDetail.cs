using Warehouse.Business.Entities;
using Warehouse.Business.Operations;

namespace Warehouse.Business.Documents
{
    /// <summary>
    /// A line of a printed receipt, taken from a sale line.
    /// </summary>
    public class ReceiptDetail
    {
        public ReceiptDetail ( OperationDetail detail )
        {
            ItemCode = detail.ItemCode;
            ItemName = detail.ItemName2;
            MUnit = detail.MUnitName;
            QuantityObject = detail.Quantity;
            PriceObject = detail.OriginalPriceOutPlusVAT;
            DiscountObject = detail.Discount;
            TotalObject = detail.TotalPlusVAT;
            VatPercent = detail.VatPercent;
        }

        [FormMemberMapping ( "ItemCode" )]
        public string ItemCode { get; }

        [FormMemberMapping ( "ItemName" )]
        public string ItemName { get; }

        [FormMemberMapping ( "MUnit" )]
        public string MUnit { get; }

        public double QuantityObject { get; }

        [FormMemberMapping ( "Quantity" )]
        public string Quantity
        {
            get { return Entities.Quantity.ToString ( QuantityObject ); }
        }

        public double PriceObject { get; }

        [FormMemberMapping ( "Price" )]
        public string Price
        {
            get { return Currency.ToString ( PriceObject, PriceType.Sale ); }
        }

        public double DiscountObject { get; }

        public double TotalObject { get; }

        [FormMemberMapping ( "Total" )]
        public string Total
        {
            get { return Currency.ToString ( TotalObject, PriceType.SaleTotal ); }
        }

        public double VatPercent { get; }
    }
}
