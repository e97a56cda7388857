using System.Collections.Generic;

namespace Warehouse.Business.Entities
{
    public partial class CustomConfig
    {
        /// <summary>
        /// The entries of a user and a workstation (null for none) that match; one entry at most.
        /// </summary>
        public static List<CustomConfig> Get(string category, string profile, string key, string subKey, long? userId = null, long? workstationId = null)
        {
            return Get(category, profile, key, subKey, userId, workstationId, false);
        }
    }
}
