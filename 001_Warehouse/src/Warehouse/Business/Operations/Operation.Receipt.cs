using Newtonsoft.Json;
using Warehouse.Business.Entities;

namespace Warehouse.Business.Operations
{
    public partial class Operation
    {
        /// <summary>
        /// The receipt printed for the operation, if any.
        /// </summary>
        [JsonIgnore]
        public ECRReceipt Receipt { get; set; }
    }
}
