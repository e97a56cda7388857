namespace Warehouse.Sync.Common.Exchange
{
    /// <summary>
    /// Popisovac polozky dokladu
    /// </summary>
    public class SharedDocumentDetailDescription
    {
        /// <summary>
        /// Nazov polozky
        /// </summary>
        public string ItemName { get; set; }
        /// <summary>
        /// Barkod polozky
        /// </summary>
        public string ItemBarcode { get; set; }
        /// <summary>
        /// Nazov merne jednotky polozky
        /// </summary>
        public string MUnit { get; set; }
        /// <summary>
        /// Cena polozky bez dane
        /// </summary>
        public double PriceWithoutTax { get; set; }
        /// <summary>
        /// Cena polozky s danou
        /// </summary>
        public double PriceWithTax { get; set; }
        /// <summary>
        /// Vyska dane polozky
        /// </summary>
        public double? Tax { get; set; }
        /// <summary>
        /// Sadzba dane polozky
        /// </summary>
        public double? TaxRate { get; set; }
        /// <summary>
        /// Kod dane polozky
        /// </summary>
        public string TaxCode { get; set; }
        /// <summary>
        /// Mnozstvo polozky
        /// </summary>
        public double Quantity { get; set; }
        /// <summary>
        /// Zlava z polozky
        /// </summary>
        public double Discount { get; set; }
        /// <summary>
        /// Kod meny polozky
        /// </summary>
        public string Currency { get; set; }

        /// <summary>
        /// Returns a field-by-field copy. All members are strings, doubles or nullable doubles, so
        /// changing a property on the copy never affects this instance. A property added to the
        /// class is not copied unless it is also listed here.
        /// </summary>
        public SharedDocumentDetailDescription Clone()
        {
            // Tax and TaxRate keep null on the copy. Nothing here recomputes PriceWithTax from
            // PriceWithoutTax and TaxRate, so inconsistent values are copied as they stand.
            return new SharedDocumentDetailDescription
            {
                ItemName = ItemName,
                ItemBarcode = ItemBarcode,
                MUnit = MUnit,
                PriceWithoutTax = PriceWithoutTax,
                PriceWithTax = PriceWithTax,
                Tax = Tax,
                TaxRate = TaxRate,
                TaxCode = TaxCode,
                Quantity = Quantity,
                Discount = Discount,
                Currency = Currency
            };
        }
    }
}
