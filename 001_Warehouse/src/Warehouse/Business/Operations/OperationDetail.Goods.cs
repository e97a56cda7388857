using Newtonsoft.Json;
using Warehouse.Business.Entities;

namespace Warehouse.Business.Operations
{
    public partial class OperationDetail
    {
        /// <summary>
        /// The id of the line's item (goods), as price rule conditions name it.
        /// </summary>
        [JsonIgnore]
        public long GoodsId
        {
            get { return itemId; }
        }

        /// <summary>
        /// The line's item (goods).
        /// </summary>
        [JsonIgnore]
        public Item Goods
        {
            get { return Item.Cache.GetById(itemId); }
        }
    }
}
