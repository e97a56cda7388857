/*
 * Caches entities of one type by Id, keeping the dictionary, a last-refresh time and a
 * must-refresh flag in DataCachingContext.Current under keys built from the type name. Each lookup
 * locks the dictionary, clears it if the active database name changed, then applies the refresh
 * rules, scans the cache and returns a Clone of the hit. On a miss it loads from the database
 * through a blank T and stores the result with Set. EnsureCompleteLoad loads every entity with a
 * hard reference and stamps the time. For one minute after that, changes are applied in place or
 * deferred; afterwards hard references are dropped, and the cache is cleared if a change was
 * requested or reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
	public partial class CacheEntityCollection<T> where T : class, ICacheableEntity<T>, new()
	{
		/// <summary>
		/// Holds typeof(T).Name, which prefixes every per-type key in the caching context, so two
		/// entity types with the same simple name would share those keys.
		/// </summary>
		protected readonly string objectKey;

		/// <summary>
		/// Database attivo (BusinessDomain.AppConfiguration.DbDatabase) a cui si riferisce la cache; se cambia la cache viene invalidata.
		/// </summary>
		private string activeDbDatabase;
		/// <summary>
		/// Raised by DoClear, by Clear() and by Clear(ids) outside the refresh window; except in
		/// Clear(), handlers run while the dictionary lock is held.
		/// </summary>
		public event EventHandler Cleared;

		/// <summary>
		/// Window after a complete load during which the cache counts as fresh: one minute.
		/// </summary>
		static readonly TimeSpan cacheRefreshTimeout = new TimeSpan(0, 1, 0);

		/// <summary>
		/// Blank instance used only to call the database loaders such as GetEntityById; it is never
		/// put in the cache.
		/// </summary>
		readonly T empty = new T();
		// Entità base del catalog
		readonly ICatalogCacheableEntity<T> emptyWithCatalog = new T() as ICatalogCacheableEntity<T>;
		// Entità che gestiscono una seconda key
		readonly IVariableEntity<T> emptyWithSecondKey = new T() as IVariableEntity<T>;
		/// <summary>
		/// These casts give null when T does not implement the interface, and each loader choice
		/// below tests for that null.
		/// </summary>
		readonly ICatalogVariableEntity<T> emptyWithSecondKeyAndCatalog = new T() as ICatalogVariableEntity<T>;

		/// <summary>
		/// When null, EnsureByIds does nothing.
		/// </summary>
		readonly IGroupGetEntity<T> EmptyWithGetMany = new T() as IGroupGetEntity<T>;

		public CacheEntityCollection()
		{
			this.objectKey = typeof(T).Name;
		}

		/// <summary>
		/// Example: a load at 10:00:00 is recent until 10:00:59 and not at 10:01:00; with no stamp
		/// the result is false. Uses local DateTime.Now.
		/// </summary>
		private Boolean IsLastRefreshRecent()
		{
			DateTime? lastRefresh = this.GetLastRefresh();
			if (lastRefresh.HasValue)
				return (lastRefresh.Value.Add(cacheRefreshTimeout) > DateTime.Now);
			else
				return false;
		}

		private DateTime? GetLastRefresh()
		{
			// Stored boxed; gives null before the first complete load and after a reset.
			return (DateTime?)DataCachingContext.Current.GetObject<Object>(@"_ColLastRefresh_" + this.objectKey);
		}

		private void SetLastRefresh(DateTime? value)
		{
			DataCachingContext.Current.SetObject<Object>(@"_ColLastRefresh_" + this.objectKey, value);
		}

		private Boolean GetMustRefresh()
		{
			// A flag that was never stored reads as false.
			return (Boolean)(DataCachingContext.Current.GetObject<Object>(@"_ColMustRefresh_" + this.objectKey) ?? false);
		}

		private void SetMustRefresh(Boolean value)
		{
			DataCachingContext.Current.SetObject<Object>(@"_ColMustRefresh_" + this.objectKey, value);
		}

		private CacheRefreshChecker GetCacheRefreshChecker()
		{
			return DataCachingContext.Current.GetCacheRefreshChecker(this.objectKey);
		}

		/// <summary>
		/// Each call returns the dictionary from the current caching context, and that instance
		/// also serves as the lock for every method here.
		/// </summary>
		public Dictionary<Int64, CacheEntry<T>> Collection
		{
			get
			{
				return DataCachingContext.Current.GetCollection<Int64, T>();
			}
		}

		/// <summary>
		/// Null input returns null with no change.
		/// </summary>
		public virtual T Set(T ent, Boolean entitySaved = false)
		{
			if (ent == null)
				return (T)null;

			Dictionary<Int64, CacheEntry<T>> collection = this.Collection;

			if (entitySaved)
			{
				// When the entity comes from a save, the refresh rules run first and the change is
				// signalled to the refresh checker. Each column manager then applies
				// CorrectMaxLength to the entity before it is stored.
				this.DatabaseCheckCacheRefreshStatus(collection);
				this.GetCacheRefreshChecker().SetCollectionHasChanged();
				foreach (DbColumnManager manager in DataProvider.GetDBManagers(typeof(T)))
				{
					manager.CorrectMaxLength(ent);
				}
			}

			lock (collection)
			{
				// A replaced entry keeps the HasHardRef value of the old one, so an entity loaded
				// by EnsureCompleteLoad stays held after an update.
				if (collection.TryGetValue(ent.Id, out var old))
				{
					collection[ent.Id] = new CacheEntry<T>(ent, old.HasHardRef);
				}
				else
				{
					collection[ent.Id] = new CacheEntry<T>(ent);
				}
			}
			return ent;
		}

		/// <summary>
		/// Order inside the lock: database check, refresh rules, then lookup. The database load on
		/// a miss runs outside the lock.
		/// </summary>
		public T GetById(Int64 id)
		{
			Dictionary<Int64, CacheEntry<T>> collection = this.Collection;

			lock (collection)
			{
				this.DatabaseCheckingHasChanged(collection);
				this.DatabaseCheckCacheRefreshStatus(collection);

				// An entry whose Entity is null is dropped and treated as a miss.
				if (collection.TryGetValue(id, out var entry))
				{
					T ent = entry.Entity;
					if (ent != null)
						return (T)ent.Clone();
					else
						collection.Remove(id);
				}
			}

			// Se sono qui non ho il dato in cache idetirizzato
			T res = empty.GetEntityById(id); // Ricarico da dB
			// Ids the database does not return are not cached, so each later call queries again.
			if (res == null)
				return (T)null;

			this.Set(res);
			return (T)res.Clone();
		}

		public void EnsureByIds(params Int64[] ids)
		{
			// Returns at once when no ids are given or when T cannot load many entities in one
			// call.
			if (ids.Length == 0 || this.EmptyWithGetMany == null)
				return;

			Dictionary<Int64, CacheEntry<T>> collection = this.Collection;

			List<Int64> missingIds = new List<long>();

			lock (collection)
			{
				this.DatabaseCheckingHasChanged(collection);
				this.DatabaseCheckCacheRefreshStatus(collection);

				foreach (Int64 id in ids)
				{
					// An id counts as missing when it has no entry or its entry has a null Entity;
					// the second kind of entry is also removed.
					if (collection.TryGetValue(id, out var entry))
					{
						if (entry.Entity != null)
							continue;

						collection.Remove(id);
					}
					missingIds.Add(id);
				}
			}

			if(missingIds.Count > 0)
			{
				// Se sono qui non ho i dati in cache idetirizzati
				T[] results = this.EmptyWithGetMany.GetEntitiesById(missingIds.ToArray()); // Ricarico da dB
				foreach(T res in results)
					this.Set(res);
			}
		}

		/// <param name="forOperationType">E' OperationType.WholeSale se viene passata la Opzione ricerca variabile rinunciando al controllo effettivo</param>
		public T GetByCode(String code, OperationType forOperationType = OperationType.WholeSale)
		{
			// Blank or whitespace codes return null without touching the cache.
			if (String.IsNullOrWhiteSpace(code))
				return (T)null;

			Dictionary<Int64, CacheEntry<T>> collection = Collection;

			lock (collection)
			{
				this.DatabaseCheckingHasChanged(collection);
				this.DatabaseCheckCacheRefreshStatus(collection);

				// Linear scan. Variable entities decide the match through CodeMatches; others
				// compare Code ordinally, ignoring case.
				KeyValuePair<Int64, CacheEntry<T>> keyEntryPair = collection.FirstOrDefault(k =>
				{
					T candidate = k.Value.Entity;
					if (candidate == null)
						return false;
					if (candidate is IVariableEntity<T> variable)
						return variable.CodeMatches(code, forOperationType);
					return String.Compare(candidate.Code, code, StringComparison.OrdinalIgnoreCase) == 0;
				});
				// FirstOrDefault yields a pair with Key 0 on no match, so an entity cached under
				// Id 0 is never found here.
				if (keyEntryPair.Key != 0)
				{
					CacheEntry<T> entry = keyEntryPair.Value;
					T ent = entry.Entity;
					if (ent != null)
						return (T)ent.Clone();
					else
						collection.Remove(keyEntryPair.Key);

				}
			}

			// Entities with a second key get the operation type passed to their loader; others
			// load by code alone.
			T ret = this.emptyWithSecondKey != null ? this.emptyWithSecondKey.GetEntityByCode(code, forOperationType) : this.empty.GetEntityByCode(code);
			if (ret == null)
				return (T)null;

			this.Set(ret);
			return (T)ret.Clone();
		}

		/// <param name="forOperationType">E' OperationType.WholeSale se viene passata la Opzione ricerca variabile rinunciando al controllo effettivo</param>
		public T GetByName(String name, OperationType forOperationType = OperationType.WholeSale)
		{
			// Same flow as GetByCode, matching on Name through NameMatches or an ordinal,
			// case-insensitive comparison.
			if (String.IsNullOrWhiteSpace(name))
				return (T)null;

			Dictionary<Int64, CacheEntry<T>> collection = Collection;

			lock (collection)
			{
				this.DatabaseCheckingHasChanged(collection);
				this.DatabaseCheckCacheRefreshStatus(collection);

				KeyValuePair<Int64, CacheEntry<T>> keyEntryPair =
					collection.FirstOrDefault(k =>
					{
						T candidate = k.Value.Entity;
						if (candidate == null)
							return false;
						if (candidate is IVariableEntity<T> variable)
							return variable.NameMatches(name, forOperationType);
						return String.Compare(candidate.Name, name, StringComparison.OrdinalIgnoreCase) == 0;
					});

				if (keyEntryPair.Key != 0)
				{
					CacheEntry<T> entry = keyEntryPair.Value;
					T ent = entry.Entity;
					if (ent != null)
						return (T)ent.Clone();
					else
						collection.Remove(keyEntryPair.Key);
				}
			}

			T ret = this.emptyWithSecondKey != null ? this.emptyWithSecondKey.GetEntityByName(name, forOperationType) : this.empty.GetEntityByName(name);
			if (ret == null)
				return (T)null;

			this.Set(ret);
			return (T)ret.Clone();
		}

		/// <param name="forOperationType">E' OperationType.WholeSale se viene passata la Opzione ricerca variabile rinunciando al controllo effettivo</param>
		public T GetByCatalog(String catalog, OperationType forOperationType = OperationType.WholeSale)
		{
			// Same flow as GetByCode, but a plain entity matches if any of Catalog, Catalog2 or
			// Catalog3 equals the value, ignoring case.
			if (String.IsNullOrWhiteSpace(catalog))
				return (T)null;

			Dictionary<Int64, CacheEntry<T>> collection = Collection;
			T ent = (T)null;

			lock (collection)
			{
				this.DatabaseCheckingHasChanged(collection);
				this.DatabaseCheckCacheRefreshStatus(collection);

				KeyValuePair<Int64, CacheEntry<T>> keyEntryPair =
					collection.FirstOrDefault(k =>
					{
						// Entities without catalog fields never match.
						ICatalogCacheableEntity<T> candidate = k.Value.Entity as ICatalogCacheableEntity<T>;
						if (candidate == null)
							return false;
						if (candidate is ICatalogVariableEntity<T> variable)
							return variable.CatalogMatches(catalog, forOperationType);
						return String.Compare(candidate.Catalog, catalog, StringComparison.OrdinalIgnoreCase) == 0
							|| String.Compare(candidate.Catalog2, catalog, StringComparison.OrdinalIgnoreCase) == 0
							|| String.Compare(candidate.Catalog3, catalog, StringComparison.OrdinalIgnoreCase) == 0;
					});

				if (keyEntryPair.Key != 0)
				{
					CacheEntry<T> entry = keyEntryPair.Value;
					ent = entry.Entity;
					if (ent != null)
						return (T)ent.Clone();
					else
						collection.Remove(keyEntryPair.Key);
				}
			}

			// Tries the variable-catalog loader first and the plain catalog loader only if that
			// found nothing. If T implements neither, the result is null.
			if (this.emptyWithSecondKeyAndCatalog != null)
			{
				ent = this.emptyWithSecondKeyAndCatalog.GetEntityByCatalog(catalog, forOperationType);
			}

			if (ent == null && this.emptyWithCatalog != null)
			{
				ent = this.emptyWithCatalog.GetEntityByCatalog(catalog);
			}

			if (ent == null)
				return (T)null;

			this.Set(ent);
			return (T)ent.Clone();
		}

		public void EnsureCompleteLoad()
		{
			Dictionary<Int64, CacheEntry<T>> collection = Collection;

			lock (collection)
			{
				this.DatabaseCheckingHasChanged(collection);
				this.DatabaseCheckCacheRefreshStatus(collection);

				// Reloads when the cache is empty or the last load is over a minute old. For
				// example, a call 30 s after a load returns without querying.
				if (collection.Count == 0 || !this.IsLastRefreshRecent())
				{
					// Non è previsto il caricamento con più db dati
					this.DoClear(collection);
					
					// Entries from a complete load carry a hard reference.
					foreach(T ent in this.empty.GetAllEntities())
						collection[ent.Id] = new CacheEntry<T>(ent, true);
					
					// The timestamp is renewed only on a reload, so repeated calls do not
					// keep the window open.
					this.SetLastRefresh(DateTime.Now);
				}
			}
		}

		/// <summary>
		/// Verifica il database attivo definito in BusinessDomain.AppConfiguration.DbDatabase: se non ancora impostato viene memorizzato, se cambia viene invalidata la cache.
		/// </summary>
		private void DatabaseCheckingHasChanged(Dictionary<Int64, CacheEntry<T>> collection)
		{
			// The first call only records the database name. Later, a different name clears the
			// cache. The name is kept per instance, while the dictionary lives in the caching
			// context.
			String dbDatabaseActive = BusinessDomain.AppConfiguration.DbDatabase;

			if (String.IsNullOrEmpty(this.activeDbDatabase))
			{
				this.activeDbDatabase = dbDatabaseActive;
			}
			else if (this.activeDbDatabase != dbDatabaseActive)
			{
				this.DoClear(collection);
				this.activeDbDatabase = dbDatabaseActive;
			}
		}

		/// <summary>
		/// Does nothing on an empty cache or inside the refresh window. On the first call after the
		/// window ends, it drops every hard reference and resets the stamp to null, so this step
		/// runs once per load.
		/// </summary>
		private void DatabaseCheckCacheRefreshStatus(Dictionary<Int64, CacheEntry<T>> collection)
		{
			lock (collection)
			{
				if (collection.Count == 0 || this.IsLastRefreshRecent())
					return;

				DateTime? lastRefresh = this.GetLastRefresh();
				if (lastRefresh != null)
				{
					foreach (KeyValuePair<Int64, CacheEntry<T>> k in collection)
					{
						k.Value.RemoveHardRef();
					}
					lastRefresh = null;
					this.SetLastRefresh(lastRefresh);
				}

				// The cache is then cleared only if a clear was deferred or the refresh checker
				// reports a change.
				if (!this.GetMustRefresh() && !this.GetCacheRefreshChecker().CheckCollectionChanged())
					return;

				DoClear(collection);
				this.SetMustRefresh(false);
			}
		}

		/// <summary>
		/// Segna la cache come da ricaricare da database
		/// </summary>
		/// <param name="collectionChanged">La collezione a fronte della cancellazione o modifica di un elemento potrebbe cambiare, tale parametro segnala tali evenienze</param>
		public void ClearRequest(Boolean collectionChanged)
		{
			// Marks the collection as changed when asked. Inside the window it only sets
			// MustRefresh, and the clear happens on the first access after the window ends;
			// outside the window it clears now.
			Dictionary<Int64, CacheEntry<T>> collection = this.Collection;

			if (collectionChanged)
				this.GetCacheRefreshChecker().SetCollectionHasChanged();

			// With nothing cached there is nothing to clear; the change is signalled all the same.
			if (collection.Count == 0)
				return;

			lock (collection)
			{
				if (this.IsLastRefreshRecent())
				{
					this.SetMustRefresh(true);
				}
				else
				{
					this.DoClear(collection);
					this.SetMustRefresh(false);
				}
			}
		}

		/// <summary>
		/// Rimuove dalla collezione tutti gli elementi con specificate chiavi univoche primaria e preleva la nuova versione dal database
		/// </summary>
		/// <param name="ids">Chiavi univoche primarie degli elementi</param>
		public virtual void Clear(IEnumerable<Int64> ids)
		{
			// An empty cache returns before any change is signalled.
			Dictionary<Int64, CacheEntry<T>> collection = Collection;

			if (collection.Count == 0)
				return;

			this.GetCacheRefreshChecker().SetCollectionHasChanged();

			lock (collection)
			{
				// Inside the window each id is reloaded from the database with a hard reference,
				// and ids no longer found are removed. Outside it they are only removed.
				if (this.IsLastRefreshRecent())
				{
					foreach (Int64 id in ids)
					{
						T ent = this.empty.GetEntityById(id);
						if (ent != null)
							collection[id] = new CacheEntry<T>(ent, true);
						else
							collection.Remove(id);
					}
				}
				else
				{
					foreach (Int64 id in ids)
					{
						collection.Remove(id);
					}
					if (this.Cleared != null)
						this.Cleared(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// NullEntities lists ids whose CacheEntry itself is null. The last field shows the result
		/// of IsLastRefreshRecent.
		/// </summary>
		public override String ToString()
		{
			Dictionary<Int64, CacheEntry<T>> collection = this.Collection;

			return String.Format(@"CollectionCount: {0}, NullEntities: [{1}], LastRefresh: {2}, RefreshScheduled: {3}"
				, collection.Count
				, String.Join(@", ", collection.Where(k => k.Value == null).Select(k => @"id:" + k.Key.ToString()).ToArray())
				, this.GetLastRefresh()?.ToString(@"yyyy-MM-dd HH:mm:ss.fffff") ?? @""
				, this.IsLastRefreshRecent());
		}

		/// <summary>
		/// Leaves the last-refresh stamp unchanged. Callers hold the lock, except the call made
		/// from DatabaseCheckingHasChanged.
		/// </summary>
		protected virtual void DoClear(Dictionary<Int64, CacheEntry<T>> collection)
		{
			collection.Clear();
			this.Cleared?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// The change is signalled even if the id is not cached.
		/// </summary>
		public virtual void Remove(Int64 id)
		{
			this.GetCacheRefreshChecker().SetCollectionHasChanged();
			Dictionary<Int64, CacheEntry<T>> collection = this.Collection;
			lock (collection)
			{
				collection.Remove(id);
			}
		}

		/// <summary>
		/// Also resets the stamp, so the next EnsureCompleteLoad reloads. Cleared is raised after
		/// the lock is released.
		/// </summary>
		public virtual void Clear()
		{
			Dictionary<Int64, CacheEntry<T>> collection = this.Collection;
			lock (collection)
			{
				collection.Clear();
				this.SetLastRefresh(null);
			}
			this.Cleared?.Invoke(this, EventArgs.Empty);
		}
	}
}
