using Newtonsoft.Json;
using Warehouse.Business.Entities;

namespace Warehouse.Business.Operations
{
    public partial class SaleDetail
    {
        /// <summary>
        /// The VAT group of the line (the same as VatGroup).
        /// </summary>
        [JsonIgnore]
        public VATGroup VATGroup
        {
            get { return VatGroup; }
            set { VatGroup = value; }
        }
    }
}
