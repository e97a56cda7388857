/*
 * Represents one typed property attached to a location, stored as a row with several nullable
 * value slots mapped by DbColumn attributes. Each setter that sees a real change raises
 * PropertyChanged and sets IsDirty, and CommitChanges writes to storage only while that flag is
 * set. GetAll loads rows through the data access provider, turns each into the subclass registered
 * for its TypeId, clears their dirty flags and passes them through a static cache shared by all
 * instances; Delete removes a property from storage and then from the cache by id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Entities
{
    public class LocationsProperty : ICacheableProperty<LocationsProperty>, ICloneable
    {
        #region Fields

        private long id;
        private long locationId;
        private Guid typeId;
        private long? intValue;
        private double? numberValue;
        private string stringValue;
        private DateTime? dateValue;
        private int order;
        private DateTime createdAt;
        private DateTime timeStamp;
        private StatusType status;

        #endregion

        #region Constructors

        public LocationsProperty()
        {
        }

        #endregion

        #region Store

        /// <summary>
        /// Maps a TypeId to the subclass Convert builds for it; a TypeId missing here leaves the
        /// loaded object as a plain LocationsProperty. Each subclass's StaticTypeId is read once,
        /// when this class is initialized.
        /// </summary>
        private static readonly Dictionary<Guid, Type> dictionary = new Dictionary<Guid, Type>
        {
            {LocationMaxCapacityProperty.StaticTypeId, typeof(LocationMaxCapacityProperty)},
            {LocationBookingStatusProperty.StaticTypeId, typeof(LocationBookingStatusProperty)},
            {LocationAddressProperty.StaticTypeId, typeof(LocationAddressProperty)},
        };

        #endregion

        #region Cache

        private static readonly CachePropertyCollection<LocationsProperty> cache = new CachePropertyCollection<LocationsProperty>();

        #endregion

        #region Properties

        /// <summary>
        ///     Unique id of the location property.
        /// </summary>
        [DbColumn(DataField.LocationPropertyId)]
        public long Id
        {
            get { return id; }
            set
            {
                if (id == value) return;
                id = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        ///     Location Id the property is tied to.
        /// </summary>
        [DbColumn(DataField.LocationPropertyLocationId)]
        public long LocationId
        {
            get { return locationId; }
            set
            {
                if (locationId == value) return;
                locationId = value;
                OnPropertyChanged("LocationId");
            }
        }

        /// <summary>
        ///     TypeId of the location property.
        /// </summary>
        [DbColumn(DataField.LocationPropertyTypeId)]
        public Guid TypeId
        {
            get { return typeId; }
            set
            {
                if (typeId == value) return;
                typeId = value;
                OnPropertyChanged("TypeId");
            }
        }

        /// <summary>
        ///     Integer value associated with the location property.
        /// </summary>
        [DbColumn(DataField.LocationPropertyIntValue)]
        public long? IntValue
        {
            get { return intValue; }
            set
            {
                if (intValue == value) return;
                intValue = value;
                OnPropertyChanged("IntValue");
            }
        }

        /// <summary>
        ///     Number value associated with the location property.
        /// </summary>
        [DbColumn(DataField.LocationPropertyNumberValue)]
        public double? NumberValue
        {
            get { return numberValue; }
            set
            {
                if (numberValue == value) return;
                numberValue = value;
                OnPropertyChanged("NumberValue");
            }
        }

        /// <summary>
        ///     String value associated with the location property.
        /// </summary>
        [DbColumn(DataField.LocationPropertyStringValue)]
        public string StringValue
        {
            get { return stringValue; }
            set
            {
                if (stringValue == value) return;
                stringValue = value;
                OnPropertyChanged("StringValue");
            }
        }

        /// <summary>
        ///     DataTime value associated with the location property.
        /// </summary>
        [DbColumn(DataField.LocationPropertyDateValue)]
        public DateTime? DateValue
        {
            get { return dateValue; }
            set
            {
                if (dateValue == value) return;
                dateValue = value;
                OnPropertyChanged("DateValue");
            }
        }

        /// <summary>
        ///     Order in the list the location property is displayed.
        /// </summary>
        [DbColumn(DataField.LocationPropertyOrder)]
        public int Order
        {
            get { return order; }
            set
            {
                if (order == value) return;
                order = value;
                OnPropertyChanged("Order");
            }
        }

        /// <summary>
        ///     Creation date of the location property.
        /// </summary>
        [DbColumn(DataField.LocationPropertyCreatedAt)]
        public DateTime CreatedAt
        {
            get { return createdAt; }
            set
            {
                if (createdAt == value) return;
                createdAt = value;
                OnPropertyChanged("CreatedAt");
            }
        }

        /// <summary>
        ///     Timestamp date of the location property.
        /// </summary>
        [DbColumn(DataField.LocationPropertyTimeStamp)]
        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set
            {
                if (timeStamp == value) return;
                timeStamp = value;
                OnPropertyChanged("TimeStamp");
            }
        }

        /// <summary>
        ///     Status of the location property.
        /// </summary>
        [DbColumn(DataField.LocationPropertyStatus)]
        public StatusType Status
        {
            get { return status; }
            set
            {
                if (status == value) return;
                status = value;
                OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// Set by every change that goes through OnPropertyChanged, including the TypeId set in a
        /// subclass constructor, and cleared by CommitChanges and GetAll; this setter itself raises
        /// no event.
        /// </summary>
        private bool isDirty;
        public bool IsDirty { get { return isDirty; } set { isDirty = value;} }

        public static CachePropertyCollection<LocationsProperty> Cache
        {
            get { return cache; }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Adds or updates a location property in the data storage.
        /// </summary>
        public LocationsProperty CommitChanges()
        {
            // An unchanged object returns itself without touching storage or the cache.
            if (!IsDirty)
                return this;
            BusinessDomain.DataAccessProvider.AddUpdateLocationProperty(this);
            // The flag is cleared only after the provider call returns, so a failed write leaves
            // the object dirty and a later commit calls the provider again.
            IsDirty = false;
            // The single item goes through the list form of the cache's Set, and callers get
            // whatever object the cache returns at index 0.
            return cache.Set(new List<LocationsProperty> { this }, true)[0];
        }

        /// <summary>
        /// Returns a new instance of the mapped subclass with every field copied, or this when the
        /// TypeId has no mapping. Fields are written directly, not through setters, so no events
        /// fire; the subclass constructor already set TypeId through its setter and marked itself
        /// dirty, which the IsDirty copy at the end overwrites. For a row whose TypeId equals
        /// LocationMaxCapacityProperty.StaticTypeId, the result is a LocationMaxCapacityProperty
        /// with the same id, values and status.
        /// </summary>
        private LocationsProperty Convert()
        {
            Type outType;
            if (!dictionary.TryGetValue(typeId, out outType))
                return this;

            // Activator.CreateInstance needs a parameterless constructor on the mapped type.
            var type = Activator.CreateInstance(outType) as LocationsProperty;

            //copy data to class that exists
            type.id = id;
            type.locationId = locationId;
            type.typeId = typeId;
            type.intValue = intValue;
            type.numberValue = numberValue;
            type.stringValue = stringValue;
            type.dateValue = dateValue;
            type.order = order;
            type.createdAt = createdAt;
            type.timeStamp = timeStamp;
            type.status = status;
            type.IsDirty = IsDirty;
            return type;
        }

        /// <summary>
        ///     Gets all the <see cref="LocationsProperty" /> objects from the data storage.
        /// </summary>
        public static List<LocationsProperty> GetAll(long? partnerId)
        {
            // The argument goes straight to the provider as its filter; GetAllPropertiesById
            // passes a location id here and GetAllProperties passes null.
            var properties = BusinessDomain.DataAccessProvider.GetAllLocationProperties<LocationsProperty>(partnerId);
            for (int i = 0; i < properties.Count; i++)
            {
                // Each row is replaced in place by its converted form and marked clean, whatever
                // flag Convert copied over.
                var place = properties[i].Convert();
                place.IsDirty = false;
                properties[i] = place;
            }

            // The cache gets the converted list with false, and its returned list is what callers
            // receive.
            return cache.Set(properties, false);
        }

        /// <summary>
        ///     Deletes the location properties with the given id from the data storage.
        /// </summary>
        public static void Delete(long propertyId)
        {
            // Storage is deleted before the cache entry, so a failing provider call leaves the
            // cached property in place.
            BusinessDomain.DataAccessProvider.DeleteLocationProperty(propertyId);
            cache.Remove(propertyId, true);
        }

        #endregion


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Private and non-virtual, taking names explicitly; it sets IsDirty before notifying, so
        /// handlers already see the object as dirty.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            IsDirty = true;
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public enum StatusType
        {
            Active,
            Inactive
        }
        /// <summary>
        /// Read-only alias of LocationId, with no change notification.
        /// </summary>
        public long EntityId { get { return locationId; } }

        public List<LocationsProperty> GetAllPropertiesById(long entityId)
        {
            return GetAll(entityId);
        }
        public List<LocationsProperty> GetAllProperties()
        {
            return GetAll(null);
        }
        /// <summary>
        /// Shallow copy: every field is a value type or an immutable string, so the clone's data is
        /// independent, but it keeps the original's IsDirty flag and current PropertyChanged
        /// subscribers.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
