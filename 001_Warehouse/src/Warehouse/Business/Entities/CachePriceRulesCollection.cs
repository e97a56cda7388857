/*
 * Caches price rules by id, and per-entity property lists keyed by owning entity id and then
 * property id, in collections and flags held by DataCachingContext.Current. Both caches keep a
 * full-load timestamp, a "cleared" flag and a refresh checker under keys built from CacheKey. A
 * timestamp less than one minute old marks the cache as fresh. Reads first drop the cache if the
 * configured database changed, then apply any pending clear request, then load from the database
 * if needed. Writes flagged as saved signal the refresh checker so other users of the same key
 * discard their copies, and every change to a dictionary happens under a lock on that dictionary.
 */
namespace Warehouse.Business.Entities
{
	using System;
	using System.Linq;
	using System.Collections.Generic;
	using Warehouse.Data;
	using Warehouse.Data.Model;


	/// <summary>
	/// Holds one CacheEntry per price rule id, loaded all at once by EnsureFullLoad and replaced
	/// item by item through Set.
	/// </summary>
	public class CachePriceRulesCollection
	{
		public CachePriceRulesCollection()
		{
			this.CacheKey = StringTable.GetString2(-1981831253);
		}

		private readonly string CacheKey;
		private string databaseName;
		/// <summary>
		/// One minute: a full load stamped 30 seconds ago still counts as fresh, one stamped 61
		/// seconds ago does not.
		/// </summary>
		private readonly TimeSpan cacheRefreshInterval = new TimeSpan(0, 1, 0);

		/// <summary>
		/// Returns true only while a stamp exists and is younger than cacheRefreshInterval; a
		/// missing stamp, as before the first load or after a reset, always forces a reload.
		/// </summary>
		private bool CheckFullRefreshNotNeeded()
		{
			DateTime? fullRefreshTime = GetFullRefreshTime();
			if (fullRefreshTime == null)
			{
				return false;
			}
			return (fullRefreshTime.Value.Add(cacheRefreshInterval) > DateTime.Now);
		}

		private DateTime? GetFullRefreshTime()
		{
			// The stamp is a boxed DateTime stored in the shared caching context under a prefix
			// plus CacheKey, so all instances that use the same key see the same value.
			return (DateTime?)DataCachingContext.Current.GetObject<object>(StringTable.GetString2(-1981831516) + CacheKey);
		}

		private void SetFullRefreshTime(DateTime? value)
		{
			DataCachingContext.Current.SetObject<object>(StringTable.GetString2(-1981831516) + CacheKey, value);
		}

		private bool GetFullRefreshCleared()
		{
			// A flag that was never stored reads as false through the null-coalescing fallback.
			return (bool)(DataCachingContext.Current.GetObject<object>(StringTable.GetString2(-1981831503) + CacheKey) ?? false);
		}

		private void SetFullRefreshCleared(bool value)
		{
			DataCachingContext.Current.SetObject<object>(StringTable.GetString2(-1981831503) + CacheKey, value);
		}

		private CacheRefreshChecker GetRefreshChecker()
		{
			return DataCachingContext.Current.GetCacheRefreshChecker(CacheKey);
		}

		private Dictionary<long, CacheEntry<PriceRule>> GetCollection()
		{
			return DataCachingContext.Current.GetCollection<long, PriceRule>();
		}

		/// <summary>
		/// Returns null for a null rule. A saved rule first applies any pending clear, signals the
		/// change, and lets each column manager adjust field lengths before the rule is cached; an
		/// unsaved rule is only stored, replacing any earlier entry with the same id.
		/// </summary>
		public PriceRule Set(PriceRule ent, bool entitySaved)
		{
			if (ent == null)
				return null;

			var collection = GetCollection();

			long id = ent.Id;
			lock (collection)
			{
				if (entitySaved)
				{
					CheckCollectionClearRequest(collection);
					GetRefreshChecker().SetCollectionHasChanged();

					foreach (DbColumnManager mgr in DataProvider.GetDBManagers(typeof(PriceRule)))
						mgr.CorrectMaxLength(ent);
				}
				CacheEntry<PriceRule> cur;
				if (collection.TryGetValue(id, out cur))
					collection[id] = new CacheEntry<PriceRule>(ent, true);
				else
					collection[id] = new CacheEntry<PriceRule>(ent, true);
			}
			return ent;
		}

		/// <summary>
		/// The order matters: a database switch empties the cache, a pending clear request may
		/// empty it, and only then does EnsureFullLoad refill it, so the returned list reflects the
		/// current database. With clone set to true, callers get copies and cannot alter the cached
		/// rules.
		/// </summary>
		public IManageableListModel<PriceRule> GetAll(bool clone)
		{
			var collection = GetCollection();

			lock (collection)
			{
				VerifyCacheTarget(collection);
				CheckCollectionClearRequest(collection);
				EnsureFullLoad(collection);

				if (clone)
					return new BindingListModel<PriceRule>(collection.Select(v => v.Value.Entity.Clone()), true);
				else
					return new BindingListModel<PriceRule>(collection.Select(v => v.Value.Entity), true);
			}
		}

		private	void EnsureFullLoad(Dictionary<long, CacheEntry<PriceRule>> collection)
		{
			lock(collection)
			{
				// Reloads when nothing is cached or the one-minute window has passed, replacing
				// the whole dictionary with the rows from PriceRule.GetAll.
				if (collection.Count == 0 || CheckFullRefreshNotNeeded() == false)
				{
					collection.Clear();
					foreach (PriceRule dbItem in PriceRule.GetAll())
					{
						collection[dbItem.Id] = new CacheEntry<PriceRule>(dbItem, true);
					}
					// Only a reload stamps the refresh time, so repeated calls do not keep the
					// cache valid.
					SetFullRefreshTime(DateTime.Now);
				}
			}
		}

		/// <summary>
		/// The first call only records the database name; later calls empty the cache when the
		/// configured database differs, so rules from two databases never mix.
		/// </summary>
		private void VerifyCacheTarget(Dictionary<long, CacheEntry<PriceRule>> collection)
		{
			string currentDb = BusinessDomain.AppConfiguration.DbDatabase;
			if (String.IsNullOrEmpty(this.databaseName))
			{
				this.databaseName = currentDb;
			}
			else if (this.databaseName != currentDb)
			{
				collection.Clear();
				this.databaseName = currentDb;
			}
		}

		private void CheckCollectionClearRequest(Dictionary<long, CacheEntry<PriceRule>> collection)
		{
			lock (collection)
			{
				if (collection.Count == 0)
					return;

				// Clears when a deferred ClearRequest left the flag set or when the refresh
				// checker reports a change; an empty cache returns early and leaves the flag as it
				// is.
				if (GetFullRefreshCleared() == false && GetRefreshChecker().CheckCollectionChanged() == false)
					return;

				collection.Clear();
				SetFullRefreshCleared(false);
			}
		}

		/// <summary>
		/// While the cache is fresh, clearing is deferred by setting the flag, which the next
		/// CheckCollectionClearRequest acts on; otherwise the entries are dropped at once.
		/// </summary>
		public void ClearRequest(bool collectionChanged)
		{
			var collection = GetCollection();
			// The change flag is set even while nothing is cached, so other sessions still drop
			// their copies.
			if (collectionChanged)
			{
				GetRefreshChecker().SetCollectionHasChanged();
			}
			if (collection.Count == 0)
			{
				return;
			}
			lock (collection)
			{
				if (CheckFullRefreshNotNeeded())
				{
					SetFullRefreshCleared(true);
				}
				else
				{
					collection.Clear();
					SetFullRefreshCleared(false);
				}
			}
		}

		public override string ToString()
		{
			var collection = GetCollection();
			// Reports the entry count, the keys of entries with a null value, the refresh stamp or
			// a placeholder when it is missing, and whether the cache is fresh.
			return String.Format(StringTable.GetString2(-1981831540), collection.Count, String.Join(StringTable.GetString2(-1981903788), collection.Where(delegate (KeyValuePair<long, CacheEntry<PriceRule>> entry) { return entry.Value == null; }).Select(delegate (KeyValuePair<long, CacheEntry<PriceRule>> entry) { return StringTable.GetString2(-1981831458) + entry.Key.ToString(); }).ToArray()), GetFullRefreshTime() == null ? StringTable.GetString2(-1981831642) : GetFullRefreshTime().Value.ToString(StringTable.GetString2(-1981917807)), CheckFullRefreshNotNeeded());
		}

		public void Remove(long id)
		{
			var collection = GetCollection();
			// Searches by the cached entity's own Id rather than by key, and returns right after
			// removing so the enumeration does not continue over the changed dictionary.
			lock (collection) foreach (var entry in collection)
			{
				var entity = entry.Value.Entity;
				if (entity != null && entity.Id == id)
				{
					collection.Remove(entry.Key);
					return;
				}
			}
		}
	}


	/// <summary>
	/// Caches the properties of many entities: each outer key is an owning entity id, whose entry
	/// holds that entity's properties keyed by property id.
	/// </summary>
	public class CachePropertyCollection<T> where T : class, ICacheableProperty<T>, new()
	{
		public CachePropertyCollection()
		{
			// Using the type name gives each property type its own stamp, flag and refresh checker
			// in the shared context.
			this.CacheKey = typeof(T).Name;
		}

		private readonly string CacheKey;
		private string databaseName;
		private readonly TimeSpan cacheRefreshInterval = new TimeSpan(0, 1, 0);
		/// <summary>
		/// A blank instance used only to call the loading methods GetAllPropertiesById and
		/// GetAllProperties.
		/// </summary>
		private readonly T refItem = new T();

		private bool CheckFullRefreshNotNeeded()
		{
			DateTime? fullRefreshTime = GetFullRefreshTime();
			if (fullRefreshTime == null)
			{
				return false;
			}
			return (fullRefreshTime.Value.Add(cacheRefreshInterval) > DateTime.Now);
		}

		private DateTime? GetFullRefreshTime()
		{
			return (DateTime?)DataCachingContext.Current.GetObject<object>(StringTable.GetString2(-1981831516) + CacheKey);
		}

		private void SetFullRefreshTime(DateTime? value)
		{
			DataCachingContext.Current.SetObject<object>(StringTable.GetString2(-1981831516) + CacheKey, value);
		}

		private bool GetFullRefreshCleared()
		{
			return (bool)(DataCachingContext.Current.GetObject<object>(StringTable.GetString2(-1981831503) + CacheKey) ?? false);
		}

		private void SetFullRefreshCleared(bool value)
		{
			DataCachingContext.Current.SetObject<object>(StringTable.GetString2(-1981831503) + CacheKey, value);
		}

		private CacheRefreshChecker GetRefreshChecker()
		{
			return DataCachingContext.Current.GetCacheRefreshChecker(CacheKey);
		}

		private Dictionary<long, CacheEntry<Dictionary<long, T>>> GetCollection()
		{
			return DataCachingContext.Current.GetCollection<long, Dictionary<long, T>>();
		}

		/// <summary>
		/// Returns null for a null list. For saved properties, a pending clear and the change
		/// signal come first, then column managers adjust field lengths; the merge into the cache
		/// happens under the lock.
		/// </summary>
		public List<T> Set(List<T> ent, bool entitySaved)
		{
			if (ent == null)
				return null;

			var collection = GetCollection();

			if (entitySaved)
			{
				CheckCollectionClearRequest(collection);
				GetRefreshChecker().SetCollectionHasChanged();

				foreach (DbColumnManager mgr in DataProvider.GetDBManagers(typeof(T)))
					mgr.CorrectMaxLength(ent);
			}
			lock (collection)
			{
				foreach (T prop in ent)
				{
					CacheEntry<Dictionary<long, T>> cachedProperties;
					Dictionary<long, T> props;
					// For example, properties 1 and 2 with EntityId 5 give entry 5 holding {1, 2};
					// a later property 3 for entity 5 is added to the same inner dictionary, and
					// an entry whose dictionary is null is replaced.
					if (collection.TryGetValue(prop.EntityId, out cachedProperties) && (props = cachedProperties.Entity) != null)
						props[prop.Id] = prop;
					else
						collection[prop.EntityId] = new CacheEntry<Dictionary<long, T>>(new Dictionary<long, T> { { prop.Id, prop } }, false);
				}
			}
			return ent;
		}

		/// <summary>
		/// Returns copies, never the cached objects. A cached entry with a null dictionary is
		/// removed and treated as a miss.
		/// </summary>
		public List<T> Get(long entityId)
		{
			var collection = GetCollection();

			lock (collection)
			{
				VerifyCacheTarget(collection);
				CheckCollectionClearRequest(collection);
				CacheEntry<Dictionary<long, T>> cached;
				if (collection.TryGetValue(entityId, out cached))
				{
					Dictionary<long, T> props = cached.Entity;
					if (props != null)
						return props.Select(v => (T)((ICloneable)v.Value).Clone()).ToList();
					collection.Remove(entityId);
				}
			}
			// While a full load is still fresh, a miss is answered with an empty list and the
			// database is not queried.
			if (CheckFullRefreshNotNeeded())
			{
				return new List<T>();
			}
			List<T> dbList = refItem.GetAllPropertiesById(entityId);
			if (dbList == null)
			{
				return new List<T>();
			}
			// Caching with entitySaved false stores the rows without signalling a change to
			// others.
			Set(dbList, false);
			return dbList.Select(v => (T)((ICloneable)v).Clone()).ToList();
		}

		/// <summary>
		/// Clears the cache before calling GetAllProperties on refItem and then stamps the load
		/// time; the cache is left as it is while a recent load is still fresh.
		/// </summary>
		public void EnsureCompleteLoad()
		{
			var collection = GetCollection();
			lock (collection)
			{
				VerifyCacheTarget(collection);
				CheckCollectionClearRequest(collection);
				if (collection.Count == 0 || CheckFullRefreshNotNeeded() == false)
				{
					collection.Clear();
					refItem.GetAllProperties();
					SetFullRefreshTime(DateTime.Now);
				}
			}
		}

		private void VerifyCacheTarget(Dictionary<long, CacheEntry<Dictionary<long, T>>> collection)
		{
			string currentDb = BusinessDomain.AppConfiguration.DbDatabase;
			if (String.IsNullOrEmpty(this.databaseName))
			{
				this.databaseName = currentDb;
			}
			else if (this.databaseName != currentDb)
			{
				collection.Clear();
				this.databaseName = currentDb;
			}
		}

		private void CheckCollectionClearRequest(Dictionary<long, CacheEntry<Dictionary<long, T>>> collection)
		{
			lock (collection)
			{
				// Unlike the price-rule version, nothing is cleared while the cache is fresh, so a
				// deferred ClearRequest waits until the minute has passed.
				if (collection.Count == 0 || CheckFullRefreshNotNeeded())
				{
					return;
				}
				DateTime? lastRefreshTime = GetFullRefreshTime();
				// On the first check after expiry, every entry gets RemoveHardRef and the stamp is
				// reset to null, so this step runs once per expired window.
				if (lastRefreshTime != null)
				{
					foreach (var cachedEntries in collection)
					{
						cachedEntries.Value.RemoveHardRef();
					}
					lastRefreshTime = null;
					SetFullRefreshTime(lastRefreshTime);
				}

				// Then the cache is emptied only if a clear was deferred or the refresh checker
				// reports a change.
				if (GetFullRefreshCleared() == false && GetRefreshChecker().CheckCollectionChanged() == false)
				{
					return;
				}

				collection.Clear();
				SetFullRefreshCleared(false);
			}
		}

		/// <summary>
		/// Behaves like the price-rule ClearRequest: defer by flag while fresh, otherwise clear
		/// now.
		/// </summary>
		public void ClearRequest(bool collectionChanged)
		{
			var collection = GetCollection();
			if (collectionChanged)
			{
				GetRefreshChecker().SetCollectionHasChanged();
			}
			if (collection.Count == 0)
			{
				return;
			}
			lock (collection)
			{
				if (CheckFullRefreshNotNeeded())
				{
					SetFullRefreshCleared(true);
				}
				else
				{
					collection.Clear();
					SetFullRefreshCleared(false);
				}
			}
		}

		public void Remove(long id, bool entityRemoved)
		{
			var collection = GetCollection();
			// With nothing cached, it returns before signalling, so entityRemoved has no effect on
			// an empty cache.
			if (collection.Count == 0)
			{
				return;
			}
			if (entityRemoved)
			{
				GetRefreshChecker().SetCollectionHasChanged();
			}
			lock (collection)
			{
				collection.ForEach(delegate (KeyValuePair<long, CacheEntry<Dictionary<long, T>>> kv)
				{
					// Removes property id from every entity's dictionary, skipping entries whose
					// dictionary is null.
					kv.Value.Entity?.Remove(id);
				});
			}
		}

		public void Clear()
		{
			var collection = GetCollection();
			lock (collection)
			{
				collection.Clear();
				// Resetting the stamp to null makes the cache stale, so the next
				// EnsureCompleteLoad reloads and Get queries the database on a miss.
				SetFullRefreshTime(null);
			}
		}

		public override string ToString()
		{
			var collection = GetCollection();
			// Gives the same summary as the price-rule ToString, for this property type's cache.
			return String.Format(StringTable.GetString2(-1981831540), collection.Count, String.Join(StringTable.GetString2(-1981903788), collection.Where(delegate (KeyValuePair<long, CacheEntry<Dictionary<long, T>>> entry) { return entry.Value == null; }).Select(delegate (KeyValuePair<long, CacheEntry<Dictionary<long, T>>> entry) { return StringTable.GetString2(-1981831458) + entry.Key.ToString(); }).ToArray()), GetFullRefreshTime() == null ? StringTable.GetString2(-1981831642) : GetFullRefreshTime().Value.ToString(StringTable.GetString2(-1981917807)), CheckFullRefreshNotNeeded());
		}
	}
}
