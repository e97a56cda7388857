/*
 * Holds one booking profile's settings and looks up location capacity, type and count from them.
 * The settings are the location wording with translated fallbacks, the billing interval that sets
 * the booking sheet zoom range, arrival and departure defaults, and lists of location type, rate
 * type and package settings. Every setter returns early on an equal value and otherwise raises a
 * property change through the base class. The static members go through one shared instance to
 * reach the base class's entity methods, with a lock-guarded static cache. GetCurrent chooses the
 * profile whose id matches the add-in configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data.Model;
using Warehouse.AdvancedOperations.Business.Operations;

namespace Warehouse.AdvancedOperations.Business.Bookings
{
    public partial class BookingProfile : XmlEntityBase<BookingProfile>
    {
        private string m_name;
        private string m_locationSingleCustomName;
        private string m_locationPluralCustomName;
        private BillingInterval m_billingInterval;
        private bool m_enableArrivalAndDepartureTimes = true;
        private string m_defaultArrivalTime = StringTable.GetString2(-1981905934);
        private string m_defaultDepartureTime = StringTable.GetString2(-1981905978);
        private bool m_enableNumberOfAdults = true;
        private List<LocationTypeSettings> m_locationTypesSettings;
        private List<RateTypeSettings> m_rateTypesSettings;
        private List<PackageSettings> m_packageSettings;
        private long m_defaultDepositItemId;
        private long m_depositDiscountItemId;

        /// <summary>
        /// Memo of location counts keyed by location type id. GetLocationsCountForLocationType
        /// fills it lazily, and replacing the LocationTypesSettings list empties it.
        /// </summary>
        private readonly Dictionary<long, int> m_locationsCountLookup = new Dictionary<long, int>();

        public string Name
        {
            get { return m_name; }
            set
            {
                if (m_name == value)
                    return;

                m_name = value;
                OnPropertyChanged("Name");
            }
        }

        public string LocationSingleCustomName
        {
            get { return m_locationSingleCustomName; }
            set
            {
                if (m_locationSingleCustomName == value)
                    return;

                m_locationSingleCustomName = value;
                OnPropertyChanged("LocationSingleCustomName");
            }
        }

        /// <summary>
        /// This is the name that is actually shown, and it is not serialized. A null, empty or
        /// whitespace-only custom name falls back to the translated default, so a custom name of "
        /// " yields the translated "Room". Setting this property writes the custom name.
        /// </summary>
        [JsonIgnore]
        public string LocationSingleName
        {
            get { return string.IsNullOrWhiteSpace(m_locationSingleCustomName) ? LocationSingleDefaultName : m_locationSingleCustomName; }
            set { LocationSingleCustomName = value; }
        }

        [JsonIgnore]
        public string LocationTypeSingleName
        {
            // Puts the effective single name into a translated "{0} type" pattern, so with no
            // custom name this gives the translated "Room" inside that pattern.
            get { return string.Format(Translator.GetString("{0} type", StringTable.GetString2(-1981906047)), LocationSingleName); }
        }

        [JsonIgnore]
        public string LocationTypePluralName
        {
            get { return string.Format(Translator.GetString("{0} types", StringTable.GetString2(-1981906047)), LocationPluralName); }
        }

        [JsonIgnore]
        public string LocationSingleDefaultName
        {
            get { return Translator.GetString("Room"); }
        }

        public string LocationPluralCustomName
        {
            get { return m_locationPluralCustomName; }
            set
            {
                if (m_locationPluralCustomName == value)
                    return;

                m_locationPluralCustomName = value;
                OnPropertyChanged("LocationPluralCustomName");
            }
        }

        /// <summary>
        /// Same fallback as LocationSingleName, using the plural custom name and the translated
        /// "Rooms".
        /// </summary>
        [JsonIgnore]
        public string LocationPluralName
        {
            get { return string.IsNullOrWhiteSpace(m_locationPluralCustomName) ? LocationPluralDefaultName : m_locationPluralCustomName; }
            set { LocationPluralCustomName = value; }
        }

        [JsonIgnore]
        public string LocationPluralDefaultName
        {
            get { return Translator.GetString("Rooms"); }
        }

        public BillingInterval BillingInterval
        {
            get { return m_billingInterval; }
            set
            {
                if (m_billingInterval == value)
                    return;

                m_billingInterval = value;
                OnPropertyChanged("BillingInterval");
            }
        }

        public bool EnableArrivalAndDepartureTimes
        {
            get { return m_enableArrivalAndDepartureTimes; }
            set
            {
                if (m_enableArrivalAndDepartureTimes == value)
                    return;

                m_enableArrivalAndDepartureTimes = value;
                OnPropertyChanged("EnableArrivalAndDepartureTimes");
            }
        }

        public string DefaultArrivalTime
        {
            get { return m_defaultArrivalTime; }
            set
            {
                if (m_defaultArrivalTime == value)
                    return;

                m_defaultArrivalTime = value;
                OnPropertyChanged("DefaultArrivalTime");
            }
        }

        public string DefaultDepartureTime
        {
            get { return m_defaultDepartureTime; }
            set
            {
                if (m_defaultDepartureTime == value)
                    return;

                m_defaultDepartureTime = value;
                OnPropertyChanged("DefaultDepartureTime");
            }
        }

        public bool EnableNumberOfAdults
        {
            get { return m_enableNumberOfAdults; }
            set
            {
                if (m_enableNumberOfAdults == value)
                    return;

                m_enableNumberOfAdults = value;
                OnPropertyChanged("EnableNumberOfAdults");
            }
        }

        /// <summary>
        /// Hourly billing allows booking sheet zoom from 3 to 150, and every other interval allows
        /// 1 to 50.
        /// </summary>
        public int BookingSheetMinZoom => m_billingInterval == BillingInterval.Hourly ? 3 : 1;

        public int BookingSheetMaxZoom => m_billingInterval == BillingInterval.Hourly ? 150 : 50;

        public List<LocationTypeSettings> LocationTypesSettings
        {
            // An empty list is created on the first read so callers never get null; the
            // RateTypesSettings and PackageSettings getters work the same way.
            get { return m_locationTypesSettings ?? (m_locationTypesSettings = new List<LocationTypeSettings>()); }
            set
            {
                if (m_locationTypesSettings == value)
                    return;

                m_locationTypesSettings = value;
                // The memo is keyed by type ids from the old list, so it is dropped when the list
                // object is swapped.
                m_locationsCountLookup.Clear();
                OnPropertyChanged("LocationTypesSettings");
            }
        }

        public List<RateTypeSettings> RateTypesSettings
        {
            get { return m_rateTypesSettings ?? (m_rateTypesSettings = new List<RateTypeSettings>()); }
            set
            {
                if (m_rateTypesSettings == value)
                    return;

                m_rateTypesSettings = value;
                OnPropertyChanged("RateTypesSettings");
            }
        }

        public List<PackageSettings> PackageSettings
        {
            get { return m_packageSettings ?? (m_packageSettings = new List<PackageSettings>()); }
            set
            {
                if (m_packageSettings == value)
                    return;

                m_packageSettings = value;
                OnPropertyChanged("PackageSettings");
            }
        }

        public long DefaultDepositItemId
        {
            get { return m_defaultDepositItemId; }
            set
            {
                if (m_defaultDepositItemId == value)
                    return;

                m_defaultDepositItemId = value;
                OnPropertyChanged($"DefaultDepositItemId");
            }
        }

        public long DepositDiscountItemId
        {
            get { return m_depositDiscountItemId; }
            set
            {
                if (m_depositDiscountItemId == value)
                    return;

                m_depositDiscountItemId = value;
                OnPropertyChanged("DepositDiscountItemId");
            }
        }

        /// <summary>
        /// Static cache shared by all instances. Its build time and expiry are handed to the base
        /// class together with it on every read.
        /// </summary>
        static BookingProfile[] s_cache;
        static DateTime s_cacheBuilt = DateTime.MinValue;
        static DateTime? s_cacheExpiry;

        static readonly object s_cacheLock = new object();
        static readonly object s_writeLock = new object();
        /// <summary>
        /// Single instance through which the static Delete and GetAll reach the base class's
        /// instance methods.
        /// </summary>
        static readonly BookingProfile s_instance = new BookingProfile();

        protected override BookingProfile[] EntityCache
        {
            get
            {
                // The array, build time and expiry are read and written under the same lock so
                // they stay consistent with each other.
                lock (s_cacheLock)
                    return GetEntityCache(s_cache, s_cacheBuilt, s_cacheExpiry);
            }
            set
            {
                lock (s_cacheLock)
                {
                    // Storing a new array stamps the build time with the local clock and asks the
                    // base class for the next refresh time.
                    s_cache = value;
                    s_cacheBuilt = DateTime.Now;
                    s_cacheExpiry = GetNextCacheRefresh(100000);
                }
            }
        }

        protected override object WriteLock { get { return s_writeLock; } }
        protected override string DatabaseCategory { get { return "bookingProfile"; } }

        public static void Delete(long id)
        {
            s_instance.DeleteEntity(id);
        }

        public static IEnumerable<BookingProfile> GetAll()
        {
            return s_instance.GetAllEntities(true);
        }

        public static BookingProfile GetCurrent()
        {
            // When no profile carries the configured id, a new profile with default field values
            // is returned, so the result is never null; that profile is not added to the list.
            var bookingProfileId = BookingConfiguration.Addin.BookingProfileId;
            return GetAll().FirstOrDefault(p => p.id == bookingProfileId) ?? new BookingProfile();
        }

        /// <summary>
        /// A custom max capacity property on the location wins. Otherwise the location type, either
        /// given or found from tag assignments, supplies MaxAdults from its settings entry. For
        /// example, with no property and type tag 7 configured with MaxAdults 2, the result is 2.
        /// Null comes back when no type resolves or the type has no settings entry.
        /// </summary>
        public int? GetLocationMaxAdultsCapacity(long locationId, long? locationTypeId)
        {
            var locationCustomMaxAdultsOccupancyValue = LocationsProperty.Cache.Get(locationId)
                .FirstOrDefault(l => l.TypeId == LocationMaxCapacityProperty.StaticTypeId)?.IntValue;

            if (locationCustomMaxAdultsOccupancyValue != null)
                return (int?)locationCustomMaxAdultsOccupancyValue;

            // Null means the caller has not resolved the type, and GetLocationType then returns 0
            // when no configured type is assigned.
            if (locationTypeId == null)
                locationTypeId = GetLocationType(locationId);

            // The lifted comparison is false for null and for ids of 0 or less, so each of these
            // yields null.
            if (!(locationTypeId > 0))
                return null;

            return LocationTypesSettings.FirstOrDefault(s => s.TagId == locationTypeId)?.MaxAdults;
        }

        /// <summary>
        /// Checks the configured type tags in list order and returns the first one assigned to the
        /// location; FirstOrDefault over longs gives 0 when none is assigned.
        /// </summary>
        public long GetLocationType(long locationId)
        {
            return LocationTypesSettings.Select(s => s.TagId).FirstOrDefault(lt => LocationsTag.ConnectionCache.CheckIfAssigned(locationId, lt));
        }

        public List<LocationsTag> GetAllLocationTypes()
        {
            // Resolves each configured tag id through the tag cache, drops ids that have no tag,
            // and sorts the rest by code.
            return LocationTypesSettings
                .Select(s => LocationsTag.Cache.GetById(s.TagId))
                .Where(t => t != null)
                .OrderBy(t => t.Code)
                .ToList();
        }

        /// <summary>
        /// Returns 0 for ids of 0 or less and for ids not among the configured types, without
        /// touching the memo. For any other id, the first call counts the locations of that type
        /// through Location.GetAll and stores the result. Later calls reuse the stored count until
        /// the settings list is replaced.
        /// </summary>
        public int GetLocationsCountForLocationType(long locationTypeId)
        {
            if (locationTypeId <= 0)
                return 0;

            if (LocationTypesSettings.All(s => s.TagId != locationTypeId))
                return 0;

            if (m_locationsCountLookup.TryGetValue(locationTypeId, out var count))
                return count;

            count = ((IListModel)Location.GetAll(null, new[] {locationTypeId}, false)).Count;
            m_locationsCountLookup[locationTypeId] = count;
            return count;
        }
    }
}
