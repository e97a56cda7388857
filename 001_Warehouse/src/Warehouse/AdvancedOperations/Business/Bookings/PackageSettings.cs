namespace Warehouse.AdvancedOperations.Business.Bookings
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Newtonsoft.Json;

    /// <summary>
    /// Holds the package settings
    /// </summary>
    public partial class PackageSettings: ICloneable
    {
        #region Fields

        private string             _name;
        private long?              _rateItemId;
        private bool               _subtractFromRate;
        private List<PackageItemSettings> _items;

        #endregion
        #region Public Methods

        /// <summary>
        /// Gets the name of the package
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets the id of the item to the rate
        /// </summary>
        public long? RateItemId
        {
            get { return _rateItemId; }
            set { _rateItemId = value; }
        }

        /// <summary>
        /// Gets whether to subtract it from the rate
        /// </summary>
        public bool SubtractFromRate
        {
            get { return _subtractFromRate; }
            set { _subtractFromRate = value; }
        }

        /// <summary>
        /// Gets the items
        /// </summary>
        public List<PackageItemSettings> Items
        {
            // Items is never null when read; a missing list is created on first access, so callers
            // can add to it without checking.
            get { return _items ?? (_items = new List<PackageItemSettings>()); }
            set { _items = value; }
        }

        #endregion

        #region Implementation of ICloneable

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            // MemberwiseClone copies the name, rate item id and flag; the item list still points
            // at this instance's list and is replaced on the next line.
            var clone = (PackageSettings)this.MemberwiseClone();
            // Each item is cloned into a new list so editing the copy's items leaves the original
            // package unchanged. Reading Items here also creates an empty list when none was set.
            clone._items = this.Items.Select(item => (PackageItemSettings)item.Clone()).ToList();
            return clone;
        }

        #endregion
    }
}
