using Newtonsoft.Json;
using Warehouse.Business.Entities;

namespace Warehouse.Business.Operations
{
    /// <summary>
    /// Prices and totals of a sale line without VAT and its VAT, as fiscal device drivers read
    /// them; the HLP_/SP_ names are those of the electronic journal's columns.
    /// </summary>
    public partial class SaleDetail
    {
        /// <summary>
        /// The sale price of one unit after the discount, without VAT.
        /// </summary>
        [JsonIgnore]
        public double PriceOutWithoutVAT
        {
            get { return GetWithoutVAT(PriceOut, PriceType.Sale); }
        }

        /// <summary>
        /// The VAT of one unit at the sale price after the discount.
        /// </summary>
        [JsonIgnore]
        public double VatOut
        {
            get { return PriceOutPlusVAT - PriceOutWithoutVAT; }
        }

        /// <summary>
        /// The amount the discount takes off the line, without VAT.
        /// </summary>
        [JsonIgnore]
        public double NetDiscountAmount
        {
            get { return GetWithoutVAT(Currency.Round(Quantity * OriginalPriceOut * Discount / 100, TotalsPriceType), TotalsPriceType); }
        }

        /// <summary>
        /// The VAT rate of the line in whole percent (the journal's rate column).
        /// </summary>
        [JsonIgnore]
        public long SP_NEWPR
        {
            get { return (long)VatPercent; }
        }

        /// <summary>
        /// The net value of the line, without VAT.
        /// </summary>
        [JsonIgnore]
        public double HLP_VAL
        {
            get { return TotalWithoutVAT; }
        }

        /// <summary>
        /// The VAT of the line.
        /// </summary>
        [JsonIgnore]
        public double HLP_TVA
        {
            get { return TotalVAT; }
        }

        /// <summary>
        /// The VAT added to the net value to give the line's gross value (HLP_VAL + HLP_VTV).
        /// </summary>
        [JsonIgnore]
        public double HLP_VTV
        {
            get { return TotalVAT; }
        }
    }
}
