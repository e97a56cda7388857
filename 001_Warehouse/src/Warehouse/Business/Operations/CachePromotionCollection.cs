using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business.Operations
{
    /// <summary>
    /// Holds a collection of all promotions, keyed by item id.
    /// </summary>
    public class CachePromotionCollection
    {
        private readonly string _cacheCollectionKey;
        private string _promotionDbDatabase = null;
        private readonly TimeSpan _requestTimeout = new TimeSpan(0, 1, 0);
        private DateTime _collectionLoaded = DateTime.MinValue;

        public CachePromotionCollection()
        {
            _cacheCollectionKey = StringTable.GetString2(-1981820189);
        }

        #region Collection request timeout

        private bool RequestStillValid()
        {
            // No full load has been recorded yet, so there is no valid request window.
            if (RequestTimeoutStart == null)
                return false;

            // With the one-minute timeout, a start of 10:00:00 stays valid until just before
            // 10:01:00.
            return (RequestTimeoutStart.Value.Add(_requestTimeout) > DateTime.Now);
        }

        private DateTime? RequestTimeoutStart
        {
            get { return (DateTime?)DataCachingContext.Current.GetObject<object>(StringTable.GetString2(-1981831516) + _cacheCollectionKey); }
            set { DataCachingContext.Current.SetObject<object>(StringTable.GetString2(-1981831516) + _cacheCollectionKey, value); }
        }

        #endregion

        #region Request clear flag

        /// <summary>
        /// DataSync completed while a clear was requested. Clear on the next IsValid() check
        /// </summary>
        private bool RequestClearRequested
        {
            // A missing value counts as no pending clear.
            get { return (bool)(DataCachingContext.Current.GetObject<object>(StringTable.GetString2(-1981831503) + _cacheCollectionKey) ?? false); }
            set { DataCachingContext.Current.SetObject<object>(StringTable.GetString2(-1981831503) + _cacheCollectionKey, value); }
        }

        #endregion

        #region Cache collection changed
        
        private CacheRefreshChecker GetCacheRefreshChecker()
        {
            return DataCachingContext.Current.GetCacheRefreshChecker(_cacheCollectionKey);
        }

        #endregion

        #region Get cached collection

        private Dictionary<long, CacheEntry<List<PromotionDescription>>> GetDictionary()
        {
            return DataCachingContext.Current.GetCollection<long, List<PromotionDescription>>();
        }

        #endregion

        #region Get available promotions

        /// <summary>
        /// Retrieve all active promotions for the given item
        /// </summary>
        public PromotionDescription[] GetAllActiveByItemId(long itemId)
        {
            var cacheDictionary = GetDictionary();

            // Invalidates the cache when needed
            EnsureResults(cacheDictionary);
            EnsureValidCollection(cacheDictionary);

            CacheEntry<List<PromotionDescription>> lookup;
            if (cacheDictionary.TryGetValue(itemId, out lookup))
            {
                var list = lookup.Entity;
                // A null list cannot be served, so the entry is dropped and the value is looked up
                // again below.
                if (list != null)
                    return list.ToArray();
                else
                    cacheDictionary.Remove(itemId);
            }

            // While a full load is less than a minute old, an item missing from the dictionary is
            // taken to have no promotions, so an empty array is returned instead of querying the
            // database per item.
            return RequestStillValid() ? new PromotionDescription[0] : PromotionDescription.GetAllActive(itemId);
        }

        /// <summary>
        /// Add one item to the cached collection
        /// </summary>
        public void SetAllByItemId(long itemId, List<PromotionDescription> promotions)
        {
            // Replaces any existing entry for the item without checking validity or taking the
            // lock.
            GetDictionary()[itemId] = new CacheEntry<List<PromotionDescription>>(promotions);
        }

        #endregion

        #region Other API methods

        /// <summary>
        /// Retrieve all active promotions, keyed per item
        /// </summary>
        /// <remarks>
        /// This method is serialized using a locking division point.
        /// The effect of this is that while the collection is being refreshed,
        /// all threads will wait until the refresh operation has been completed.
        /// </remarks>
        public Dictionary<long, PromotionDescription> GetAll(PriceGroup priceGroup)
        {
            var cacheDictionary = GetDictionary();
            // All validity checks and the reload run under the dictionary lock, so concurrent
            // callers wait for one refresh instead of loading in parallel.
            lock (cacheDictionary)
            {
                // Invalidates the cache when needed
                EnsureResults(cacheDictionary);
                EnsureValidCollection(cacheDictionary);
                EnsureCollectionHasItems(cacheDictionary);

                // Return the requested items
                return cacheDictionary
                    .Where(de => de.Value.Entity.Any(p => p.PriceGroup == priceGroup))
                    .ToDictionary(de => de.Key, de => de.Value.Entity.First(p => p.PriceGroup == priceGroup));
            }
        }

        public void EnsureCompleteLoad()
        {
            // Ensure the cache entry is in memory.
            var cacheDictionary = GetDictionary();
            lock (cacheDictionary)
            {
                // Invalidates the cache when needed
                EnsureResults(cacheDictionary);
                EnsureValidCollection(cacheDictionary);
                EnsureCollectionHasItems(cacheDictionary);
            }
        }

        /// <summary>
        /// Load all results in the cached collection if it wasn't loaded yet.
        /// </summary>
        private void EnsureCollectionHasItems(Dictionary<long, CacheEntry<List<PromotionDescription>>> dic)
        {
            lock (dic)
            {
                // Reloads when empty or when the last reference is older than one minute;
                // otherwise the loaded collection is kept. Either way the timestamp below is
                // refreshed, so steady use keeps the same load alive.
                if (dic.Count == 0 || !RequestStillValid())
                {
                    dic.Clear();

                    // Passing null loads every active promotion in one query; entries are grouped
                    // by ItemId, appending to the list already created for that item.
                    foreach (PromotionDescription promoDescription in PromotionDescription.GetAllActive(null))
                    {
                        List<PromotionDescription> list;
                        CacheEntry<List<PromotionDescription>> lookup;
                        if (dic.TryGetValue(promoDescription.ItemId, out lookup))
                        {
                            list = lookup.Entity;
                        }
                        else
                        {
                            list = new List<PromotionDescription>();
                            dic[promoDescription.ItemId] = new CacheEntry<List<PromotionDescription>>(list);
                        }
                        list.Add(promoDescription);
                    }
                }

                // Remember last time the collection was referenced.
                RequestTimeoutStart = DateTime.Now;
            }
        }

        /// <summary>
        /// Make sure the used collection is bound to the correct database.
        /// </summary>
        private void EnsureResults(Dictionary<long, CacheEntry<List<PromotionDescription>>> dic)
        {
            string newDatabase = BusinessDomain.AppConfiguration.DbDatabase;

            // The first call only records the database name; later calls clear the cache when the
            // configured database differs.
            if (string.IsNullOrEmpty(_promotionDbDatabase))
            {
                // Initial request of the collection, "remember"
                _promotionDbDatabase = newDatabase;
            }
            else if (_promotionDbDatabase != newDatabase)
            {
                // The database name changed. Clear the cache
                dic.Clear();

                // Remember the new name
                _promotionDbDatabase = newDatabase;
            }
        }

        /// <summary>
        /// Make sure the cached results are still valid.
        /// </summary>
        private void EnsureValidCollection(Dictionary<long, CacheEntry<List<PromotionDescription>>> dic)
        {
            lock (dic)
            {
                DateTime today = BusinessDomain.Today;
                if (dic.Count == 0)
                {
                    // An empty dictionary just stamps today's date, so a load started after this
                    // counts as belonging to the current day.
                    _collectionLoaded = today;
                }
                else
                {
                    // Keeps the collection only if it was loaded on the same business day, no
                    // clear was deferred by a data sync, and the refresh checker reports no
                    // change; any one of these empties it.
                    if (today == _collectionLoaded && !RequestClearRequested && !GetCacheRefreshChecker().CheckCollectionChanged())
                        return;

                    dic.Clear();
                    RequestClearRequested = false;
                    RequestTimeoutStart = null;
                    _collectionLoaded = today;
                }
            }
        }

        /// <summary>
        /// Called when the datasync was finished. Next check should load the collection again.
        /// </summary>
        public void ClearRequest(bool collectionChanged)
        {
            var cacheDictionary = GetDictionary();
            // Marked before taking the lock so the change is seen by the next validity check even
            // if the dictionary is cleared here.
            if (collectionChanged)
                GetCacheRefreshChecker().SetCollectionHasChanged();

            // Nothing is cached, so there is nothing to clear or defer.
            if (cacheDictionary.Count == 0)
                return;

            lock (cacheDictionary)
            {
                // Clearing while a load is recent would make GetAllActiveByItemId return empty
                // arrays for every item until the next reload, so the clear is deferred to the
                // next EnsureValidCollection call.
                if (RequestStillValid())
                {
                    // A request is still being run: clear on the next check.
                    RequestClearRequested = true;
                }
                else
                {
                    cacheDictionary.Clear();
                    RequestClearRequested = false;
                }
            }
        }

        public override string ToString()
        {
            var dic = GetDictionary();
            return string.Format(StringTable.GetString2(-1981820173), 
                dic.Sum(de => de.Value.Entity.Count), 
                RequestTimeoutStart == null ? StringTable.GetString2(-1981831642) : RequestTimeoutStart.Value.ToString(StringTable.GetString2(-1981917807)),
                RequestStillValid());
        }

        #endregion
    }
}
