using System;

namespace Warehouse.Data
{
    /// <summary>
    /// Thrown when an operation needs more of an item than a location has.
    /// </summary>
    public class InsufficientItemAvailabilityException : Exception
    {
        private readonly string itemName;
        private readonly long itemId;

        public InsufficientItemAvailabilityException(string itemName)
            : this(itemName, -1)
        {
        }

        public InsufficientItemAvailabilityException(string itemName, long itemId)
            : base("Insufficient availability of item \"" + itemName + "\".")
        {
            this.itemName = itemName;
            this.itemId = itemId;
        }

        public string ItemName
        {
            get { return itemName; }
        }

        public long ItemId
        {
            get { return itemId; }
        }

        /// <summary>
        /// The location that lacks the item, when known.
        /// </summary>
        public long? LocationId { get; set; }

        /// <summary>
        /// The type (locations tag) of the locations that lack the item, when known.
        /// </summary>
        public long? LocationTypeId { get; set; }
    }
}
