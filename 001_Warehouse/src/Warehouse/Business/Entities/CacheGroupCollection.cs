/*
 * Keeps a grouping of the cached group entities by parent code alongside the base entity cache. It
 * discards that grouping whenever the cached set may have changed, so the next read rebuilds it.
 * The grouping is held in the shared caching context under a per-collection key rather than in a
 * field.
 */
using System.Collections.Generic;
using System.Linq;

namespace Warehouse.Business.Entities
{
   public class CacheGroupCollection<T> : CacheEntityCollection<T>
      where T : GroupBase<T>, ICacheableEntity<T>, new()
   {
      public CacheGroupCollection()
      {
      }

      public Dictionary<string, List<T>> ParentsLookup
      {
         get
         {
            var parentsLookup = DataCachingContext.Current.GetObject<Dictionary<string, List<T>>>("ParentsLookup" + objectKey);

            if (parentsLookup == null)
            {
               // Loads every entity first so the grouping is complete; null parent codes are
               // grouped under the empty-string key.
               EnsureCompleteLoad();
               parentsLookup = Collection.Select(c => c.Value.Entity).GroupBy(c => c.ParentCode ?? string.Empty).ToDictionary(gp => gp.Key, gp => gp.ToList());
               DataCachingContext.Current.SetObject("ParentsLookup" + objectKey, parentsLookup);
            }

            return parentsLookup;
         }
         set
         {
            DataCachingContext.Current.SetObject("ParentsLookup" + objectKey, value);
         }
      }

      public override T Set(T ent, bool entitySaved = false)
      {
         // Only saved entities can invalidate the grouping: one not yet cached, or cached with a
         // different Code, resets it so the next read rebuilds it.
         if (ent != null && entitySaved)
         {
            CacheEntry<T> alreadyCachedEntry;
            if (!Collection.TryGetValue(ent.Id, out alreadyCachedEntry))
            {
               ParentsLookup = null;
            }
            else if (alreadyCachedEntry.Entity?.Code != ent.Code)
            {
               ParentsLookup = null;
            }
         }
         return base.Set(ent, entitySaved);
      }

      public override void Clear(IEnumerable<long> ids)
      {
         base.Clear(ids);
         ParentsLookup = null;
      }

      protected override void DoClear(Dictionary<long, CacheEntry<T>> collection)
      {
         base.DoClear(collection);
         ParentsLookup = null;
      }

      public override void Remove(long id)
      {
         base.Remove(id);
         ParentsLookup = null;
      }

      public override void Clear()
      {
         base.Clear();
         ParentsLookup = null;
      }
   }
}
