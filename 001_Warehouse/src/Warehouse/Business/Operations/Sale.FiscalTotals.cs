using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business.Operations
{
    /// <summary>
    /// The totals and kinds of a sale under the names the fiscal device drivers read them by.
    /// </summary>
    public partial class Sale
    {
        /// <summary>
        /// The kind of the operation (the same as OperationType).
        /// </summary>
        [JsonIgnore]
        public OperationType Type
        {
            get { return OperationType; }
        }

        /// <summary>
        /// The total price the customer pays, with VAT.
        /// </summary>
        [JsonIgnore]
        public double TotalPrice
        {
            get { return TotalPlusVAT; }
        }

        /// <summary>
        /// The net value of the sale, without VAT.
        /// </summary>
        [JsonIgnore]
        public double TotalValue
        {
            get { return TotalWithoutVAT; }
        }

        /// <summary>
        /// Service when every line sells a non-inventory item (a service), else Goods.
        /// </summary>
        [JsonIgnore]
        public SaleType SalesType
        {
            get
            {
                return details.Count > 0 && details.All(d => Item.Cache.GetById(d.ItemId)?.IsNonInventory == true) ?
                    SaleType.Service : SaleType.Goods;
            }
        }

        /// <summary>
        /// The lines of the sale, whose journal totals (SP_NEWPR, HLP_VAL, HLP_TVA, HLP_VTV) the
        /// fiscal counters are summed from.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<SaleDetail> SalesDetail
        {
            get { return details; }
        }
    }
}
