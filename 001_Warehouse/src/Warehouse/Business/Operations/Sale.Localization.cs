using Newtonsoft.Json;

namespace Warehouse.Business.Operations
{
    public partial class Sale
    {
        /// <summary>
        /// The locale the sale's receipt is printed in; null for the current one.
        /// </summary>
        [JsonIgnore]
        public string Locale { get; private set; }

        /// <summary>
        /// Sets the currency, its rate and the locale the sale is printed in (a localized receipt).
        /// </summary>
        public void SetLocalization(long currencyId, double currencyRate, string locale)
        {
            CurrencyId = currencyId;
            CurrencyRate = currencyRate;
            Locale = locale;
        }
    }
}
