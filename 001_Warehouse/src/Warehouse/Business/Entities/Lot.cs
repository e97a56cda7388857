using System;
using System.Collections.Generic;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A lot (batch) of an item in a location, with what of it is still available.
    /// </summary>
    public class Lot
    {
        [DbColumn(DataField.LotId)]
        public long ID { get; set; } = -1;

        [DbColumn(DataField.LotBatchNumber, 255)]
        public string Number { get; set; } = string.Empty;

        [DbColumn(DataField.LotSerialNumber, 255)]
        public string SerialNumber { get; set; } = string.Empty;

        [DbColumn(DataField.LotExpirationDate)]
        public DateTime? ExpirationDate { get; set; }

        [DbColumn(DataField.LotLocation, 255)]
        public string Location { get; set; } = string.Empty;

        /// <summary>
        /// The quantity of the lot still in the location.
        /// </summary>
        [DbColumn(DataField.Quantity, true)]
        public double AvailableQuantity { get; set; }

        /// <summary>
        /// The lots of the item that are available in the location.
        /// </summary>
        public static IEnumerable<Lot> GetAvailable(long itemId, long locationId)
        {
            return BusinessDomain.DataAccessProvider.GetAvailableLots<Lot>(itemId, locationId);
        }

        /// <summary>
        /// True when two lot numbers name the same lot; no lot (null) and an empty number are the
        /// same, and case does not matter.
        /// </summary>
        public static bool CompareLots(string lot1, string lot2)
        {
            return string.Equals(lot1 ?? string.Empty, lot2 ?? string.Empty, StringComparison.OrdinalIgnoreCase);
        }
    }
}
