/*
 * Tracks whether a shared cached collection has changed, using a stored config value under a
 * prefixed key as a change marker. CheckCollectionChanged rereads the marker at most once every
 * two seconds and returns true only when it differs from the last value seen.
 * SetCollectionHasChanged writes a new random marker and records it locally, so this instance does
 * not report its own change.
 */
namespace Warehouse.Business.Entities
{
	using System;

    public class CacheRefreshChecker
    {
        readonly string key;
        string cacheValue;
        DateTime refreshTime;

        public CacheRefreshChecker(string key)
        {
            this.key = "CacheChanged_" + key;

            // Primes cacheValue, so later checks report only changes made after construction.
            CheckCollectionChanged();
        }

        public bool CheckCollectionChanged()
        {
            try
            {
                if (BusinessDomain.DataAccessProvider == null)
                    return false;

                var now = DateTime.Now;
                if (refreshTime.AddSeconds(2) > now)
                    return false;

                refreshTime = DateTime.Now;

                var collectionChanged = ConfigEntry.GetStringValue(this.key, -100);

                if (collectionChanged == cacheValue)
                    return false;

                cacheValue = collectionChanged;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void SetCollectionHasChanged()
        {
            var timeStamp = new Random().Next().ToString(System.Globalization.CultureInfo.InvariantCulture);
            ConfigEntry.SaveValue(this.key, timeStamp, -100);
            cacheValue = timeStamp;
            refreshTime = DateTime.Now;
        }
    }
}
