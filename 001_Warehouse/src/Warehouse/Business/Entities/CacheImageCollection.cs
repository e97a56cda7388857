/*
 * Caches image entities keyed by entity id, position and thumbnail flag. The dictionary, the last
 * full-load time and a pending-clear flag live in the shared caching context. Reads load misses
 * from the data source one at a time or in a batch. A full load marks entries hard-referenced and
 * stamps the load time, and the cache then counts as valid for one minute. Clear requests made
 * during that window are deferred to the first validity check after it ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
   public class CacheImageCollection<T> where T : class, ICacheableImage<T>, new()
   {
      private readonly string cacheKey;
      private string dbDatabase;
      private EventHandler cleared;
      /// <summary>
      /// Validity window: a full load at 10:00:00 keeps CacheIsValid true until just before
      /// 10:01:00.
      /// </summary>
      private readonly TimeSpan refreshRequestPeriod = new TimeSpan(0, 1, 0);
      private readonly T dummyInternalEntity = new T();
      /// <summary>
      /// Null when T does not implement IGroupGetImage&lt;T&gt;, in which case EnsureByIds does
      /// nothing.
      /// </summary>
      private readonly IGroupGetImage<T> groupDAL = new T() as IGroupGetImage<T>;

      public CacheImageCollection()
      {
         cacheKey = typeof(T).Name;
      }

      public event EventHandler Cleared
      {
         // Lock-free subscribe: combine with the current delegate and publish with
         // CompareExchange, retrying whenever another thread changed the field in between.
         add
         {
            EventHandler prevHandler = this.cleared;
            EventHandler newHandler;
            do
            {
               newHandler = prevHandler;
               EventHandler value2 = (EventHandler)Delegate.Combine(newHandler, value);
               prevHandler = System.Threading.Interlocked.CompareExchange(ref this.cleared, value2, newHandler);
            } while ((object)prevHandler != (object)newHandler);
         }
         remove
         {
            EventHandler prevHandler = this.cleared;
            EventHandler newHandler;
            do
            {
               newHandler = prevHandler;
               EventHandler value2 = (EventHandler)Delegate.Remove(newHandler, value);
               prevHandler = System.Threading.Interlocked.CompareExchange(ref this.cleared, value2, newHandler);
            } while ((object)prevHandler != (object)newHandler);
         }
      }

      private bool CacheIsValid()
      {
         DateTime? lastLoaded = LastLoadTime;
         if (!lastLoaded.HasValue)
         {
            return false;
         }
         else
         {
            return lastLoaded.Value.Add(refreshRequestPeriod) > DateTime.Now;
         }
      }

      private DateTime? LastLoadTime
      {
         // A null value means no load time is recorded; EnsureValidity writes null once the window
         // has expired.
         get { return (DateTime?)DataCachingContext.Current.GetObject<object>("LastLoadTime_" + cacheKey); }
         set { DataCachingContext.Current.SetObject<object>("LastLoadTime_" + cacheKey, value); }
      }

      private bool ClearRequired
      {
         get { return (bool?)DataCachingContext.Current.GetObject<object>("ClearRequired_" + cacheKey) ?? false; }
         set { DataCachingContext.Current.SetObject<object>("ClearRequired_" + cacheKey, value); }
      }

      private CacheRefreshChecker CheckRefreshChecker()
      {
         return DataCachingContext.Current.GetCacheRefreshChecker(cacheKey);
      }

      public Dictionary<ObjectsContainer<long, Int32, bool>, CacheEntry<T>> Collection
      {
         get
         {
            return DataCachingContext.Current.GetCollection<ObjectsContainer<long, Int32, bool>, T>();
         }
      }

      public T Set(T ent, bool entitySaved)
      {
         if (ent == null)
         {
            return null;
         }

         var pool = Collection;

         // For a saved entity, expiry is handled first, other cache users are told the collection
         // changed, and each DB manager for T adjusts string lengths before caching.
         if (entitySaved)
         {
            EnsureValidity(pool);
            CheckRefreshChecker().SetCollectionHasChanged();

            // correct MaxLength for string properties
            foreach (var dbManager in DataProvider.GetDBManagers(typeof(T)))
            {
               dbManager.CorrectMaxLength(ent);
            }
         }

         var key = new ObjectsContainer<long, Int32, bool>(ent.EntityId, ent.Position, ent.IsThumbnail);

         lock (pool)
         {
            CacheEntry<T> existingEntry;

            // Replacing an entry keeps its hard-reference flag, so an entity saved after a full
            // load stays hard-referenced; new entries start without one.
            if (pool.TryGetValue(key, out existingEntry))
            {
               pool[key] = new CacheEntry<T>(ent, existingEntry.HasHardRef);
            }
            else
            {
               pool[key] = new CacheEntry<T>(ent, false);
            }
         }

         return ent;
      }

      /// <summary>The full-size image at the position (not the thumbnail).</summary>
      public T Get(long entityId, Int32 position)
      {
         return Get(entityId, position, false);
      }

      public T Get(long entityId, Int32 position, bool thumbnail)
      {
         var pool = Collection;

         // A database switch empties the pool before the expiry check and the lookup run.
         EnsureDatabaseIntegrity(pool);
         EnsureValidity(pool);

         var key = new ObjectsContainer<long, Int32, bool>(entityId, position, thumbnail);
         CacheEntry<T> cacheEntry;

         if (pool.TryGetValue(key, out cacheEntry))
         {
            // An entry whose entity is null is dropped and treated as a miss.
            if (cacheEntry.Entity != null)
            {
               return (T)cacheEntry.Entity.Clone();
            }
            else
            {
               pool.Remove(key);
            }
         }

         // Load from data source if not found :
         var found = dummyInternalEntity.GetEntityById(entityId, position, thumbnail);
         if (found == null)
         {
            return null;
         }

         // Misses are cached without a hard reference and as not saved, so no change notice is
         // sent.
         Set(found, false);
         return (T)found.Clone();
      }

      public void EnsureByIds(params ObjectsContainer<long, Int32, bool>[] ids)
      {
         // Returns early for no keys or no batch loader; otherwise only keys that are missing, or
         // whose entity is null, are fetched in a single GetImages call.
         if (ids.Length == 0 || groupDAL == null)
         {
            return;
         }
         var pool = Collection;
         EnsureDatabaseIntegrity(pool);
         EnsureValidity(pool);

         var lst = new List<ObjectsContainer<long, Int32, bool>>();

         for (int i = 0; i < ids.Length; i++)
         {
            ObjectsContainer<long, Int32, bool> key = ids[i];
            CacheEntry<T> cacheEntry;

            if (pool.TryGetValue(key, out cacheEntry))
            {
               if (cacheEntry.Entity != null)
               {
                  continue;
               }
               pool.Remove(key);
            }
            lst.Add(key);
         }

         if (lst.Count > 0)
         {
            var grouploaded = groupDAL.GetImages(lst.ToArray());

            foreach (var ent in grouploaded)
            {
               Set(ent, false);
            }
         }
      }

      public void EnsureCompleteLoad()
      {
         var pool = Collection;

         lock (pool)
         {
            // Reloads everything only when empty or expired, and only a reload restamps the load
            // time, so repeated calls do not keep the cache valid.
            if (pool.Count == 0 || !CacheIsValid())
            {
               // Clears first, raising Cleared, then stores every loaded entity with a hard
               // reference.
               Clear(pool);
               var allEntities = dummyInternalEntity.GetAllEntities();

               foreach (var ent in allEntities)
               {
                  pool[new ObjectsContainer<long, int, bool>(ent.EntityId, ent.Position, ent.IsThumbnail)]
                     = new CacheEntry<T>(ent, true);
               }
               LastLoadTime = DateTime.Now;
            }
         }
      }

      private void EnsureDatabaseIntegrity(
         Dictionary<ObjectsContainer<long, Int32, bool>, CacheEntry<T>> pool
      )
      {
         var currentDbDatabase = BusinessDomain.AppConfiguration.DbDatabase;

         // The first call records the configured database; later calls empty the pool, raise
         // Cleared and adopt the new name once the configured database differs.
         if (string.IsNullOrEmpty(this.dbDatabase))
            this.dbDatabase = currentDbDatabase;
         else if (this.dbDatabase != currentDbDatabase)
         {
            Clear(pool);
            this.dbDatabase = currentDbDatabase;
         }
      }

      private void EnsureValidity(
         Dictionary<ObjectsContainer<long, Int32, bool>, CacheEntry<T>> pool
      )
      {
         lock (pool)
         {
            // Nothing to do while empty or inside the validity window.
            if (pool.Count == 0 || CacheIsValid())
               return;

            var lastLoad = LastLoadTime;
            // On the first check after expiry, hard references are released and the load time is
            // reset to null, so the cache stays invalid until the next full load.
            if (lastLoad != null)
            {
               foreach (var kvp in pool)
               {
                  kvp.Value.RemoveHardRef();
               }

               lastLoad = null;
               LastLoadTime = lastLoad;
            }

            // The pool is emptied only if ClearRequest deferred a clear or another user marked the
            // collection changed; otherwise entries survive without hard references.
            if (!ClearRequired && !CheckRefreshChecker().CheckCollectionChanged())
               return;

            Clear(pool);

            ClearRequired = false;
         };
      }

      public void ClearRequest(bool collectionChanged)
      {
         var pool = Collection;

         if (collectionChanged)
            CheckRefreshChecker().SetCollectionHasChanged();

         if (pool.Count == 0)
         {
            return;
         }

         lock (pool)
         {
            // Inside the validity window the clear is only recorded, and the first EnsureValidity
            // after expiry carries it out; outside the window the pool is emptied at once.
            if (CacheIsValid())
               ClearRequired = true;
            else
            {
               Clear(pool);

               ClearRequired = false;
            }
         };
      }

      public void Clear(IEnumerable<ObjectsContainer<long, Int32, bool>> ids)
      {
         var pool = Collection;

         if (pool.Count == 0)
         {
            return;
         }

         lock (pool)
         {
            // While valid, listed entries are reloaded from the data source with hard references;
            // ids the source no longer returns stay cached as they are. When expired, they are
            // removed and Cleared is raised.
            if (CacheIsValid())
            {
               foreach (ObjectsContainer<long, int, bool> assoc in ids)
               {
                  var newEnt = dummyInternalEntity.GetEntityById(assoc.Value1, assoc.Value2, assoc.Value3);
                  if (newEnt != null)
                  {
                     pool[assoc] = new CacheEntry<T>(newEnt, true);
                  }
               }
            }
            else
            {
               foreach (var k in ids)
               {
                  pool.Remove(k);
               }

               if (cleared != null)
               {
                  cleared(this, EventArgs.Empty);
               }
            }
         }
      }

      public override string ToString()
      {
         var pool = Collection;

         // Shows the entry count, keys whose entry is null, the last load time and, under the
         // Locked label, the CacheIsValid result.
         return string.Format("[{0}:{1}] LastRefreshTime:[{2}] Locked:[{3}]"
            , pool.Count
            , string.Join(",", pool.Where(k => k.Value == null).Select(k => "" + k.Key).ToArray())
            , this.LastLoadTime?.ToString("hh:mm:ss") ?? "<null>"
            , CacheIsValid()
         );
      }

      /// <summary>
      /// Empties the pool and notifies Cleared subscribers.
      /// </summary>
      private void Clear(Dictionary<ObjectsContainer<long, Int32, bool>, CacheEntry<T>> pool)
      {
         pool.Clear();

         if (cleared != null)
         {
            cleared(this, EventArgs.Empty);
         }
      }

      public void Remove(long id, bool collectionChanged)
      {
         if (collectionChanged)
            CheckRefreshChecker().SetCollectionHasChanged();

         var pool = Collection;
         // Removes the first entry whose entity has the given Id; the break matters because the
         // dictionary cannot change while foreach is enumerating it.
         lock (pool) foreach (var kvp in pool)
         {
            var ent = kvp.Value.Entity;
            if (ent != null && ent.Id == id)
            {
               pool.Remove(kvp.Key);
               break;
            }
         }
      }

      /// <summary>
      /// Empties the pool without taking the lock and without raising Cleared.
      /// </summary>
      public void Clear()
      {
         Collection.Clear();
      }
   }
}
