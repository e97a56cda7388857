using Newtonsoft.Json;
using Warehouse.Business.Entities;

namespace Warehouse.AdvancedOperations.Business.Bookings
{
    public partial class PackageItemSettings
    {
        /// <summary>
        /// The code of the package's item.
        /// </summary>
        [JsonIgnore]
        public string Code
        {
            get { return Item.Cache.GetById(ItemId)?.Code ?? string.Empty; }
        }
    }
}
