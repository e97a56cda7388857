using Newtonsoft.Json;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;

namespace Warehouse.Business.Documents
{
    /// <summary>
    /// A line of a printed document (receipt, protocol), taken from an operation line.
    /// </summary>
    public abstract class DocumentDetail
    {
        protected DocumentDetail(OperationDetail detail)
        {
            bool priceIn = detail.GetUsePriceIn();
            ItemId = detail.ItemId;
            ItemName = detail.ItemName2;
            MUnit = detail.MUnitName;
            QuantityObject = detail.Quantity;
            PriceObject = detail.OriginalPricePlusVAT;
            DiscountObject = detail.Discount;
            VATObject = priceIn ?
                detail.OriginalPriceInPlusVAT - detail.GetWithoutVAT(detail.OriginalPriceIn, PriceType.Purchase) :
                detail.OriginalPriceOutPlusVAT - detail.GetWithoutVAT(detail.OriginalPriceOut, PriceType.Sale);
            VATRateObject = detail.VatPercent;
            VATGroupCode = detail.VatGroupCode;
            Currency = Entities.Currency.Default?.Name;
        }

        public long ItemId { get; }

        [JsonIgnore]
        public Item ItemObject
        {
            get { return Item.Cache.GetById(ItemId); }
        }

        [FormMemberMapping("ItemName")]
        public string ItemName { get; }

        [FormMemberMapping("MUnit")]
        public string MUnit { get; }

        public double QuantityObject { get; }

        /// <summary>
        /// The price of one unit before discount, with VAT.
        /// </summary>
        public double PriceObject { get; }

        public double DiscountObject { get; }

        /// <summary>
        /// VAT of one unit.
        /// </summary>
        public double VATObject { get; }

        /// <summary>
        /// The VAT rate in percent.
        /// </summary>
        public double VATRateObject { get; }

        public string VATGroupCode { get; }

        /// <summary>
        /// The name of the currency the prices are in.
        /// </summary>
        public string Currency { get; }
    }
}
