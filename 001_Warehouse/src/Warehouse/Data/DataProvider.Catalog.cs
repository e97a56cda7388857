using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business.Entities;
using Warehouse.Data.Model;

namespace Warehouse.Data
{
    /// <summary>
    /// Tags, images and properties of items, locations, partners and users: one table each, the
    /// same statements over different names.
    /// </summary>
    public abstract partial class DataProvider
    {
        #region ItemsTag

        /// <summary>
        /// Writes the tag to goodstags, with ItemsTagId as its key column.
        /// </summary>
        public void AddUpdateItemsTag(object tag)
        {
            AddUpdateEntity("goodstags", "ItemsTagId", tag);
        }

        public DeletePermission CanDeleteItemsTag(long tagId)
        {
            // Only connections of kind 'Item' count. Location and partner tag ids are kept in the
            // same connections table.
            return Exists("TagsConnections", "TagKind = 'Item' AND TagId = @id", new DbParam("@id", tagId)) ? DeletePermission.Used : DeletePermission.Yes;
        }

        public void DeleteItemsTag(long tagId)
        {
            // Connections are deleted first, so none is left pointing at a removed tag.
            ExecuteNonQuery("DELETE FROM TagsConnections WHERE TagKind = 'Item' AND TagId = @id", new DbParam("@id", tagId));
            DeleteEntity("goodstags", "ItemsTagId", tagId);
        }

        public List<T> GetAllItemsTags<T>(GroupType? tagType)
        {
            // With no type, every items tag is returned. Both branches sort by name.
            return tagType.HasValue
                ? GetAllEntities<T>("goodstags", "TagType = @type", "ItemsTagName", new DbParam("@type", tagType.Value))
                : GetAllEntities<T>("goodstags", null, "ItemsTagName");
        }

        public T GetItemsTagById<T>(long tagId)
        {
            return GetEntity<T>("goodstags", "ItemsTagId", tagId);
        }

        public T GetItemsTagByCode<T>(string code)
        {
            return GetEntity<T>("goodstags", "ItemsTagCode", code);
        }

        public T GetItemsTagByName<T>(string name)
        {
            return GetEntity<T>("goodstags", "ItemsTagName", name);
        }

        public void AttachItemTagToItem(long itemId, long tagId, TagConnectionType connectionType)
        {
            // False marks the parent as a single item. The group variants pass true with a group
            // id.
            AttachTag("Item", itemId, false, tagId, connectionType);
        }

        public void AttachItemTagToGroup(long groupId, long tagId, TagConnectionType connectionType)
        {
            AttachTag("Item", groupId, true, tagId, connectionType);
        }

        public int RemoveItemTagFromItem(long itemId, long tagId, TagConnectionType connectionType)
        {
            return RemoveTag("Item", itemId, false, tagId, connectionType);
        }

        public int RemoveItemTagFromGroup(long groupId, long tagId, TagConnectionType connectionType)
        {
            return RemoveTag("Item", groupId, true, tagId, connectionType);
        }

        public bool CheckIfTagAssignedForItem(long itemId, long tagId, TagConnectionType connectionType)
        {
            // Looks only at the item's own connections, so a tag reached through its group gives
            // false here.
            return Exists("TagsConnections", "TagKind = 'Item' AND IsGroup = 0 AND ParentId = @parent AND TagId = @tag AND ConnectionType = @type",
                new DbParam("@parent", itemId), new DbParam("@tag", tagId), new DbParam("@type", connectionType));
        }

        public T[] GetAllItemTagsForItem<T>(long itemId, GroupType tagType, TagConnectionType connectionType)
        {
            // The condition names the connections table c. Kind, type and connection type are
            // passed as separate arguments.
            return GetConnectedTags<T>("Item", "goodstags", "ItemsTagId", "TagType", "ItemsTagName", "IsGroup = 0 AND c.ParentId = @parent", itemId, tagType, connectionType);
        }

        public T[] GetAllItemTagsForGroup<T>(long groupId, GroupType tagType, TagConnectionType connectionType)
        {
            return GetConnectedTags<T>("Item", "goodstags", "ItemsTagId", "TagType", "ItemsTagName", "IsGroup = 1 AND c.ParentId = @parent", groupId, tagType, connectionType);
        }

        /// <summary>Tags attached to the item itself or to the group it belongs to.</summary>
        public T[] GetAllItemTagsForItemAndGroup<T>(long itemId, GroupType tagType, TagConnectionType connectionType)
        {
            // @parent serves twice: as the item id, and to look up the item's group in goods.
            return GetConnectedTags<T>("Item", "goodstags", "ItemsTagId", "TagType", "ItemsTagName",
                "( ( IsGroup = 0 AND c.ParentId = @parent ) OR ( IsGroup = 1 AND c.ParentId IN ( SELECT GroupId FROM goods WHERE ItemId = @parent ) ) )",
                itemId, tagType, connectionType);
        }

        #endregion

        #region LocationsTag

        public void AddUpdateLocationsTag(object tag)
        {
            // Same scheme as the item tags, with location column names and TagKind 'Location'.
            AddUpdateEntity("objectstags", "LocationsTag_Id", tag);
        }

        public DeletePermission CanDeleteLocationsTag(long tagId)
        {
            // The kind filter keeps item or partner connections with the same tag id from blocking
            // this delete.
            return Exists("TagsConnections", "TagKind = 'Location' AND TagId = @id", new DbParam("@id", tagId)) ? DeletePermission.Used : DeletePermission.Yes;
        }

        public void DeleteLocationsTag(long tagId)
        {
            // Connections are deleted first, so none is left pointing at a removed tag.
            ExecuteNonQuery("DELETE FROM TagsConnections WHERE TagKind = 'Location' AND TagId = @id", new DbParam("@id", tagId));
            DeleteEntity("objectstags", "LocationsTag_Id", tagId);
        }

        public List<T> GetAllLocationsTags<T>(GroupType? tagType)
        {
            // With no type, every locations tag is returned, sorted by name.
            return tagType.HasValue
                ? GetAllEntities<T>("objectstags", "LocationsTag_Type = @type", "LocationsTag_Name", new DbParam("@type", tagType.Value))
                : GetAllEntities<T>("objectstags", null, "LocationsTag_Name");
        }

        public T GetLocationsTagById<T>(long tagId)
        {
            return GetEntity<T>("objectstags", "LocationsTag_Id", tagId);
        }

        public T GetLocationsTagByCode<T>(string code)
        {
            return GetEntity<T>("objectstags", "LocationsTag_Code", code);
        }

        public T GetLocationsTagByName<T>(string name)
        {
            return GetEntity<T>("objectstags", "LocationsTag_Name", name);
        }

        public void AttachLocationTagToLocation(long locationId, long tagId, TagConnectionType connectionType)
        {
            AttachTag("Location", locationId, false, tagId, connectionType);
        }

        public void AttachLocationTagToGroup(long groupId, long tagId, TagConnectionType connectionType)
        {
            AttachTag("Location", groupId, true, tagId, connectionType);
        }

        public int RemoveLocationTagFromLocation(long locationId, long tagId, TagConnectionType connectionType)
        {
            return RemoveTag("Location", locationId, false, tagId, connectionType);
        }

        public int RemoveLocationTagFromGroup(long groupId, long tagId, TagConnectionType connectionType)
        {
            return RemoveTag("Location", groupId, true, tagId, connectionType);
        }

        public bool CheckIfTagAssignedForLocation(long locationId, long tagId, TagConnectionType connectionType)
        {
            // Only direct connections are checked; tags reached through the group are not.
            return Exists("TagsConnections", "TagKind = 'Location' AND IsGroup = 0 AND ParentId = @parent AND TagId = @tag AND ConnectionType = @type",
                new DbParam("@parent", locationId), new DbParam("@tag", tagId), new DbParam("@type", connectionType));
        }

        public T[] GetAllLocationTagsForLocation<T>(long locationId, GroupType tagType, TagConnectionType connectionType)
        {
            return GetConnectedTags<T>("Location", "objectstags", "LocationsTag_Id", "LocationsTag_Type", "LocationsTag_Name", "IsGroup = 0 AND c.ParentId = @parent", locationId, tagType, connectionType);
        }

        public T[] GetAllLocationTagsForGroup<T>(long groupId, GroupType tagType, TagConnectionType connectionType)
        {
            return GetConnectedTags<T>("Location", "objectstags", "LocationsTag_Id", "LocationsTag_Type", "LocationsTag_Name", "IsGroup = 1 AND c.ParentId = @parent", groupId, tagType, connectionType);
        }

        /// <summary>Tags attached to the location itself or to the group it belongs to.</summary>
        public T[] GetAllLocationTagsForLocationAndGroup<T>(long locationId, GroupType tagType, TagConnectionType connectionType)
        {
            // Locations are keyed by ID in objects, unlike the other owner tables.
            return GetConnectedTags<T>("Location", "objectstags", "LocationsTag_Id", "LocationsTag_Type", "LocationsTag_Name",
                "( ( IsGroup = 0 AND c.ParentId = @parent ) OR ( IsGroup = 1 AND c.ParentId IN ( SELECT GroupId FROM objects WHERE ID = @parent ) ) )",
                locationId, tagType, connectionType);
        }

        #endregion

        #region PartnersTag

        public void AddUpdatePartnersTag(object tag)
        {
            // Same scheme again, with partner column names and TagKind 'Partner'.
            AddUpdateEntity("PartnersTags", "Partners_Tags_Id", tag);
        }

        public DeletePermission CanDeletePartnersTag(long tagId)
        {
            // Only 'Partner' connections can block this delete.
            return Exists("TagsConnections", "TagKind = 'Partner' AND TagId = @id", new DbParam("@id", tagId)) ? DeletePermission.Used : DeletePermission.Yes;
        }

        public void DeletePartnersTag(long tagId)
        {
            // Connections are deleted first, so none is left pointing at a removed tag.
            ExecuteNonQuery("DELETE FROM TagsConnections WHERE TagKind = 'Partner' AND TagId = @id", new DbParam("@id", tagId));
            DeleteEntity("PartnersTags", "Partners_Tags_Id", tagId);
        }

        public List<T> GetAllPartnersTags<T>(GroupType? tagType)
        {
            return tagType.HasValue
                ? GetAllEntities<T>("PartnersTags", "Partners_Tags_Type = @type", "Partners_Tags_Name", new DbParam("@type", tagType.Value))
                : GetAllEntities<T>("PartnersTags", null, "Partners_Tags_Name");
        }

        public T GetPartnersTagById<T>(long tagId)
        {
            return GetEntity<T>("PartnersTags", "Partners_Tags_Id", tagId);
        }

        public T GetPartnersTagByCode<T>(string code)
        {
            return GetEntity<T>("PartnersTags", "Partners_Tags_Code", code);
        }

        public T GetPartnersTagByName<T>(string name)
        {
            return GetEntity<T>("PartnersTags", "Partners_Tags_Name", name);
        }

        public void AttachPartnerTagToPartner(long partnerId, long tagId, TagConnectionType connectionType)
        {
            AttachTag("Partner", partnerId, false, tagId, connectionType);
        }

        public void AttachPartnerTagToGroup(long groupId, long tagId, TagConnectionType connectionType)
        {
            AttachTag("Partner", groupId, true, tagId, connectionType);
        }

        public int RemovePartnerTagFromPartner(long partnerId, long tagId, TagConnectionType connectionType)
        {
            return RemoveTag("Partner", partnerId, false, tagId, connectionType);
        }

        public int RemovePartnerTagFromGroup(long groupId, long tagId, TagConnectionType connectionType)
        {
            return RemoveTag("Partner", groupId, true, tagId, connectionType);
        }

        public bool CheckIfTagAssignedForPartner(long partnerId, long tagId, TagConnectionType connectionType)
        {
            // Only direct connections are checked; tags reached through the group are not.
            return Exists("TagsConnections", "TagKind = 'Partner' AND IsGroup = 0 AND ParentId = @parent AND TagId = @tag AND ConnectionType = @type",
                new DbParam("@parent", partnerId), new DbParam("@tag", tagId), new DbParam("@type", connectionType));
        }

        public T[] GetAllPartnerTagsForPartner<T>(long partnerId, GroupType tagType, TagConnectionType connectionType)
        {
            return GetConnectedTags<T>("Partner", "PartnersTags", "Partners_Tags_Id", "Partners_Tags_Type", "Partners_Tags_Name", "IsGroup = 0 AND c.ParentId = @parent", partnerId, tagType, connectionType);
        }

        public T[] GetAllPartnerTagsForGroup<T>(long groupId, GroupType tagType, TagConnectionType connectionType)
        {
            return GetConnectedTags<T>("Partner", "PartnersTags", "Partners_Tags_Id", "Partners_Tags_Type", "Partners_Tags_Name", "IsGroup = 1 AND c.ParentId = @parent", groupId, tagType, connectionType);
        }

        /// <summary>Tags attached to the partner itself or to the group it belongs to.</summary>
        public T[] GetAllPartnerTagsForPartnerAndGroup<T>(long partnerId, GroupType tagType, TagConnectionType connectionType)
        {
            // Here the partner's group is found through the Partners table.
            return GetConnectedTags<T>("Partner", "PartnersTags", "Partners_Tags_Id", "Partners_Tags_Type", "Partners_Tags_Name",
                "( ( IsGroup = 0 AND c.ParentId = @parent ) OR ( IsGroup = 1 AND c.ParentId IN ( SELECT GroupId FROM Partners WHERE PartnerId = @parent ) ) )",
                partnerId, tagType, connectionType);
        }

        #endregion

        #region Item images

        public void AddUpdateItemImage(object image)
        {
            // Writes to goodsimages with Id_ItemImage as the key. The other image tables follow
            // the same pattern with their own columns.
            AddUpdateEntity("goodsimages", "Id_ItemImage", image);
        }

        public void DeleteItemImage(long imageId)
        {
            DeleteEntity("goodsimages", "Id_ItemImage", imageId);
        }

        public LazyListModel<T> GetAllItemImages<T>(long? itemId, bool thumbnailsOnly)
        {
            // Conditions are gathered so that none, one or both join with AND. With none, every
            // image of every item is returned.
            var where = new List<string>();
            var parameters = new List<DbParam>();
            if (itemId.HasValue)
            {
                where.Add("Id_ItemImage_Item = @parent");
                parameters.Add(new DbParam("@parent", itemId.Value));
            }
            if (thumbnailsOnly)
                where.Add("Id_ItemImage_Thumbnail = 1");
            // Sorted by owner, then position, so each item's images come together in display
            // order.
            return ToModel(GetAllEntities<T>("goodsimages", where.Count > 0 ? string.Join(" AND ", where) : null, "Id_ItemImage_Item, Id_ItemImage_OrderNo", parameters.ToArray()));
        }

        public T GetItemImage<T>(long itemId, int position, bool thumbnail)
        {
            // Owner, position and thumbnail flag together pick the image.
            return ExecuteObject<T>("SELECT * FROM goodsimages WHERE Id_ItemImage_Item = @parent AND Id_ItemImage_OrderNo = @position AND Id_ItemImage_Thumbnail = @thumbnail",
                new DbParam("@parent", itemId), new DbParam("@position", position), new DbParam("@thumbnail", thumbnail));
        }

        /// <summary>Moves the image at primaryPosition to the first place; the ones before it move one place down.</summary>
        public void ReorderItemImages(long itemId, int primaryPosition)
        {
            // The shared reorder is given the table, the owner column and the position column. The
            // other image kinds call it the same way.
            ReorderImages("goodsimages", "Id_ItemImage_Item", "Id_ItemImage_OrderNo", itemId, primaryPosition);
        }

        /// <summary>Images by (owner id, position, thumbnail) keys.</summary>
        public List<T> GetItemsImagesByIds<T>(IEnumerable<ObjectsContainer<long, int, bool>> ids)
        {
            // One query runs per key. Keys without an image are skipped, so the result may be
            // shorter than ids but keeps their order.
            var result = new List<T>();
            foreach (var id in ids)
            {
                var image = GetItemImage<T>(id.Value1, id.Value2, id.Value3);
                if (image != null)
                    result.Add(image);
            }
            return result;
        }

        #endregion

        #region Location images

        public void AddUpdateLocationImage(object image)
        {
            AddUpdateEntity("objectsimages", "LocationImageId", image);
        }

        public void DeleteLocationImage(long imageId)
        {
            DeleteEntity("objectsimages", "LocationImageId", imageId);
        }

        public LazyListModel<T> GetAllLocationImages<T>(long? locationId, bool thumbnailsOnly)
        {
            // Same filter building as for item images, with the location columns.
            var where = new List<string>();
            var parameters = new List<DbParam>();
            if (locationId.HasValue)
            {
                where.Add("LocationImageLocationId = @parent");
                parameters.Add(new DbParam("@parent", locationId.Value));
            }
            if (thumbnailsOnly)
                where.Add("LocationImageIsThumbnail = 1");
            // Sorted by location, then position.
            return ToModel(GetAllEntities<T>("objectsimages", where.Count > 0 ? string.Join(" AND ", where) : null, "LocationImageLocationId, LocationImagePosition", parameters.ToArray()));
        }

        public T GetLocationImage<T>(long locationId, int position, bool thumbnail)
        {
            return ExecuteObject<T>("SELECT * FROM objectsimages WHERE LocationImageLocationId = @parent AND LocationImagePosition = @position AND LocationImageIsThumbnail = @thumbnail",
                new DbParam("@parent", locationId), new DbParam("@position", position), new DbParam("@thumbnail", thumbnail));
        }

        /// <summary>Moves the image at primaryPosition to the first place; the ones before it move one place down.</summary>
        public void ReorderLocationImages(long locationId, int primaryPosition)
        {
            ReorderImages("objectsimages", "LocationImageLocationId", "LocationImagePosition", locationId, primaryPosition);
        }

        /// <summary>Images by (owner id, position, thumbnail) keys.</summary>
        public List<T> GetLocationsImagesByIds<T>(IEnumerable<ObjectsContainer<long, int, bool>> ids)
        {
            // Same per-key lookup: missing images are skipped, and the order follows ids.
            var result = new List<T>();
            foreach (var id in ids)
            {
                var image = GetLocationImage<T>(id.Value1, id.Value2, id.Value3);
                if (image != null)
                    result.Add(image);
            }
            return result;
        }

        #endregion

        #region Partner images

        public void AddUpdatePartnerImage(object image)
        {
            AddUpdateEntity("PartnersImages", "PartnerImage_Id", image);
        }

        public void DeletePartnerImage(long imageId)
        {
            DeleteEntity("PartnersImages", "PartnerImage_Id", imageId);
        }

        public LazyListModel<T> GetAllPartnerImages<T>(long? partnerId, bool thumbnailsOnly)
        {
            // Same filter building as for item images, with the partner columns.
            var where = new List<string>();
            var parameters = new List<DbParam>();
            if (partnerId.HasValue)
            {
                where.Add("PartnerImage_PartnerId = @parent");
                parameters.Add(new DbParam("@parent", partnerId.Value));
            }
            if (thumbnailsOnly)
                where.Add("PartnerImage_IsThumbnail = 1");
            // Sorted by partner, then position.
            return ToModel(GetAllEntities<T>("PartnersImages", where.Count > 0 ? string.Join(" AND ", where) : null, "PartnerImage_PartnerId, PartnerImage_Position", parameters.ToArray()));
        }

        public T GetPartnerImage<T>(long partnerId, int position, bool thumbnail)
        {
            return ExecuteObject<T>("SELECT * FROM PartnersImages WHERE PartnerImage_PartnerId = @parent AND PartnerImage_Position = @position AND PartnerImage_IsThumbnail = @thumbnail",
                new DbParam("@parent", partnerId), new DbParam("@position", position), new DbParam("@thumbnail", thumbnail));
        }

        /// <summary>Moves the image at primaryPosition to the first place; the ones before it move one place down.</summary>
        public void ReorderPartnerImages(long partnerId, int primaryPosition)
        {
            ReorderImages("PartnersImages", "PartnerImage_PartnerId", "PartnerImage_Position", partnerId, primaryPosition);
        }

        /// <summary>Images by (owner id, position, thumbnail) keys.</summary>
        public List<T> GetPartnersImagesByIds<T>(IEnumerable<ObjectsContainer<long, int, bool>> ids)
        {
            // Same per-key lookup: missing images are skipped, and the order follows ids.
            var result = new List<T>();
            foreach (var id in ids)
            {
                var image = GetPartnerImage<T>(id.Value1, id.Value2, id.Value3);
                if (image != null)
                    result.Add(image);
            }
            return result;
        }

        #endregion

        #region User images

        public void AddUpdateUserImage(object image)
        {
            // The users table uses lower-case column names, with user_image_id as the key.
            AddUpdateEntity("UsersImages", "user_image_id", image);
        }

        public void DeleteUserImage(long imageId)
        {
            DeleteEntity("UsersImages", "user_image_id", imageId);
        }

        public LazyListModel<T> GetAllUserImages<T>(long? userId, bool thumbnailsOnly)
        {
            // Same filter building as for item images, with the user columns.
            var where = new List<string>();
            var parameters = new List<DbParam>();
            if (userId.HasValue)
            {
                where.Add("user_id = @parent");
                parameters.Add(new DbParam("@parent", userId.Value));
            }
            if (thumbnailsOnly)
                where.Add("user_image_thumbnail = 1");
            // Sorted by user, then position.
            return ToModel(GetAllEntities<T>("UsersImages", where.Count > 0 ? string.Join(" AND ", where) : null, "user_id, user_image_position", parameters.ToArray()));
        }

        public T GetUserImage<T>(long userId, int position, bool thumbnail)
        {
            return ExecuteObject<T>("SELECT * FROM UsersImages WHERE user_id = @parent AND user_image_position = @position AND user_image_thumbnail = @thumbnail",
                new DbParam("@parent", userId), new DbParam("@position", position), new DbParam("@thumbnail", thumbnail));
        }

        /// <summary>Moves the image at primaryPosition to the first place; the ones before it move one place down.</summary>
        public void ReorderUserImages(long userId, int primaryPosition)
        {
            ReorderImages("UsersImages", "user_id", "user_image_position", userId, primaryPosition);
        }

        /// <summary>Images by (owner id, position, thumbnail) keys.</summary>
        public List<T> GetUsersImagesByIds<T>(IEnumerable<ObjectsContainer<long, int, bool>> ids)
        {
            // Same per-key lookup: missing images are skipped, and the order follows ids.
            var result = new List<T>();
            foreach (var id in ids)
            {
                var image = GetUserImage<T>(id.Value1, id.Value2, id.Value3);
                if (image != null)
                    result.Add(image);
            }
            return result;
        }

        #endregion

    }
}
