using System;
using System.Collections.Generic;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// An entity kept in a <see cref="CacheEntityCollection{T}"/>. The cache creates an empty
    /// instance and uses it only to load entities from the database.
    /// </summary>
    public interface ICacheableEntity<T> : ICloneable
    {
        long Id { get; }

        string Code { get; }

        string Name { get; }

        T GetEntityById(long entityId);

        T GetEntityByCode(string entityCode);

        T GetEntityByName(string entityName);

        IEnumerable<T> GetAllEntities();
    }
}
