using Newtonsoft.Json;
using Warehouse.Data;

namespace Warehouse.Business.Operations
{
    public partial class OperationDetail
    {
        [JsonIgnore]
        public FiscalPrinterTaxGroup VatCodeValue
        {
            // A line without a VAT group gets the enum's default value.
            get { return VatGroup?.CodeValue ?? default(FiscalPrinterTaxGroup); }
        }
    }
}
