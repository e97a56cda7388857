using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Entities
{
	/// <summary>
	/// przechowuje słowników w pamięci
	/// </summary>
	public class CachePaymentAccountRulesCollection
	{
		private readonly string _listKey = null;
		private string _registeredDatabase = null;

		/// <summary>
		/// Cached rules count as current for one minute after the last fill.
		/// </summary>
		private readonly TimeSpan _refreshTime = new TimeSpan (0, 1, 0);

		public CachePaymentAccountRulesCollection()
		{
			_listKey = "C_PaymentAccountRule";
		}

		/// <summary>
		/// czy nastąpiło odświeżenie cah w ciągu ostatniej minuty, jeżeli nie to odśwież
		/// </summary>
		private bool GetAreCashedIsActual()
		{
			var cashed_time = GetLastCashedTime();
			if (cashed_time != null) {
				// czy ciągle aktualne
				return (cashed_time.Value.Add (_refreshTime) > DateTime.Now);
			}
			return false;
		}


		/// <summary>
		/// pobiera czas kiedy wykonano ostatnie odświeżenie
		/// </summary>
		private DateTime? GetLastCashedTime()
		{
			return
				(DateTime?)DataCachingContext.Current.GetObject <object>("LastCashedTime_" + _listKey);
		}

		/// <summary>
		/// ustaw czas kiedy wykonano ostatnie odświeżenie cash
		/// </summary>
		private void SetLastCashedTime(DateTime? value)
		{
			DataCachingContext.Current.SetObject <object>("LastCashedTime_" + _listKey, value);
		}

		/// <summary>
		/// czy zmieniły się dane w bazie od ostatniego razu
		/// </summary>
		private bool GetIsCashedRequest()
		{
			return
				(bool)(DataCachingContext.Current.GetObject <object>("IsCashedRequest_" + _listKey) ?? false);
		}

		/// <summary>
		/// ustaw flagę mówiącą o konieczności odświeżenia cahs
		/// </summary>
		private void SetIsCashedRequest(bool value)
		{
			DataCachingContext.Current.SetObject <object>("IsCashedRequest_" + _listKey, value);
		}

		/// <summary>
		/// obiekt pozwalający określić czy obiekt zmienił się w bazie i konieczne jest jego ponowne pobranie
		/// </summary>
		private CacheRefreshChecker GetCacheRefreshChecker()
		{
			return
				DataCachingContext.Current.GetCacheRefreshChecker(_listKey);
		}

		/// <summary>
		/// Pobiera kolekcję obiektów w pamięci
		/// </summary>
		private Dictionary <long, CacheEntry <PaymentAccountRule>> GetAll()
		{
			return DataCachingContext.Current.GetCollection <long, PaymentAccountRule>();
		}

		/// <summary>
		/// zapisuje w pamięci
		/// </summary>
		public PaymentAccountRule Set(PaymentAccountRule ent, bool entitySaved)
		{
			if (ent == null) {
				return null;
			}
			// przpisz zmiany do pamięci
			var items = GetAll();
			var key = ent.Id;
			lock (items) {
				if (entitySaved) {
					// Stale entries are dropped before the saved rule goes in, so it is not
					// cleared together with them.
					ClearCacheIfCollectionChanged (items);
					// wstaw informację mówiącą, że w bazie coś się zmieniło, żeby inni użytkownicy odświeżyli swoje cashe
					// nie trzeba ale na wszelki wypadek
					GetCacheRefreshChecker().SetCollectionHasChanged();
					// pobierz informacje dotyczące ograniczeń na tym obiekcie (max długości tekstów)
					var manager = Warehouse.Data.DataProvider.GetDBManagers (typeof(PaymentAccountRule));
					// popraw wartosci na megę pojemności
					foreach (var column in manager) {
						// Text values longer than their column are cut to the column length before
						// the rule is kept in memory.
						column.CorrectMaxLength (ent);
					}
				}
				// Both branches store the same entry; the rule is kept whether or not its id was
				// already cached.
				if (items.TryGetValue (key, out _)) {
					items [key] = new CacheEntry <PaymentAccountRule>(ent, true, null);
				}
				else {
					items [key] = new CacheEntry <PaymentAccountRule>(ent, true, null);
				}
			}
			return ent;
		}

		/// <summary>
		/// pobiera wszystkie elementy z pamięci
		/// </summary>
		/// <param name="clone">czy przekazywać kopię </param>
		public IManageableListModel <PaymentAccountRule> GetAll(bool clone)
		{
			var cashes = GetAll();

			lock (cashes) {
				ClearCacheForNewDatabase (cashes);
				ClearCacheIfCollectionChanged (cashes);
				// Dropping stale data must come before filling, otherwise the fill could be thrown
				// away at once.
				FillCashIfNeeded (cashes);

				if (clone) {
					// Entries are assumed to hold an entity; with clone the caller gets copies and
					// changing them leaves the cache as it is.
					return new BindingListModel <PaymentAccountRule>(cashes.Select (e => e.Value.Entity.Clone()), true);
				}
				else {
					return new BindingListModel <PaymentAccountRule>(cashes.Select (e => e.Value.Entity), true);
				}
			}
		}

		/// <summary>
		/// uzupełnij cash jeżeli go czyściłem
		/// </summary>
		private void FillCashIfNeeded(Dictionary <long, CacheEntry <PaymentAccountRule>> cashes)
		{
			lock (cashes) {
				// pobierz ponownie
				if (cashes.Count == 0 || !GetAreCashedIsActual()) {
					cashes.Clear();
					// tu pobiera a to działa wolno - musi pobierać kolekcję rozszerzoną z manager-a
					foreach (var item in PaymentAccountRule.GetAll()) {
						cashes [item.Id] = new CacheEntry <PaymentAccountRule>(item, true, null);
					}
				}
				// The time is set on every call, even without a reload, so each read pushes the
				// one-minute window forward.
				SetLastCashedTime (DateTime.Now);
			}
		}

		/// <summary>
		/// Gdy zmieniła się baza danych, to czyści cash, bo jest nieaktualny
		/// </summary>
		private void ClearCacheForNewDatabase(Dictionary <long, CacheEntry <PaymentAccountRule>> items)
		{
			var currentdatabase = BusinessDomain.AppConfiguration.DbDatabase;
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
		private void ClearCacheIfCollectionChanged(Dictionary <long, CacheEntry <PaymentAccountRule>> items)
		{
			lock (items) {
				if (items.Count == 0) {
					return; // nie ma co czyścić
				}
				// The list is cleared only when a clear was requested locally or the refresh
				// checker reports a change in the database.
				if (!GetIsCashedRequest() && !GetCacheRefreshChecker().CheckCollectionChanged()) {
					return; // nie było żądania i i nie ma zmian w bazie więc nie ma sensu się powtarzać z cleanupem
				}
				// kolekcja się zmieniła, punkt serwisowy już ustawił następnym razem sprawdzanie
				items.Clear();
				// The request is used up so the next read does not clear the list again.
				SetIsCashedRequest (false);
			}
		}

		/// <summary>
		/// Czyści dane u siebie i jeżeli ma to zasygnalizować innym serwerom do czyszczenia
		/// </summary>
		public void ClearRequest(bool collectionChanged)
		{
			var items = GetAll();
			if (collectionChanged) {
				GetCacheRefreshChecker().SetCollectionHasChanged();
			}
			if (items.Count == 0) {
				return;
			}
			// jest pusty? Kiprzy czyść
			lock (items) {
				// While the list is still current it is only marked for clearing, and the next
				// read drops it; an old list is cleared at once.
				if (GetAreCashedIsActual()) {
					SetIsCashedRequest (true);
				}
				else {
					items.Clear();
					SetIsCashedRequest (false);
				}
			}
		}

		/// <summary>
		/// opiusuje kolekcję w pamięci
		/// </summary>
		public override string ToString()
		{
			var items = GetAll();
			return string.Format(
				"C_PaymentAccountRule: records={0}, <{1}>; LastCashedTime = {2}; IsCashedRequest = {3}", 
				items.Count, 
				string.Join(", ", 
					items.Where (i => i.Value == null)
						.Select (i => "[" + i.Key.ToString())
						.ToArray()
					),
				GetLastCashedTime()?.ToString ("yyyy-MM-dd HH:mm:ss.fff") ?? "null",
				GetAreCashedIsActual()
			);
		}

		/// <summary>
		/// usuwa element z cash
		/// </summary>
		public void Remove(long id)
		{
			var items = GetAll();
			// Looks for the rule by entity id, not by key, and skips entries without an entity;
			// returning right after Remove ends the loop before the changed dictionary is
			// enumerated again.
			lock (items) foreach (var item in items) {
				var ent = item.Value.Entity;
				if (ent == null) {
					continue;
				}
				if (ent.Id == id) {
					items.Remove (item.Key);
					return;
				}
			}
		}
	}
}
