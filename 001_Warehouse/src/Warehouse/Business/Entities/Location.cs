using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A location: a store, a warehouse, or a restaurant table or room. Locations belong to a
    /// locations group; a location that stands for a group of places (a hall with tables, a floor
    /// with rooms) is marked IsGroup.
    /// </summary>
    public class Location : ICacheableEntity<Location>, IIdentifiableEntity, IPersistableEntity<Location>, IStrongEntity, IHierarchicalEntity
    {
        #region Error Codes

        public enum ErrorCodes
        {
            NameEmpty,
            NameInUse,
            CodeInUse
        }

        #endregion

        /// <summary>
        /// Name of the table, as LocalizationSet keys translations by it.
        /// </summary>
        public const string TABLE = "objects";

        /// <summary>
        /// Id of the default location that every database has.
        /// </summary>
        public const long DefaultId = 1;

        private static readonly CacheEntityCollection<Location> cache = new CacheEntityCollection<Location>();

        #region Properties

        [DbColumn("ID")]
        public long Id { get; set; } = -1;

        [ExchangeProperty("Code", false, DataField.NotSet)]
        [DbColumn(DataField.LocationCode, 255)]
        public string Code { get; set; } = string.Empty;

        [ExchangeProperty("Name", true, DataField.NotSet)]
        [DbColumn(DataField.LocationName, 255)]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// The display name, which falls back to Name when no second name is set.
        /// </summary>
        [ExchangeProperty("Name 2", false, DataField.NotSet)]
        [DbColumn(DataField.LocationName2, 255)]
        public string Name2
        {
            get { return !string.IsNullOrWhiteSpace(name2) ? name2 : Name; }
            set { name2 = value; }
        }

        /// <summary>
        /// The price group that sales in this location use.
        /// </summary>
        [DbColumn(DataField.LocationPriceGroup)]
        public PriceGroup PriceGroup { get; set; }

        /// <summary>
        /// True for a location that stands for a group of places.
        /// </summary>
        [DbColumn(DataField.LocationIsGroup)]
        public bool IsGroup { get; set; }

        [DbColumn(DataField.GroupId)]
        public long GroupId { get; set; } = 1;

        [DbColumn(DataField.DeletedFlag)]
        public int DeletedDb { get; set; }

        /// <summary>
        /// The stored flag is -1 for a deleted location.
        /// </summary>
        public bool Deleted
        {
            get { return DeletedDb == -1; }
            set { DeletedDb = value ? -1 : 0; }
        }

        /// <summary>
        /// The path of the location's group, e.g. "Restaurant\Terrace".
        /// </summary>
        public string GroupPath
        {
            get { return GroupBase<LocationsGroup>.GetPath<LocationsGroup>(Math.Abs(GroupId), LocationsGroup.Cache); }
        }

        public static CacheEntityCollection<Location> Cache
        {
            get { return cache; }
        }

        #endregion

        #region Methods

        public Location CommitChanges()
        {
            bool isNew = Id < 0;
            BusinessDomain.DataAccessProvider.AddUpdateLocation(this);
            ApplicationLogEntry.AddNew(isNew
                ? string.Format(Translator.GetString("Location \"{0}\" was added"), Name)
                : string.Format(Translator.GetString("Location \"{0}\" was updated"), Name));
            return cache.Set(this, true);
        }

        public static DeletePermission RequestDelete(long locationId)
        {
            return BusinessDomain.DataAccessProvider.CanDeleteLocation(locationId);
        }

        public static void Delete(long locationId)
        {
            BusinessDomain.DataAccessProvider.DeleteLocation(locationId);
            cache.Remove(locationId);
        }

        /// <summary>
        /// The locations of a group (all when null) that carry all the given tags (any when null).
        /// </summary>
        public static IManageableListModel<Location> GetAll(long? groupId = null, long[] locationsTagIds = null, bool includeDeleted = false)
        {
            return BusinessDomain.DataAccessProvider.GetAllLocations<Location>(groupId, locationsTagIds, includeDeleted);
        }

        /// <summary>
        /// The number of locations GetAll gives for the same arguments.
        /// </summary>
        public static int GetCount(long? groupId = null, long[] locationsTagIds = null, bool includeDeleted = false)
        {
            return BusinessDomain.DataAccessProvider.GetLocationsCount(groupId, locationsTagIds, includeDeleted);
        }

        /// <summary>
        /// The locations of a group that carry the tag, or with includeDescendants a tag under it.
        /// </summary>
        public static IEnumerable<Location> GetAllForTag(long? groupId, long tagId, bool includeDescendants = false)
        {
            var tagIds = new List<long> { tagId };
            if (includeDescendants)
            {
                LocationsTag tag = LocationsTag.Cache.GetById(tagId);
                if (tag != null && !string.IsNullOrEmpty(tag.Code))
                    tagIds.AddRange(LocationsTag.GetAllFlat(null)
                        .Where(t => t.Id != tagId && t.Code != null && t.Code.StartsWith(tag.Code, StringComparison.OrdinalIgnoreCase))
                        .Select(t => t.Id));
            }

            var result = new Dictionary<long, Location>();
            foreach (long id in tagIds)
                foreach (Location location in GetAll(groupId, new[] { id }))
                    result[location.Id] = location;

            return result.Values.ToList();
        }

        public static Location GetById(long locationId)
        {
            Location location = BusinessDomain.DataAccessProvider.GetLocationById<Location>(locationId);
            cache.Set(location);
            return location;
        }

        public static Location GetByCode(string locationCode)
        {
            Location location = BusinessDomain.DataAccessProvider.GetLocationByCode<Location>(locationCode);
            cache.Set(location);
            return location;
        }

        public static Location GetByName(string locationName)
        {
            Location location = BusinessDomain.DataAccessProvider.GetLocationByName<Location>(locationName);
            cache.Set(location);
            return location;
        }

        /// <summary>
        /// The ids of the locations that have open restaurant orders, of one operator or of all
        /// (null).
        /// </summary>
        public static List<long> GetAllLocationsWithRestaurantOrders(long? operatorId)
        {
            return BusinessDomain.DataAccessProvider.GetAllLocationsWithRestaurantOrders(operatorId).ToList();
        }

        /// <summary>
        /// True when the location has an open restaurant order, of the partner and user when they
        /// are given.
        /// </summary>
        public static bool HasRestaurantOrders(long locationId, long? partnerId = null, long? userId = null)
        {
            return BusinessDomain.DataAccessProvider.LocationHasRestaurantOrders(locationId, partnerId, userId);
        }

        /// <summary>
        /// True when a location of the group location has an open restaurant order.
        /// </summary>
        public static bool HasChildLocationWithOrders(long locationId)
        {
            return BusinessDomain.DataAccessProvider.LocationHasChildLocationWithOrders(locationId);
        }

        #endregion

        #region Validation

        public bool Validate(ValidateCallback callback, StateHolder state = null)
        {
            return EntityValidation.ValidateNameAndCode(this, callback, state, (int)ErrorCodes.NameEmpty,
                                                          "Location {0} already exists", ErrorSeverity.Warning, (int)ErrorCodes.NameInUse,
                                                          "Location code {0} is already in use", ErrorSeverity.Warning, (int)ErrorCodes.CodeInUse);
        }

        #endregion

        #region ICacheableEntity

        public object Clone()
        {
            return MemberwiseClone();
        }

        public Location GetEntityById(long entityId)
        {
            return GetById(entityId);
        }

        public Location GetEntityByCode(string entityCode)
        {
            return GetByCode(entityCode);
        }

        public Location GetEntityByName(string entityName)
        {
            return GetByName(entityName);
        }

        public IEnumerable<Location> GetAllEntities()
        {
            return GetAll();
        }

        #endregion

        private string name2 = string.Empty;

        /// <summary>
        /// The ids of the tags attached to the location itself.
        /// </summary>
        public long[] TagsIds
        {
            get
            {
                if (Id <= 0 || BusinessDomain.DataAccessProvider == null)
                    return new long[0];

                return LocationsTag.GetAllForLocation(Id, GroupType.Standard, TagConnectionType.Direct).Select(t => t.Id).ToArray();
            }
        }

    }
}
