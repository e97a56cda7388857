using System;
using System.Collections.Generic;
using System.Linq;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Represents a warehouse booking status
    /// </summary>
    public class LocationBookingStatusProperty : LocationsProperty
    {
        /// <summary>
        /// Initializes the <see cref="LocationBookingStatusProperty" /> class.
        /// </summary>
        public LocationBookingStatusProperty()
        {
            TypeId = StaticTypeId;
        }

        /// <summary>
        /// The static type identifier.
        /// </summary>
        public static Guid StaticTypeId = new Guid("ADB497FC-89EC-41F5-B21C-B3EB3C5D177F");


        /// <summary>
        /// Returns the key/value pair for all booking statuses
        /// </summary>
        /// <returns></returns>
        public static KeyValuePair<int, string>[] GetAllBase()
        {
            // Keys 0 to 3 are the status values; labels are translated again on every call, giving
            // a fresh array each time.
            return new KeyValuePair<int, string>[] {
                new KeyValuePair<int, string>(0, Translator.GetString("Active", "BookingStatus")),
                new KeyValuePair<int, string>(1, Translator.GetString("Pending", "BookingStatus")),
                new KeyValuePair<int, string>(2, Translator.GetString("Delayed", "BookingStatus")),
                new KeyValuePair<int, string>(3, Translator.GetString("Deactivated", "BookingStatus")) };
        }

        /// <summary>
        /// Returns the key/value pair for all booking statuses, including an entry for all
        /// </summary>
        /// <returns></returns>
        public static KeyValuePair<long, string>[] GetAllBaseFilters()
        {
            // The key -1 lies outside the status keys 0 to 3, so it can stand for the "all"
            // choice; it is always the first entry.
            var ret = new List<KeyValuePair<long, string>>() { new KeyValuePair<long, string>(-1, Translator.GetString("All one-off & repeat", null)) };
            // Status keys are widened from int to long to share the filter key type, keeping their
            // order after the "all" entry.
            ret.AddRange(GetAllBase().Select(adf => new KeyValuePair<long, string>(adf.Key, adf.Value)));
            return ret.ToArray();
        }
    }
}
