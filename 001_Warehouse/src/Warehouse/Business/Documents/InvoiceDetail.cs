using Newtonsoft.Json;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;

namespace Warehouse.Business.Documents
{
    /// <summary>
    /// A line of an invoice: an operation line as invoiced.
    /// </summary>
    public class InvoiceDetail
    {
        public InvoiceDetail()
        {
        }

        public InvoiceDetail(OperationDetail detail, long currencyId)
        {
            ItemId = detail.ItemId;
            ItemName = detail.ItemName;
            MUnitName = detail.MUnitName;
            Quantity = detail.Quantity;
            OriginalPrice = detail.OriginalPriceOut;
            Discount = detail.Discount;
            VatPercent = detail.VatPercent;
            VatGroupCode = detail.VatGroupCode;
            VAT = detail.OriginalPriceOutPlusVAT - detail.GetWithoutVAT(detail.OriginalPriceOut, PriceType.Sale);
            CurrencyId = currencyId;
        }

        public long ItemId { get; set; }

        [JsonIgnore]
        public Item Item
        {
            get { return Item.Cache.GetById(ItemId); }
        }

        public string ItemName { get; set; }

        /// <summary>
        /// The name the line is printed under (the item's name).
        /// </summary>
        [JsonIgnore]
        public string CommodityName
        {
            get { return ItemName; }
        }

        public string MUnitName { get; set; }

        public double Quantity { get; set; }

        /// <summary>
        /// The price before discount, as stored (with VAT when prices include VAT).
        /// </summary>
        public double OriginalPrice { get; set; }

        public double Discount { get; set; }

        /// <summary>
        /// VAT of one unit.
        /// </summary>
        public double VAT { get; set; }

        public double VatPercent { get; set; }

        public string VatGroupCode { get; set; }

        public long CurrencyId { get; set; }
    }
}
