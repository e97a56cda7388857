using System;
using System.Collections.Generic;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// An image kept in a <see cref="CacheImageCollection{T}"/>, keyed by its entity id, position
    /// and thumbnail flag.
    /// </summary>
    public interface ICacheableImage<T> : ICloneable
    {
        long Id { get; }

        long EntityId { get; }

        int Position { get; }

        bool IsThumbnail { get; }

        T GetEntityById(long entityId, int position, bool thumbnail);

        IEnumerable<T> GetAllEntities();
    }
}
