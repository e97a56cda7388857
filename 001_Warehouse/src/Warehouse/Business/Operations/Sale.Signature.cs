using Newtonsoft.Json;
using Warehouse.Business.Devices;

namespace Warehouse.Business.Operations
{
    public partial class Sale
    {
        /// <summary>
        /// The fiscal signature the fiscal device gave the sale (receipt numbers, verification
        /// code), printed on the receipt.
        /// </summary>
        [JsonIgnore]
        public SaleSignature Signature { get; set; }
    }
}
