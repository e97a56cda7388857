/*
 * Caches whether a tag is assigned, keyed by entity, tag and connection type, in a string-keyed
 * dictionary taken from DataCachingContext.Current. A lookup that misses asks a new T instance's
 * CheckIfAssigned and stores the answer for five minutes. The whole cache is dropped when the
 * configured database name changes, or when the refresh checker sees a change marker it did not
 * write. Saves and explicit clears can set that marker. Every change to the dictionary is made
 * under a lock on the dictionary itself.
 */
namespace Warehouse.Business.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Warehouse.Data;
    using System.Globalization;

    public class CacheTagAttachmentCollection<T>
        where T : ICacheableTag, new()
    {
        string dataBase;
        readonly string key;
        /// <summary>
        /// Used only to call T's CheckIfAssigned on cache misses.
        /// </summary>
        readonly T dummyInstance = new T();

        public CacheTagAttachmentCollection()
        {
            key = typeof(T).Name;
        }

        CacheRefreshChecker GetCacheRefreshChecker()
        {
            return DataCachingContext.Current.GetCacheRefreshChecker(key);
        }

        Dictionary<string, CacheEntry<object>> GetCollection()
        {
            return DataCachingContext.Current.GetCollection<string, object>();
        }

        private static string CreateTagConnectionKey(long entityId, long tagId, TagConnectionType connectionType)
        {
            // The key is entity, then tag, then connection type: entity 5, tag 12 and Direct give
            // "5_12_Direct". ClearRequest(long) relies on this order.
            return string.Format("{1}_{0}_{2}", tagId.ToString(CultureInfo.InvariantCulture), entityId.ToString(CultureInfo.InvariantCulture), connectionType);
        }

        public bool CheckIfAssigned(long entityId, long tagId, TagConnectionType connectionType = TagConnectionType.Direct)
        {
            var collection = GetCollection();
            lock (collection)
            {
                // Both checks run before the lookup, so entries left from another database or
                // predating another writer's change are not returned.
                CheckDataBase(collection);
                ClearCacheIfAccessedFromOtherDBThread(collection);

                var key = CreateTagConnectionKey(entityId, tagId, connectionType);
                CacheEntry<object> result;

                if (collection.TryGetValue(key, out result))
                {
                    var value = result.Entity;

                    if(value != null)
                    {
                        return (bool)value;
                    } else
                    {
                        // A null entry removes every null-valued entry, not just this key, and
                        // then falls through to a fresh check.
                        var keys = collection.Where(p => p.Value.Entity == null).Select(p => p.Key).ToList();
                        foreach (var k in keys)
                            collection.Remove(k);
                    }
                }
            }
            
            // The query and the store run outside the lock, so concurrent misses may each query,
            // and the last write wins.
            var assigned = this.dummyInstance.CheckIfAssigned(entityId, tagId, connectionType);
            SetIfAssigned(entityId, tagId, connectionType, assigned, false);

            return assigned;
        }

        public void SetIfAssigned(long entityId, long tagId, TagConnectionType connectionType, bool value, bool entitySaved)
        {
            // Setting the marker makes other readers of it clear their caches on their next check.
            if (entitySaved)
                GetCacheRefreshChecker().SetCollectionHasChanged();

            var collection = GetCollection();
            lock (collection)
            {
                var key = CreateTagConnectionKey(entityId, tagId, connectionType);
                collection[key] = new CacheEntry<object>(value, false, TimeSpan.FromMinutes(5));
            }
        }

        void CheckDataBase(Dictionary<string, CacheEntry<object>> collection)
        {
            var dataBase = BusinessDomain.AppConfiguration.DbDatabase;
            // The first call only records the database name; later calls clear everything when the
            // name differs.
            if (String.IsNullOrEmpty(this.dataBase))
            {
                this.dataBase = dataBase;
            }
            else
            {
                if (this.dataBase != dataBase)
                {
                    collection.Clear();
                    this.dataBase = dataBase;
                }
            }
        }

        void ClearCacheIfAccessedFromOtherDBThread(Dictionary<string, CacheEntry<object>> collection)
        {
            lock (collection)
            {
                if (collection.Count == 0)
                    return;

                if (GetCacheRefreshChecker().CheckCollectionChanged())
                    collection.Clear();
            }
        }

        public void ClearRequest(bool collectionChanged)
        {
            var collection = GetCollection();
            // When collectionChanged is false, only the local dictionary is cleared and other
            // readers are not signaled.
            if (collectionChanged)
                GetCacheRefreshChecker().SetCollectionHasChanged();

            if (collection.Count == 0)
                return;

            lock (collection)
            {
                collection.Clear();
            }
        }

        public void ClearRequest(long tagId)
        {
            var collection = GetCollection();
            if (collection.Count == 0)
                return;

            lock (collection)
            {
                // Matches keys ending in _<tagId>_User or _<tagId>_Order. For tag 12 it removes
                // "5_12_User" but not "5_12_Direct" or "5_112_User".
                var regex = "_" + tagId.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_(User|Order)$";

                var keys = collection.Where(p => Regex.IsMatch(p.Key, regex)).Select(p => p.Key).ToList();
                foreach (var key in keys)
                    collection.Remove(key);
            }
        }

        public override string ToString()
        {
            var collection = GetCollection();

            // After the total count, lists only the keys whose entry is null, each prefixed with
            // ERROR_.
            return string.Format(CultureInfo.InvariantCulture, "{0} entries: {1}", collection.Count,
                String.Join(", ", collection
                    .Where(p => p.Value == null)
                    .Select(p => "ERROR_" + p.Key)
                    .ToArray()));
        }
    }
}
