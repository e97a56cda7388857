namespace Warehouse.AdvancedOperations.Business.Bookings
{
    using System;

    using Newtonsoft.Json;

    /// <summary>
    /// Holds the configuration for a rate
    /// </summary>
    public class RateTypeSettings: ICloneable
    {
        #region Fields

        private string _name;
        private long   _itemId;
        /// <summary>
        /// BaseRate is excluded from JSON, so it is lost on a save and load round trip and has to
        /// be set again after loading.
        /// </summary>
        private double _baseRate;

        #endregion
        #region Public Methods

        /// <summary>
        /// Gets the name of the rate type
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets the item id to use to map the rate to an item
        /// </summary>
        public long ItemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }

        /// <summary>
        /// Gets the base rate
        /// </summary>
        [JsonIgnore]
        public double BaseRate
        {
            get { return _baseRate; }
            set { _baseRate = value; }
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
            // A shallow copy is enough because every field is a string or a value type and none is
            // changed in place.
            return this.MemberwiseClone();
        }

        #endregion
    }
}
