using System;

namespace Warehouse.AdvancedOperations.Business.Operations
{
    /// <summary>
    /// Raised by the data provider when a location was added to the database.
    /// </summary>
    public class LocationAddedArgs : EventArgs
    {
        public long LocationId { get; set; }
    }
}
