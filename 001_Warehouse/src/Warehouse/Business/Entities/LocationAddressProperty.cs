using System;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Represents a location address property
    /// </summary>
    public class LocationAddressProperty : LocationsProperty
    {
        /// <summary>
        /// Initializes the <see cref="LocationAddressProperty" /> class.
        /// </summary>
        public LocationAddressProperty()
        {
            // Every instance carries this fixed identifier, which tells this property type apart
            // from other location properties.
            TypeId = StaticTypeId;
        }

        /// <summary>
        /// The static type identifier.
        /// </summary>
        public static Guid StaticTypeId = new Guid("BCBEE3F9-DC63-4873-AA86-4E2FC0B13FDC");
    }
}
