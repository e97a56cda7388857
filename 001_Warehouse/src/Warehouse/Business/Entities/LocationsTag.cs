/*
 * Defines a location tag entity that reads and writes its data through
 * BusinessDomain.DataAccessProvider and keeps two static caches in step with it. The first cache
 * holds tag objects, and the second holds which tags are attached to which locations. Every write
 * goes to the provider first and only then touches a cache, so a write that throws leaves the
 * caches unchanged. Lookups by id, code or name put their result into the tag cache. The
 * ICacheableEntity and ICacheableTag members let those caches load entities through the same
 * static lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Entities
{
	/// <summary>
	/// Represents a tag which is attached to locations
	/// </summary>
	public partial class LocationsTag : GroupBase<LocationsTag>, ICacheableEntity<LocationsTag>, ICloneable, IIdentifiableEntity, ICacheableTag
	{
		#region Fields
	
		/// <summary>
		/// Backs Type, which GroupType also returns, so both properties always report the same
		/// value.
		/// </summary>
		GroupType _type;
		/// <summary>
		/// Nullable, so a tag can be stored with no minimum; _maxSelected works the same way.
		/// </summary>
		double? _minSelected;
		double? _maxSelected;

		#endregion Fields

		#region Constructor

		public LocationsTag()
		{
		}

		#endregion Constructor

		#region Properties

		/// <summary>
		/// Static, so all LocationsTag instances share one tag cache; it is filled by commits and
		/// by the GetBy lookups.
		/// </summary>
		private static readonly CacheGroupCollection<LocationsTag> _cache = new CacheGroupCollection<LocationsTag>();
		/// <summary>
		/// Shared cache of tag attachments, changed by the attach and remove methods below.
		/// </summary>
		private static readonly CacheTagAttachmentCollection<LocationsTag> _connectionCache = new CacheTagAttachmentCollection<LocationsTag>();

		/// <summary>
		/// The tag ID
		/// </summary>
		[DbColumn(DataField.LocationsTag_Id)]
		public override long Id { get => id; set => id = value; }
		/// <summary>
		/// The tag name
		/// </summary>
		[DbColumn(DataField.LocationsTag_Name, 255)]
		public override string Name { get => name; set => name = value; }
		/// <summary>
		/// The tag code
		/// </summary>
		[DbColumn(DataField.LocationsTag_Code, 255)]
		public override string Code { get => code; set => code = value; }

		/// <summary>
		/// Mirrors Type, so the base class's grouping logic sees the same value that is saved in
		/// the LocationsTag_Type column.
		/// </summary>
		public override GroupType GroupType
		{
			get
			{
				return Type;
			}
		}

		/// <summary>
		/// Data type of the tagged value
		/// </summary>
		[DbColumn(DataField.LocationsTag_Type)]
		public GroupType Type
		{
			get { return _type; }
			set { _type = value; }
		}
		/// <summary>
		/// The minimum value.
		/// </summary>
		[DbColumn(DataField.LocationsTag_MinVal)]
		public double? MinSelected
		{
			get { return _minSelected; }
			set { _minSelected = value; }
		}
		/// <summary>
		/// The maximum value
		/// </summary>
		[DbColumn(DataField.LocationsTag_MaxVal)]
		public double? MaxSelected
		{
			get { return _maxSelected; }
			set { _maxSelected = value; }
		}
		/// <summary>
		/// Cached tags
		/// </summary>
		public static CacheGroupCollection<LocationsTag> Cache => _cache;
		public static CacheTagAttachmentCollection<LocationsTag> ConnectionCache => _connectionCache;

		#endregion Properties

		#region Methods
		/// <summary>
		/// Saves the tag itself before caching it and before committing its parent and child links,
		/// which then read the cache that already holds it.
		/// </summary>
		public override void CommitChanges()
		{
			BusinessDomain.DataAccessProvider.AddUpdateLocationsTag(this);
			_cache.Set(this);

			CommitParentChanges(_cache);
			CommitChildrenChanges();
		}

		public void Delete()
		{
			// Only a positive id reaches the database; a tag whose id is zero or less is left
			// untouched.
			if (id > 0)
            {
				Delete(id);
			}
		}
		public static void AttachToLocation(long locationId, long tagId, TagConnectionType connectionType)
		{
			BusinessDomain.DataAccessProvider.AttachLocationTagToLocation(locationId, tagId, connectionType);
			// Updates only the one location/tag entry in the connection cache; RemoveFromLocation
			// makes the same call with false in place of the first true.
			ConnectionCache.SetIfAssigned(locationId, tagId, connectionType, true, true);
		}
		public static void AttachToGroup(long groupId, long tagId, TagConnectionType connectionType)
		{
			BusinessDomain.DataAccessProvider.AttachLocationTagToGroup(groupId, tagId, connectionType);
			// A group attachment does not map to one cached entry, so cached requests are cleared
			// instead of updated.
			ConnectionCache.ClearRequest(true);
		}
		public static Boolean RemoveFromLocation(long locationId, long tagId, TagConnectionType connectionType)
		{
			// The result is true only when the provider returns a count above zero, but the cache
			// entry is set to unassigned either way.
			var result = BusinessDomain.DataAccessProvider.RemoveLocationTagFromLocation(locationId, tagId, connectionType) > 0;
			ConnectionCache.SetIfAssigned(locationId, tagId, connectionType, false, true);
			return result;
		}
		public static void RemoveFromGroup(long groupId, long tagId, TagConnectionType connectionType)
		{
			BusinessDomain.DataAccessProvider.RemoveLocationTagFromGroup(groupId, tagId, connectionType);
			ConnectionCache.ClearRequest(true);
		}

		/// <summary>
		/// Only asks the provider whether deletion is allowed; nothing is deleted here.
		/// </summary>
		public static DeletePermission RequestDelete(long tagId)
		{
			return BusinessDomain.DataAccessProvider.CanDeleteLocationsTag(tagId);
		}

		/// <summary>
		/// Removes the tag from the database, then drops it from the tag cache and clears the
		/// connection cache entries for this tag id.
		/// </summary>
		public static void Delete(long tagId)
		{
			BusinessDomain.DataAccessProvider.DeleteLocationsTag(tagId);

			_cache.Remove(tagId);
			ConnectionCache.ClearRequest(tagId);
		}

		/// <summary>
		/// All tags in tree structure
		/// </summary>
		public static LocationsTag[] GetAll(GroupType groupType)
		{
			// Loads the flat list, then MakeGroupTree runs on it with 0 as the starting parent
			// before the list is copied into the array.
			var allTags = GetAllFlat(groupType);
			MakeGroupTree(allTags, 0);
			return allTags.ToArray();
		}

		/// <summary>
		/// All tags in a flat list
		/// </summary>
		public static List<LocationsTag> GetAllFlat(GroupType? tagType)
		{
			// With no provider this returns an empty list, while GetById, GetByCode and GetByName
			// return null instead.
			if (BusinessDomain.DataAccessProvider == null) return new List<LocationsTag>();
			return BusinessDomain.DataAccessProvider.GetAllLocationsTags<LocationsTag>(tagType).ToList();
		}

		/// <summary>
		/// By default only Standard tags with Direct connections are returned.
		/// </summary>
		public static LocationsTag[] GetAllForLocation(Int64 locationId, GroupType tagType = GroupType.Standard, TagConnectionType connectionType = TagConnectionType.Direct)
		{
			return BusinessDomain.DataAccessProvider.GetAllLocationTagsForLocation<LocationsTag>(locationId, tagType, connectionType);
		}
		public static LocationsTag[] GetAllForGroup(Int64 groupId, GroupType tagType, TagConnectionType connectionType)
		{
			return BusinessDomain.DataAccessProvider.GetAllLocationTagsForGroup<LocationsTag>(groupId, tagType, connectionType);
		}
		public static LocationsTag[] GetAllForLocationAndGroup(Int64 locationId, GroupType tagType, TagConnectionType connectionType)
		{
			return BusinessDomain.DataAccessProvider.GetAllLocationTagsForLocationAndGroup<LocationsTag>(locationId, tagType, connectionType);
		}

		public static LocationsTag GetById(long tagId)
		{
			if (BusinessDomain.DataAccessProvider is null) return null;

			var tag = BusinessDomain.DataAccessProvider.GetLocationsTagById<LocationsTag>(tagId);
			// Each lookup stores its result in _cache before returning it; GetByCode and GetByName
			// do the same.
			_cache.Set(tag, false);
			return tag;
		}

		public static LocationsTag GetByCode(String code)
		{
			if (BusinessDomain.DataAccessProvider is null) return null;

			var tag = BusinessDomain.DataAccessProvider.GetLocationsTagByCode<LocationsTag>(code);
			_cache.Set(tag, false);
			return tag;
		}

		public static LocationsTag GetByName(String tagName)
		{
			if (BusinessDomain.DataAccessProvider is null) return null;

			var tag = BusinessDomain.DataAccessProvider.GetLocationsTagByName<LocationsTag>(tagName);
			_cache.Set(tag, false);
			return tag;
		}

		/// <summary>
		/// Creates the tree of children for this tag
		/// </summary>
		protected override void GetGroupTree()
		{
			// Builds the children from the shared tag cache, not from fresh database queries.
			GetGroupTree(_cache, this);
		}

		#endregion Methods
		#region ICloneable - Methods

		/// <summary>
		/// Returns a new Object which is a copy of the current one.
		/// </summary>
		public object Clone()
		{
			// We just clone all the fields
			return MemberwiseClone();
		}
		#endregion ICloneable - Methods
		#region ICacheableCatetory - Methods
		/// <summary>
		/// Instance wrappers around the static lookups, so a cache holding only an instance can
		/// load entities.
		/// </summary>
		public LocationsTag GetEntityById(long entityId)
		{
			return GetById(entityId);
		}
		public LocationsTag GetEntityByCode(string entityCode)
		{
			return GetByCode(entityCode);
		}
		public LocationsTag GetEntityByName(string entityName)
		{
			return GetByName(entityName);
		}
		public IEnumerable<LocationsTag> GetAllEntities()
		{
			// Passes null as the type, so this call is not limited to any one GroupType.
			return GetAllFlat(null);
		}
        /// <summary>
        /// Asks the provider directly and does not consult ConnectionCache.
        /// </summary>
        bool ICacheableTag.CheckIfAssigned(long parentId, long tagId, TagConnectionType connection)
        {
			return BusinessDomain.DataAccessProvider.CheckIfTagAssignedForLocation(parentId, tagId, connection);
        }

        #endregion ICacheableCatetory - Methods        
    }
}
