/*
 * Describes one restaurant order request line as a sale detail with sign zero, totals based on
 * price plus VAT, and lot "N/A" when created without a source detail.
 */
using Newtonsoft.Json;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Operations
{
    public class RestaurantOrderRequestDetail : SaleDetail
    {
        public RestaurantOrderRequestDetail()
          : this(null)
        {
            this.sign = 0;
            this.lot = "N/A";
        }

        public RestaurantOrderRequestDetail(OperationDetail operationDetail)
          : base(operationDetail, false)
        {
            this.sign = 0;
            this.baseTotalOnPricePlusVAT = true;
        }

        /// <summary>
        /// Reports -1 to availability checks despite the zero sign.
        /// </summary>
        public override int SignForAvailabilityWarning
        {
            get
            {
                return -1;
            }
        }
    }
}
