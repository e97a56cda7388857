using Newtonsoft.Json;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business.Operations
{
    public partial class OperationDetail
    {
        /// <summary>
        /// The line discount in percent (the same value as <see cref="Discount"/>).
        /// </summary>
        [JsonIgnore]
        public double DiscountPercent
        {
            get { return Discount; }
            set { Discount = value; }
        }

        /// <summary>
        /// The line of a discount document that gave this line its discount; 0 or less when none.
        /// </summary>
        [JsonIgnore]
        public long DiscountDocumentDetailId { get; set; }

        /// <summary>
        /// The code of the goods a discount line refers to; 0 or less when the line is not a discount.
        /// </summary>
        [JsonIgnore]
        public long DiscountedGoodsCode { get; set; }

        /// <summary>
        /// A fixed cash discount on the line, in the base currency.
        /// </summary>
        [JsonIgnore]
        public double CashDiscount { get; set; }

        /// <summary>
        /// The bonus per unit that comes with a cash discount, in the base currency.
        /// </summary>
        [JsonIgnore]
        public double FullBonusBase { get; set; }

        /// <summary>
        /// The amount the percent discount takes off the line, in the base currency.
        /// </summary>
        [JsonIgnore]
        public double DiscountBase
        {
            get { return DiscountValue * CurrencyRate; }
        }

        /// <summary>
        /// The discount amount of the line when it comes from a discount document, else 0.
        /// </summary>
        [JsonIgnore]
        public double DiscountDocumentDetailOperationAmountOnly
        {
            get { return DiscountDocumentDetailId > 0 ? DiscountValue : 0; }
        }

        /// <summary>
        /// The discount percent that takes the given amount off the line: the inverse of DiscountValue
        /// (amount * 100 / (quantity * original price with VAT)); 0 when the line has no value.
        /// </summary>
        public double CalculateDiscountPercent(double discountValue)
        {
            double lineValue = quantity * OriginalPricePlusVAT;
            return Number.IsZero(lineValue) ? 0 : discountValue * 100 / lineValue;
        }

        /// <summary>
        /// The amount the discount takes off the whole quantity, at the prices of the given kind.
        /// </summary>
        public double QtyDiscountTotalPrice(PriceType priceType)
        {
            double price = priceType == PriceType.Purchase ? OriginalPriceInPlusVAT : OriginalPriceOutPlusVAT;
            return Currency.Round(quantity * price * Discount / 100, priceType);
        }
    }
}
