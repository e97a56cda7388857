using System.Linq;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business.Operations
{
    public partial class Operation<T1, T2>
    {
        /// <summary>
        /// Gives the lines the promotional price active now for their item and price group.
        /// </summary>
        protected void CheckForCurrentPromotion()
        {
            PriceGroup priceGroup = GetPriceGroup();
            foreach (T1 detail in details)
                detail.CheckForActivePromotion(priceGroup);
        }
    }
}
