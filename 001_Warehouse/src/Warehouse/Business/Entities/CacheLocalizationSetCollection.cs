using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
	/// <summary>
	/// przechowuje słowniki w pamięci
	/// </summary>
	public class CacheLocalizationSetCollection
	{
		/// <summary>
		/// Key under which the refresh checker for this cache is registered in the shared caching
		/// context.
		/// </summary>
		private readonly string _listKey = null;
		/// <summary>
		/// Database name seen on first use; null or empty means nothing has been registered yet, so
		/// the first call only records it.
		/// </summary>
		private string _registeredDatabase = null;

		public CacheLocalizationSetCollection()
		{
			_listKey = "C_LocalizationSet";
		}

		/// <summary>
		/// obiekt pozwalający określić czy obiekt zmienił się w bazie i konieczne jest jego ponowne pobranie
		/// </summary>
		private CacheRefreshChecker GetCacheRefreshChecker()
		{
			return DataCachingContext.Current.GetCacheRefreshChecker (_listKey);
		}

		/// <summary>
		/// Pobiera kolekcję obiektów tłumaczeń w pamięci
		/// </summary>
		private Dictionary <Tuple<string, long>, CacheEntry <LocalizationSet>> GetAll()
		{
			return DataCachingContext.Current.GetCollection <Tuple <string, long>, LocalizationSet>();
		}

		/// <summary>
		/// zwraca obiekt tłumaczeń dla wybranej tabeli i id
		/// </summary>
		public LocalizationSet GetForEntity <T>(long tableId) 
		{
			var tableName = LocalizationSet.GetTableName <T>();

			var items = GetAll();
			// Clearing, lookup and removal share one lock on the shared dictionary so another
			// thread cannot clear it between the checks and the read.
			lock (items) {
				ClearCacheForNewDatabase (items);
				ClearCacheIfCollectionChanged (items);

				var key = new Tuple <string, long>(tableName, tableId);
				CacheEntry <LocalizationSet> wrapper;
				if (items.TryGetValue (key, out wrapper)) {
					var ent = wrapper.Entity;
					if (ent != null) {
						return ent;
					}
					// An entry whose entity is null counts as a miss: it is dropped and the set is
					// read from the database again.
					items.Remove (key);
				}
			}
			// The database read runs outside the lock, so two threads may both load the same key;
			// the later write simply wins.
			var item = LocalizationSet.GetForEntity (tableName, tableId);
			// zapisz w cache - na wypadek jeżeli nie został umieszczony
			SetForEntity (tableName, tableId, item, false);
			return item;
		}

		/// <summary>
		/// Zapisuje dane w pamięci.
		/// entitySaved == true oznacza zapisanie danych do bazy danych w tej sesji
		/// </summary>
		public void SetForEntity (string table, long tableId, LocalizationSet value, bool entitySaved)
		{
			var items = GetAll();
			lock (items) {
				ClearCacheForNewDatabase (items);
				ClearCacheIfCollectionChanged (items);
				if (entitySaved) {
					// Only a save made in this session raises the changed flag, so other sessions
					// drop their copies.
					GetCacheRefreshChecker().SetCollectionHasChanged();
				}
				// Overwrites any existing entry; a null value is stored too, and the next
				// GetForEntity then reloads it.
				items [new Tuple <string, long>(table, tableId)] = new CacheEntry <LocalizationSet>(value, true, null);
			}
		}

		/// <summary>
		/// Czyści element określony dla danej tabeli
		/// </summary>		
		public void ClearForEntity (string table, long tableId)
		{
			var items = GetAll();
			lock (items) {
				ClearCacheForNewDatabase (items);
				ClearCacheIfCollectionChanged (items);
				items.Remove (new Tuple <string, long>(table, tableId));
			}
		}

		/// <summary>
		/// Gdy zmieniła się baza danych, to czyści cash, bo jest nieaktualny
		/// </summary>
		private void ClearCacheForNewDatabase(Dictionary <Tuple <string, long>, CacheEntry <LocalizationSet>> items)
		{
			var currentdatabase = BusinessDomain.AppConfiguration.DbDatabase;
			// The first call only remembers the current database and never clears anything.
			if (string.IsNullOrEmpty (_registeredDatabase)) {
				_registeredDatabase = currentdatabase;
				return;
			}
			if (_registeredDatabase != currentdatabase) {
				items.Clear();
				_registeredDatabase = currentdatabase;
			}
		}

		/// <summary>
		/// sprawdź czy właczyć obiekt zmienił się w bazie danych, jeżeli tak, to usuń go z pamięci
		/// </summary>
		private void ClearCacheIfCollectionChanged(Dictionary <Tuple <string, long>, CacheEntry <LocalizationSet>> items)
		{
			// jest pusty? Kiprzy czyść
			lock (items) {
				// An empty cache has nothing to drop, so the refresh checker is not asked.
				if (items.Count == 0) {
					return;
				}
				if (GetCacheRefreshChecker().CheckCollectionChanged()) {
					// kolekcja się zmieniła, punkt serwisowy już ustawił następnym razem sprawdzanie
					items.Clear();
				}
			}
		}

		/// <summary>
		/// Czyści cash podaje sie parametr czy od razu generować zmianę kolekcji
		/// </summary>
		public void Clear(bool collectionChanged)
		{
			var items = GetAll();
			// The change is signalled even when this cache is empty, so other sessions drop their
			// copies.
			if (collectionChanged) {
				GetCacheRefreshChecker().SetCollectionHasChanged();
			}
			if (items.Count == 0) {
				return;
			}
			// jest pusty? Kiprzy czyść
			lock (items) {
				items.Clear();
			}
		}

		/// <summary>
		/// zwraca opis obiektu
		/// </summary>
		public override string ToString()
		{
			var items = GetAll();
			return string.Format(
				"C_LocalizationSet: records={0}, <{1}>", 
				items.Count, 
				string.Join(", ", 
					items.Where (i => i.Value == null)
						.Select (i => "[" + i.Key)
						.ToArray()
					)
			);
		}
	}
}
