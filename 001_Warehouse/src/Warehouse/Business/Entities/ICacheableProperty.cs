using System;
using System.Collections.Generic;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A property row of an entity, kept in a CachePropertyCollection grouped by EntityId.
    /// </summary>
    public interface ICacheableProperty<T> : ICloneable
    {
        long Id { get; }

        long EntityId { get; }

        List<T> GetAllPropertiesById(long entityId);

        List<T> GetAllProperties();
    }
}
