/*
 * Saves, deletes and looks up item tags through BusinessDomain.DataAccessProvider, and keeps two
 * static caches in step: one holds tag entities and one holds tag connections to items and groups.
 * Each write goes to the provider first and then updates or clears the matching cache. Lookups of
 * a single tag by id, code or name store the fetched entity in the entity cache. Tags form a
 * parent/child tree through GroupBase, built from the flat list in GetAll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Warehouse;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
	public class ItemsTag : GroupBase<ItemsTag>, ICacheableEntity<ItemsTag>, ICloneable, IIdentifiableEntity, ICacheableTag, IStrongEntity
	{
		#region Declarations

		/// <summary>
		/// There is one cache for the whole process, shared by every instance; the static
		/// constructor creates it once.
		/// </summary>
		private static readonly CacheGroupCollection<ItemsTag> cache;
		private static readonly CacheTagAttachmentCollection<ItemsTag> connectionCache;

		private GroupType type;
		/// <summary>
		/// The type is nullable, so an unset TagMin column stays apart from an explicit zero.
		/// </summary>
		private double? minSelected;
		private double? maxSelected;

		#endregion

		#region Construction

		public ItemsTag()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// These overrides only add the ItemsTag column mappings. The id, name and code fields come
		/// from GroupBase.
		/// </summary>
		[DbColumn(DataField.ItemsTagId)]
		public override Int64 Id
		{
			get { return id; }
			set { id = value; }
		}

		[DbColumn(DataField.ItemsTagName, 255)]
		public override String Name
		{
			get { return name; }
			set { name = value; }
		}

		[DbColumn(DataField.ItemsTagCode, 255)]
		public override String Code
		{
			get { return code; }
			set { code = value; }
		}

		/// <summary>
		/// GroupBase's GroupType is answered from the persisted Type column, so the two cannot
		/// differ.
		/// </summary>
		public override GroupType GroupType
		{
			get { return Type; }
		}

		[DbColumn(DataField.TagType)]
		public GroupType Type
		{
			get { return type; }
			set { type = value; }
		}

		[DbColumn(DataField.TagMin)]
		public Double? MinSelected
		{
			get { return minSelected; }
			set { minSelected = value; }
		}

		[DbColumn(DataField.TagMax)]
		public Double? MaxSelected
		{
			get { return maxSelected; }
			set { maxSelected = value; }
		}

		public static CacheGroupCollection<ItemsTag> Cache
		{
			get { return cache; }
		}

		public static CacheTagAttachmentCollection<ItemsTag> ConnectionCache
		{
			get { return connectionCache; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// The row is saved through the provider before the cache is refreshed. The parent chain
		/// and the children are committed after that. Set gets true here, while the lookup methods
		/// below pass false.
		/// </summary>
		public override void CommitChanges()
		{
			BusinessDomain.DataAccessProvider.AddUpdateItemsTag(this);
			Cache.Set(this, true);
			CommitParentChanges(Cache);
			CommitChildrenChanges();
		}

		public void Delete()
		{
			// Ids of zero or less count as unsaved, so nothing reaches the provider or the caches.
			if (id > 0)
				Delete(id);
		}

		#endregion

		#region Static

		static ItemsTag()
		{
			cache = new CacheGroupCollection<ItemsTag>();
			connectionCache = new CacheTagAttachmentCollection<ItemsTag>();
		}

		public static void AttachToItem(Int64 itemId, Int64 tagId, TagConnectionType connectionType)
		{
			// The provider call runs first, so if it throws, the connection cache is left
			// untouched.
			BusinessDomain.DataAccessProvider.AttachItemTagToItem(itemId, tagId, connectionType);
			// Only this item/tag/connection-type entry of the connection cache is patched; the
			// rest of the cache stays.
			ConnectionCache.SetIfAssigned(itemId, tagId, connectionType, true, true);
		}

		public static void AttachToGroup(Int64 groupId, Int64 tagId, TagConnectionType connectionType)
		{
			BusinessDomain.DataAccessProvider.AttachItemTagToGroup(groupId, tagId, connectionType);
			// Group attachments are not patched entry by entry; the whole connection cache is
			// cleared instead.
			ConnectionCache.ClearRequest(true);
		}

		public static Boolean RemoveFromItem(Int64 itemId, Int64 tagId, TagConnectionType connectionType)
		{
			// The result is true only when the provider reports more than zero rows removed. The
			// cache entry is marked unassigned either way.
			var result = (BusinessDomain.DataAccessProvider.RemoveItemTagFromItem(itemId, tagId, connectionType) > 0);
			ConnectionCache.SetIfAssigned(itemId, tagId, connectionType, false, true);
			return result;
		}

		public static void RemoveFromGroup(Int64 groupId, Int64 tagId, TagConnectionType connectionType)
		{
			BusinessDomain.DataAccessProvider.RemoveItemTagFromGroup(groupId, tagId, connectionType);
			ConnectionCache.ClearRequest(true);
		}

		public static DeletePermission RequestDelete(Int64 tagId)
		{
			return BusinessDomain.DataAccessProvider.CanDeleteItemsTag(tagId);
		}

		public static void Delete(Int64 tagId)
		{
			BusinessDomain.DataAccessProvider.DeleteItemsTag(tagId);
			// Removes the row, the cached entity and the connections cached for this tag id.
			Cache.Remove(tagId);
			ConnectionCache.ClearRequest(tagId);
		}

		public static ItemsTag[] GetAll(GroupType groupType)
		{
			List<ItemsTag> entities = GetAllFlat(groupType);

			// Arranges the flat list into a tree through GroupBase, starting from 0, before it is
			// returned as an array.
			GroupBase<ItemsTag>.MakeGroupTree(entities, 0);

			return entities.ToArray();
		}

		public static List<ItemsTag> GetAllFlat(GroupType? tagType)
		{
			// With no provider, an empty list is returned instead of throwing, so GetAllEntities
			// also yields nothing.
			if (BusinessDomain.DataAccessProvider == null)
				return new List<ItemsTag>();

			return BusinessDomain.DataAccessProvider.GetAllItemsTags<ItemsTag>(tagType).ToList();
		}

		public static ItemsTag[] GetAllForItem(Int64 itemId, GroupType tagType, TagConnectionType connectionType)
		{
			// Item ids of zero or less return an empty array without calling the provider.
			if (itemId <= 0)
				return new ItemsTag[0];

			return BusinessDomain.DataAccessProvider.GetAllItemTagsForItem<ItemsTag>(itemId, tagType, connectionType);
		}

		public static ItemsTag[] GetAllForGroup(Int64 groupId, GroupType tagType, TagConnectionType connectionType)
		{
			return BusinessDomain.DataAccessProvider.GetAllItemTagsForGroup<ItemsTag>(groupId, tagType, connectionType);
		}

		public static ItemsTag[] GetAllForItemAndGroup(Int64 itemId, GroupType tagType, TagConnectionType connectionType)
		{
			return BusinessDomain.DataAccessProvider.GetAllItemTagsForItemAndGroup<ItemsTag>(itemId, tagType, connectionType);
		}

		public static ItemsTag GetById(Int64 tagId)
		{
			if (BusinessDomain.DataAccessProvider == null)
				return null;

			var entity = BusinessDomain.DataAccessProvider.GetItemsTagById<ItemsTag>(tagId);

			// The result goes into the cache with false, unlike the true used by CommitChanges. A
			// null result is passed to Set as well.
			Cache.Set(entity, false);

			return entity;
		}

		public static ItemsTag GetByCode(String code)
		{
			if (BusinessDomain.DataAccessProvider == null)
				return null;

			var entity = BusinessDomain.DataAccessProvider.GetItemsTagByCode<ItemsTag>(code);

			Cache.Set(entity, false);

			return entity;
		}

		public static ItemsTag GetByName(String tagName)
		{
			if (BusinessDomain.DataAccessProvider == null)
				return null;

			var entity = BusinessDomain.DataAccessProvider.GetItemsTagByName<ItemsTag>(tagName);

			Cache.Set(entity, false);

			return entity;
		}

		protected override void GetGroupTree()
		{
			GetGroupTree(Cache, this);
		}

		public object Clone()
		{
			return MemberwiseClone();
		}

		public ItemsTag GetEntityById(Int64 entityId)
		{
			return GetById(entityId);
		}

		public ItemsTag GetEntityByCode(String entityCode)
		{
			return GetByCode(entityCode);
		}

		public ItemsTag GetEntityByName(String entityName)
		{
			return GetByName(entityName);
		}

		public IEnumerable<ItemsTag> GetAllEntities()
		{
			return GetAllFlat(null);
		}

		#endregion

		#region ICacheableTag Members

		bool ICacheableTag.CheckIfAssigned(Int64 itemId, Int64 tagId, TagConnectionType connectionType)
		{
			return BusinessDomain.DataAccessProvider.CheckIfTagAssignedForItem(itemId, tagId, connectionType);
		}

		public static List<ObjectsContainer<Int64, Int64, TagConnectionType>> GetAllConnections()
		{
			return BusinessDomain.DataAccessProvider.GetAllItemTagConnections();
		}

		#endregion

		#region Validation

		/// <summary>
		/// Each problem is reported through the callback. Validation returns false only when the
		/// callback returns false for a reported problem, so a callback that returns true lets
		/// checking go on past an error.
		/// </summary>
		public bool Validate(ValidateCallback callback, StateHolder state)
		{
			if (callback == null)
				throw new ArgumentNullException("callback");

			if (String.IsNullOrEmpty(name) && !callback(new ValidationErrorArgs(Translator.GetString(StringTable.GetString2(-1981825384), null), ErrorSeverity.Error, 0, state, null)))
				return false;

			// This lookup runs even for an empty name if the callback let the empty-name error
			// pass. A different tag with the same name is reported as a Warning with code 1 and
			// carries that tag; a blank name is an Error with code 0.
			var duplicate = GetByName(name);

			if (duplicate != null && duplicate.Id != id && !callback(new ValidationErrorArgs(Translator.GetString(StringTable.GetString2(-1981825465), null), ErrorSeverity.Warning, 1, state, duplicate)))
				return false;

			return true;
		}

		#endregion
	}
}
