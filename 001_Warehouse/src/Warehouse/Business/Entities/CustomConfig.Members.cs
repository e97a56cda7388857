using System.Collections.Generic;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Members of CustomConfig that other files use and CustomConfig.cs lacks.
    /// </summary>
    public partial class CustomConfig
    {
        /// <summary>
        /// Format of an entry that holds raw data for another record (for example a price rule
        /// formula too long for its column); the record's column then holds this marker.
        /// </summary>
        public const string DataFormat = "data";

        /// <summary>
        /// The entries of no user and no workstation that match; see the full overload.
        /// </summary>
        public static List<CustomConfig> Get(string category, string profile, string key, string subKey)
        {
            return Get(category, profile, key, subKey, null, null, false);
        }

        /// <summary>
        /// The entries of a user (of no workstation) that match.
        /// </summary>
        public static List<CustomConfig> Get(string category, string profile, string key, string subKey, long? userId)
        {
            return Get(category, profile, key, subKey, userId, null, false);
        }

        /// <summary>
        /// The entry of a user (of no workstation), or a new JSON entry for it when there is none.
        /// </summary>
        public static CustomConfig GetOrNew(string category, string profile, string key, string subKey, long? userId)
        {
            return GetOrNew(category, profile, key, subKey, userId, null, FormatNames.JSON, false);
        }

        /// <summary>
        /// Names of the formats of the data of an entry.
        /// </summary>
        public static class FormatNames
        {
            public const string JSON = "json";
        }
    }
}
