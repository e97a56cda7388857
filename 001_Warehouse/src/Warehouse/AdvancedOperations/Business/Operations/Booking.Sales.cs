using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Warehouse.Business.Operations;

namespace Warehouse.AdvancedOperations.Business.Operations
{
    public partial class Booking
    {
        /// <summary>
        /// The sales made for the booking, read once by the sale ids linked to it and cached.
        /// </summary>
        [JsonIgnore]
        public List<Sale> AllSales
        {
            get
            {
                if (cachedSales == null)
                    cachedSales = id > 0
                        ? GetAllSaleIdsById(id).Select(t => t.Item1).Distinct().Select(Sale.GetById).Where(s => s != null).ToList()
                        : new List<Sale>();

                return cachedSales;
            }
        }
    }
}
