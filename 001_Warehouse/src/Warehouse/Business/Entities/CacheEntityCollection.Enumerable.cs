using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Enumerating the cache loads every entity of the type first (EnsureCompleteLoad) and then
    /// gives copies of them, as the lookups do.
    /// </summary>
    public partial class CacheEntityCollection<T> : IEnumerable<T> where T : class, ICacheableEntity<T>, new()
    {
        public IEnumerator<T> GetEnumerator()
        {
            EnsureCompleteLoad();

            Dictionary<long, CacheEntry<T>> collection = Collection;
            List<T> entities;
            lock (collection)
                entities = collection.Values.Select(e => e.Entity).Where(e => e != null).ToList();

            return entities.Select(e => (T)e.Clone()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
