using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Warehouse.Business.Entities;
using Warehouse.Data.Model;

namespace Warehouse.Data
{
    /// <summary>
    /// The catalogue: items, partners, locations, VAT groups, payment types, the groups of items,
    /// partners, locations and users, user tags, turnover types, payment accounts, the cash book
    /// and lots.
    /// </summary>
    public abstract partial class DataProvider
    {
        #region Items

        /// <summary>
        /// Needs the alias i for goods. It sums every location and lot, and an item with no Store
        /// rows gets 0.
        /// </summary>
        private const string ItemAvailabilityColumn = "COALESCE(( SELECT SUM(s.Qtty) FROM Store s WHERE s.ItemId = i.ItemId ), 0) AS Quantity";

        public void AddUpdateItem(object item)
        {
            AddUpdateEntity("goods", "ItemId", item);
        }

        public DeletePermission CanDeleteItem(long itemId)
        {
            // Store rows count as use here, while DeleteItem checks only Operations and removes
            // Store rows itself.
            return UsedInAny(itemId, "Operations.ItemId", "Store.ItemId") ? DeletePermission.Used : DeletePermission.Yes;
        }

        /// <summary>Deletes the item; an item that operations refer to is only marked deleted.</summary>
        public void DeleteItem(long itemId)
        {
            // In one transaction, so the child rows and the item go together or not at all.
            BeginTransaction();
            try
            {
                var used = UsedInAny(itemId, "Operations.ItemId");
                if (!used)
                {
                    // The child rows go only when no operation refers to the item; a used item
                    // keeps them.
                    ExecuteNonQuery("DELETE FROM Store WHERE ItemId = @id", new DbParam("@id", itemId));
                    ExecuteNonQuery("DELETE FROM TagsConnections WHERE TagKind = 'Item' AND IsGroup = 0 AND ParentId = @id", new DbParam("@id", itemId));
                    DeleteEntity("goodsproperties", "Id_ItemProperty_Item", itemId);
                    DeleteEntity("goodsimages", "Id_ItemImage_Item", itemId);
                }
                DeleteOrMarkDeleted("goods", "ItemId", itemId, used);
                CommitTransaction();
            }
            catch
            {
                RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Items of a group (all when null) that carry all the tags (any when null), whose type has
        /// a flag of includeTypes (any when None) and none of excludeTypes. With loadAvailability or
        /// onlyAvailable the Quantity column holds the item's quantity in all locations; onlyAvailable
        /// keeps the items with a positive one.
        /// </summary>
        public IManageableListModel<T> GetAllItems<T>(long? groupId, long[] tagIds, bool onlyAvailable, bool includeDeleted, bool loadAvailability, ItemType includeTypes, ItemType excludeTypes)
        {
            var where = new List<string>();
            var parameters = new List<DbParam>();
            if (!includeDeleted)
                where.Add(NotDeleted("i"));
            if (groupId.HasValue)
            {
                where.Add("i.GroupId = @group");
                parameters.Add(new DbParam("@group", groupId.Value));
            }
            AddTagConditions(where, parameters, "Item", "i.ItemId", tagIds);
            if (includeTypes != ItemType.None)
            {
                where.Add("( COALESCE(i.ItemType, 0) & @include ) <> 0");
                parameters.Add(new DbParam("@include", (long)includeTypes));
            }
            if (excludeTypes != ItemType.None)
            {
                where.Add("( COALESCE(i.ItemType, 0) & @exclude ) = 0");
                parameters.Add(new DbParam("@exclude", (long)excludeTypes));
            }

            var sql = "SELECT i.*" + (onlyAvailable || loadAvailability ? ", " + ItemAvailabilityColumn : string.Empty) + " FROM goods i";
            if (where.Count > 0)
                sql += " WHERE " + string.Join(" AND ", where);
            // Quantity is a select alias, which the WHERE of the same SELECT cannot use; hence the
            // outer query.
            if (onlyAvailable)
                sql = "SELECT * FROM ( " + sql + " ) a WHERE a.Quantity > 0";
            // When wrapped, this applies to the outer query; ItemName comes through i.*.
            sql += " ORDER BY ItemName";
            return ToModel(ExecuteList<T>(sql, parameters.ToArray()));
        }

        public T[] GetItemsByParentId<T>(long parentId)
        {
            // Deleted children are left out.
            return GetAllEntities<T>("goods", "ItemParentId = @parent AND " + NotDeleted(), "ItemName", new DbParam("@parent", parentId)).ToArray();
        }

        public T[] GetItemsByIds<T>(long[] ids)
        {
            if (ids == null || ids.Length == 0)
                return new T[0];

            var parameters = new List<DbParam>();
            var result = new List<T>();
            // In chunks, so that long lists stay under the parameter limit.
            for (var start = 0; start < ids.Length; start += 500)
            {
                // Cleared so each chunk's names restart at @id0 and only its own values are
                // passed.
                parameters.Clear();
                var list = InList("id", ids.Skip(start).Take(500), parameters);
                result.AddRange(GetAllEntities<T>("goods", "ItemId IN " + list, "ItemId", parameters.ToArray()));
            }
            return result.ToArray();
        }

        public T GetItemById<T>(long id)
        {
            // No DeletedFlag filter: a deleted item is still found by id, unlike the lookups by
            // code, name, barcode or catalogue.
            return GetEntity<T>("goods", "ItemId", id);
        }

        public T GetItemByCode<T>(string code)
        {
            // Deleted items are skipped. When live items share a code, the rows come lowest ItemId
            // first.
            return ExecuteObject<T>("SELECT * FROM goods WHERE ItemCode = @value AND " + NotDeleted() + " ORDER BY ItemId", new DbParam("@value", code));
        }

        public T GetItemByName<T>(string name)
        {
            return ExecuteObject<T>("SELECT * FROM goods WHERE ItemName = @value AND " + NotDeleted() + " ORDER BY ItemId", new DbParam("@value", name));
        }

        public T GetItemByBarcode<T>(string barcode)
        {
            // A match in any of the three barcode columns counts.
            return ExecuteObject<T>("SELECT * FROM goods WHERE ( ItemBarcode1 = @value OR ItemBarcode2 = @value OR ItemBarcode3 = @value ) AND " + NotDeleted() + " ORDER BY ItemId",
                new DbParam("@value", barcode));
        }

        public T GetItemByCatalog<T>(string catalog)
        {
            return ExecuteObject<T>("SELECT * FROM goods WHERE ( ItemCatalog1 = @value OR ItemCatalog2 = @value OR ItemCatalog3 = @value ) AND " + NotDeleted() + " ORDER BY ItemId",
                new DbParam("@value", catalog));
        }

        /// <summary>
        /// Quantity of the item in the location's store; with subtractRestaurantOrders the quantities
        /// of the open restaurant orders of the location are taken off.
        /// </summary>
        public double GetItemAvailability(long itemId, long locationId, bool subtractRestaurantOrders)
        {
            // Sums every lot of the item in this one location.
            var quantity = ExecuteScalar<double>("SELECT COALESCE(SUM(Qtty), 0) FROM Store WHERE ItemId = @item AND LocationId = @location",
                new DbParam("@item", itemId), new DbParam("@location", locationId));
            // The result can go below zero when open orders exceed the stock.
            if (subtractRestaurantOrders)
                quantity -= ExecuteScalar<double>("SELECT COALESCE(SUM(" + DetailQuantityColumn + "), 0) FROM Operations WHERE OperationType = @type AND ItemId = @item AND LocationId = @location",
                    new DbParam("@type", OperationType.RestaurantOrder), new DbParam("@item", itemId), new DbParam("@location", locationId));
            return quantity;
        }

        /// <summary>Price, discount and date of the item's last purchase in the location; (0, 0, MinValue) when none.</summary>
        public ObjectsContainer<double, double, DateTime> GetItemLastPurchasePriceDiscountDate(long itemId, long locationId)
        {
            // Newest date first, with the highest detail id breaking ties; lines with zero
            // quantity are skipped.
            var result = ExecuteObject<ObjectsContainer<double, double, DateTime>>("SELECT " + DetailPriceInColumn + ", " + DetailDiscountColumn + ", OperationDate FROM Operations " +
                "WHERE OperationType = @type AND ItemId = @item AND LocationId = @location AND " + DetailQuantityColumn + " <> 0 ORDER BY OperationDate DESC, OperationDetailId DESC LIMIT 1",
                new DbParam("@type", OperationType.Purchase), new DbParam("@item", itemId), new DbParam("@location", locationId));
            // No purchase gives zeros and DateTime.MinValue, never null.
            return result ?? new ObjectsContainer<double, double, DateTime>(0, 0, DateTime.MinValue);
        }

        /// <summary>An item with a negative quantity in the store of some location, or default.</summary>
        public T GetItemWithNegativeAvailability<T>()
        {
            // Sums are per item and location, so an item negative in one location is found even
            // when its total is positive. The lowest ItemId comes first.
            return ExecuteObject<T>("SELECT i.*, s.Quantity AS Quantity FROM goods i JOIN ( SELECT ItemId, LocationId, SUM(Qtty) AS Quantity FROM Store GROUP BY ItemId, LocationId ) s " +
                "ON s.ItemId = i.ItemId WHERE s.Quantity < 0 ORDER BY i.ItemId LIMIT 1");
        }

        #endregion

        #region Partners

        public void AddUpdatePartner(object partner)
        {
            AddUpdateEntity("Partners", "PartnerId", partner);
        }

        public DeletePermission CanDeletePartner(long partnerId)
        {
            // Id 1 is never deletable, whatever refers to it.
            if (partnerId == 1)
                return DeletePermission.DeletingCurrentNotAllowed;

            return UsedInAny(partnerId, "Operations.PartnerId", "Payments.PaymentPartnerId") ? DeletePermission.Used : DeletePermission.Yes;
        }

        /// <summary>Deletes the partner; a partner that operations or payments refer to is only marked deleted.</summary>
        public void DeletePartner(long partnerId)
        {
            BeginTransaction();
            try
            {
                // The same test as CanDeletePartner, made again inside the transaction.
                var used = UsedInAny(partnerId, "Operations.PartnerId", "Payments.PaymentPartnerId");
                if (!used)
                {
                    ExecuteNonQuery("DELETE FROM TagsConnections WHERE TagKind = 'Partner' AND IsGroup = 0 AND ParentId = @id", new DbParam("@id", partnerId));
                    DeleteEntity("PartnersProperties", "PartnerId", partnerId);
                    DeleteEntity("PartnersImages", "PartnerImage_PartnerId", partnerId);
                }
                DeleteOrMarkDeleted("Partners", "PartnerId", partnerId, used);
                CommitTransaction();
            }
            catch
            {
                RollbackTransaction();
                throw;
            }
        }

        public IManageableListModel<T> GetAllPartners<T>(long? groupId)
        {
            // Deleted partners are always left out here.
            return groupId.HasValue
                ? ToModel(GetAllEntities<T>("Partners", "GroupId = @group AND " + NotDeleted(), "PartnerName", new DbParam("@group", groupId.Value)))
                : ToModel(GetAllEntities<T>("Partners", NotDeleted(), "PartnerName"));
        }

        public T GetPartnerById<T>(long id)
        {
            // Finds deleted partners too.
            return GetEntity<T>("Partners", "PartnerId", id);
        }

        public T GetPartnerByCode<T>(string code)
        {
            return ExecuteObject<T>("SELECT * FROM Partners WHERE PartnerCode = @value AND " + NotDeleted() + " ORDER BY PartnerId", new DbParam("@value", code));
        }

        public T GetPartnerByName<T>(string name)
        {
            return ExecuteObject<T>("SELECT * FROM Partners WHERE PartnerName = @value AND " + NotDeleted() + " ORDER BY PartnerId", new DbParam("@value", name));
        }

        public T GetPartnerByCard<T>(string cardNumber)
        {
            return ExecuteObject<T>("SELECT * FROM Partners WHERE PartnerCardNumber = @value AND " + NotDeleted() + " ORDER BY PartnerId", new DbParam("@value", cardNumber));
        }

        #endregion

        #region Locations

        public void AddUpdateLocation(object location)
        {
            // The cast requires a Location entity. The id is read before saving, since
            // AddUpdateEntity sets the new id back on the entity.
            var isNew = ((Warehouse.Business.Entities.Location)location).Id <= 0;
            var id = AddUpdateEntity("objects", "ID", location);
            if (isNew)
                OnLocationAdded(id);
        }

        public DeletePermission CanDeleteLocation(long locationId)
        {
            // Id 1 is never deletable, whatever refers to it.
            if (locationId == 1)
                return DeletePermission.DeletingCurrentNotAllowed;

            return UsedInAny(locationId, "Operations.LocationId", "Payments.PaymentLocationId") ? DeletePermission.Used : DeletePermission.Yes;
        }

        /// <summary>Deletes the location; a location that operations refer to is only marked deleted.</summary>
        public void DeleteLocation(long locationId)
        {
            BeginTransaction();
            try
            {
                // Payments count as use here too, matching CanDeleteLocation.
                var used = UsedInAny(locationId, "Operations.LocationId", "Payments.PaymentLocationId");
                if (!used)
                {
                    // The location's Store rows go with it when nothing refers to it.
                    ExecuteNonQuery("DELETE FROM Store WHERE LocationId = @id", new DbParam("@id", locationId));
                    ExecuteNonQuery("DELETE FROM TagsConnections WHERE TagKind = 'Location' AND IsGroup = 0 AND ParentId = @id", new DbParam("@id", locationId));
                    DeleteEntity("objectsproperties", "LocationPropertyLocationId", locationId);
                    DeleteEntity("objectsimages", "LocationImageLocationId", locationId);
                }
                DeleteOrMarkDeleted("objects", "ID", locationId, used);
                CommitTransaction();
            }
            catch
            {
                RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Adds its parameters to the caller's list and returns null when there are no conditions,
        /// so callers leave out WHERE.
        /// </summary>
        private string LocationsWhere(long? groupId, long[] locationsTagIds, bool includeDeleted, List<DbParam> parameters)
        {
            var where = new List<string>();
            if (!includeDeleted)
                where.Add(NotDeleted());
            if (groupId.HasValue)
            {
                where.Add("GroupId = @group");
                parameters.Add(new DbParam("@group", groupId.Value));
            }
            AddTagConditions(where, parameters, "Location", "ID", locationsTagIds);
            return where.Count > 0 ? string.Join(" AND ", where) : null;
        }

        public IManageableListModel<T> GetAllLocations<T>(long? groupId, long[] locationsTagIds, bool includeDeleted)
        {
            var parameters = new List<DbParam>();
            var where = LocationsWhere(groupId, locationsTagIds, includeDeleted, parameters);
            return ToModel(GetAllEntities<T>("objects", where, "LocationName", parameters.ToArray()));
        }

        public int GetLocationsCount(long? groupId, long[] locationsTagIds, bool includeDeleted)
        {
            var parameters = new List<DbParam>();
            var where = LocationsWhere(groupId, locationsTagIds, includeDeleted, parameters);
            // Counts with the same conditions GetAllLocations uses.
            return ExecuteScalar<int>("SELECT COUNT(*) FROM objects" + (where == null ? string.Empty : " WHERE " + where), parameters.ToArray());
        }

        public T GetLocationById<T>(long id)
        {
            return GetEntity<T>("objects", "ID", id);
        }

        public T GetLocationByCode<T>(string code)
        {
            return ExecuteObject<T>("SELECT * FROM objects WHERE LocationCode = @value AND " + NotDeleted() + " ORDER BY ID", new DbParam("@value", code));
        }

        public T GetLocationByName<T>(string name)
        {
            return ExecuteObject<T>("SELECT * FROM objects WHERE LocationName = @value AND " + NotDeleted() + " ORDER BY ID", new DbParam("@value", name));
        }

        /// <summary>Rows of the open restaurant orders: restaurant order lines with a quantity.</summary>
        private string OpenRestaurantOrderRows
        {
            // Every query using this must pass @orderType.
            get { return "OperationType = @orderType AND " + DetailQuantityColumn + " <> 0"; }
        }

        /// <summary>Ids of the locations (and child locations) with open restaurant orders, of one operator when given.</summary>
        public IEnumerable<long> GetAllLocationsWithRestaurantOrders(long? operatorId)
        {
            // UNION drops repeats, so a location holding orders both directly and as a child
            // location appears once. @user goes in even when null; the SQL refers to it only when
            // an operator is given.
            return ExecuteList<long>("SELECT DISTINCT LocationId FROM Operations WHERE " + OpenRestaurantOrderRows + (operatorId.HasValue ? " AND UserId = @user" : string.Empty) +
                " UNION SELECT DISTINCT ChildLocationId FROM Operations WHERE " + OpenRestaurantOrderRows + " AND ChildLocationId IS NOT NULL" +
                (operatorId.HasValue ? " AND UserId = @user" : string.Empty),
                new DbParam("@orderType", OperationType.RestaurantOrder), new DbParam("@user", operatorId));
        }

        public bool LocationHasRestaurantOrders(long locationId, long? partnerId, long? userId)
        {
            // An order counts whether this location is the order's location or its child location.
            return Exists("Operations", OpenRestaurantOrderRows + " AND ( LocationId = @location OR ChildLocationId = @location )" +
                (partnerId.HasValue ? " AND PartnerId = @partner" : string.Empty) + (userId.HasValue ? " AND UserId = @user" : string.Empty),
                new DbParam("@orderType", OperationType.RestaurantOrder), new DbParam("@location", locationId),
                new DbParam("@partner", partnerId), new DbParam("@user", userId));
        }

        /// <summary>True when an order of the group location is kept under one of its child locations.</summary>
        public bool LocationHasChildLocationWithOrders(long locationId)
        {
            // Orders whose child location is the location itself are not counted.
            return Exists("Operations", OpenRestaurantOrderRows + " AND LocationId = @location AND ChildLocationId IS NOT NULL AND ChildLocationId <> @location",
                new DbParam("@orderType", OperationType.RestaurantOrder), new DbParam("@location", locationId));
        }

        #endregion

        #region VAT groups and payment types

        public void AddUpdateVATGroup(object group)
        {
            AddUpdateEntity("VATGroups", "VATGroupId", group);
        }

        public DeletePermission CanDeleteVATGroup(long groupId)
        {
            // Any goods row counts, deleted ones included, since no DeletedFlag filter applies.
            return UsedInAny(groupId, "goods.ItemVatGroupId") ? DeletePermission.CurrentEntityIsUsed : DeletePermission.Yes;
        }

        public void DeleteVATGroup(long groupId)
        {
            // Removes the row whatever refers to it; CanDeleteVATGroup is the check.
            DeleteEntity("VATGroups", "VATGroupId", groupId);
        }

        public List<T> GetAllVATGroups<T>()
        {
            return GetAllEntities<T>("VATGroups", null, "VATGroupId");
        }

        public T GetVATGroupById<T>(long id)
        {
            return GetEntity<T>("VATGroups", "VATGroupId", id);
        }

        public T GetVATGroupByCode<T>(string code)
        {
            return GetEntity<T>("VATGroups", "VATGroupCode", code);
        }

        public T GetVATGroupByName<T>(string name)
        {
            return GetEntity<T>("VATGroups", "VATGroupName", name);
        }

        public void AddUpdatePaymentType(object paymentType)
        {
            AddUpdateEntity("PaymentTypes", "PaymentTypeId", paymentType);
        }

        public void DeletePaymentType(long paymentTypeId)
        {
            DeleteEntity("PaymentTypes", "PaymentTypeId", paymentTypeId);
        }

        public List<T> GetAllPaymentTypes<T>()
        {
            return GetAllEntities<T>("PaymentTypes", null, "PaymentTypeId");
        }

        public T GetPaymentTypeById<T>(long id)
        {
            return GetEntity<T>("PaymentTypes", "PaymentTypeId", id);
        }

        public T GetPaymentTypeByCode<T>(string code)
        {
            return GetEntity<T>("PaymentTypes", "PaymentTypeCode", code);
        }

        public T GetPaymentTypeByName<T>(string name)
        {
            return GetEntity<T>("PaymentTypes", "PaymentType_Name", name);
        }

        #endregion

        #region Groups of items, partners, locations and users

        /// <summary>
        /// A group may go when no entity is in it and it has no child groups (codes that start
        /// with its code).
        /// </summary>
        private DeletePermission CanDeleteGroup(string groupTable, string idColumn, string codeColumn, string entityTable, long groupId)
        {
            // Any entity in the group counts, deleted rows included.
            if (Exists(entityTable, "GroupId = @id", new DbParam("@id", groupId)))
                return DeletePermission.CurrentEntityIsUsed;

            var code = ExecuteScalar<string>("SELECT " + codeColumn + " FROM " + groupTable + " WHERE " + idColumn + " = @id", new DbParam("@id", groupId));
            // '%' and '_' are stripped from the code and "_%" is added, so only longer codes that
            // begin with it match. E.g. code "01" gives "01_%", which matches "010" and "01A5" but
            // not "01". An empty or null code skips this check.
            if (!string.IsNullOrEmpty(code) && Exists(groupTable, codeColumn + " LIKE @code AND " + idColumn + " <> @id",
                new DbParam("@code", code.Replace("%", string.Empty).Replace("_", string.Empty) + "_%"), new DbParam("@id", groupId)))
                return DeletePermission.CurrentEntityIsUsed;

            return DeletePermission.Yes;
        }

        public void AddUpdateItemsGroup(object group)
        {
            AddUpdateEntity("goodsgroups", "ItemsGroupId", group);
        }

        public DeletePermission CanDeleteItemsGroup(long groupId)
        {
            return CanDeleteGroup("goodsgroups", "ItemsGroupId", "ItemsGroupCode", "goods", groupId);
        }

        public void DeleteItemsGroup(long groupId)
        {
            // Tag links of the group itself (IsGroup = 1) go before the group row.
            ExecuteNonQuery("DELETE FROM TagsConnections WHERE TagKind = 'Item' AND IsGroup = 1 AND ParentId = @id", new DbParam("@id", groupId));
            DeleteEntity("goodsgroups", "ItemsGroupId", groupId);
        }

        public List<T> GetAllItemsGroups<T>()
        {
            return GetAllEntities<T>("goodsgroups", null, "ItemsGroupCode");
        }

        public T GetItemsGroupById<T>(long id)
        {
            return GetEntity<T>("goodsgroups", "ItemsGroupId", id);
        }

        public T GetItemsGroupByCode<T>(string code)
        {
            return GetEntity<T>("goodsgroups", "ItemsGroupCode", code);
        }

        public T GetItemsGroupByName<T>(string name)
        {
            return GetEntity<T>("goodsgroups", "ItemsGroupName", name);
        }

        public void AddUpdatePartnersGroup(object group)
        {
            AddUpdateEntity("PartnersGroups", "PartnersGroupId", group);
        }

        public DeletePermission CanDeletePartnersGroup(long groupId)
        {
            return CanDeleteGroup("PartnersGroups", "PartnersGroupId", "PartnersGroupCode", "Partners", groupId);
        }

        public void DeletePartnersGroup(long groupId)
        {
            ExecuteNonQuery("DELETE FROM TagsConnections WHERE TagKind = 'Partner' AND IsGroup = 1 AND ParentId = @id", new DbParam("@id", groupId));
            DeleteEntity("PartnersGroups", "PartnersGroupId", groupId);
        }

        public List<T> GetAllPartnersGroups<T>()
        {
            return GetAllEntities<T>("PartnersGroups", null, "PartnersGroupCode");
        }

        public T GetPartnersGroupById<T>(long id)
        {
            return GetEntity<T>("PartnersGroups", "PartnersGroupId", id);
        }

        public T GetPartnersGroupByCode<T>(string code)
        {
            return GetEntity<T>("PartnersGroups", "PartnersGroupCode", code);
        }

        public T GetPartnersGroupByName<T>(string name)
        {
            return GetEntity<T>("PartnersGroups", "PartnersGroupName", name);
        }

        public void AddUpdateLocationsGroup(object group)
        {
            AddUpdateEntity("objectsgroups", "LocationsGroupId", group);
        }

        public DeletePermission CanDeleteLocationsGroup(long groupId)
        {
            return CanDeleteGroup("objectsgroups", "LocationsGroupId", "LocationsGroupCode", "objects", groupId);
        }

        public void DeleteLocationsGroup(long groupId)
        {
            ExecuteNonQuery("DELETE FROM TagsConnections WHERE TagKind = 'Location' AND IsGroup = 1 AND ParentId = @id", new DbParam("@id", groupId));
            DeleteEntity("objectsgroups", "LocationsGroupId", groupId);
        }

        public List<T> GetAllLocationsGroups<T>()
        {
            return GetAllEntities<T>("objectsgroups", null, "LocationsGroupCode");
        }

        public T GetLocationsGroupById<T>(long id)
        {
            return GetEntity<T>("objectsgroups", "LocationsGroupId", id);
        }

        public T GetLocationsGroupByCode<T>(string code)
        {
            return GetEntity<T>("objectsgroups", "LocationsGroupCode", code);
        }

        public T GetLocationsGroupByName<T>(string name)
        {
            return GetEntity<T>("objectsgroups", "LocationsGroupName", name);
        }

        public void AddUpdateUsersGroup(object group)
        {
            AddUpdateEntity("UsersGroups", "UsersGroupId", group);
        }

        public DeletePermission CanDeleteUsersGroup(long groupId)
        {
            return CanDeleteGroup("UsersGroups", "UsersGroupId", "UsersGroupCode", "Users", groupId);
        }

        public void DeleteUsersGroup(long groupId)
        {
            DeleteEntity("UsersGroups", "UsersGroupId", groupId);
        }

        public List<T> GetAllUsersGroups<T>()
        {
            return GetAllEntities<T>("UsersGroups", null, "UsersGroupCode");
        }

        public T GetUsersGroupById<T>(long id)
        {
            return GetEntity<T>("UsersGroups", "UsersGroupId", id);
        }

        public T GetUsersGroupByCode<T>(string code)
        {
            return GetEntity<T>("UsersGroups", "UsersGroupCode", code);
        }

        public T GetUsersGroupByName<T>(string name)
        {
            return GetEntity<T>("UsersGroups", "UsersGroupName", name);
        }

        #endregion

        #region Users tags

        public void AddUpdateUsersTag(object tag)
        {
            AddUpdateEntity("UsersTags", "UsersTagId", tag);
        }

        public DeletePermission CanDeleteUsersTag(long tagId)
        {
            // Any connection to the tag counts, whether IsGroup is set or not.
            return Exists("TagsConnections", "TagKind = 'User' AND TagId = @id", new DbParam("@id", tagId)) ? DeletePermission.CurrentEntityIsUsed : DeletePermission.Yes;
        }

        public void DeleteUsersTag(long tagId)
        {
            // All its connections go first, group ones included.
            ExecuteNonQuery("DELETE FROM TagsConnections WHERE TagKind = 'User' AND TagId = @id", new DbParam("@id", tagId));
            DeleteEntity("UsersTags", "UsersTagId", tagId);
        }

        public List<T> GetAllUsersTags<T>()
        {
            return GetAllEntities<T>("UsersTags", null, "UsersTagName");
        }

        public T GetUsersTagById<T>(long id)
        {
            return GetEntity<T>("UsersTags", "UsersTagId", id);
        }

        public T GetUsersTagByCode<T>(string code)
        {
            return GetEntity<T>("UsersTags", "UsersTagCode", code);
        }

        public T GetUsersTagByName<T>(string name)
        {
            return GetEntity<T>("UsersTags", "UsersTagName", name);
        }

        public T[] GetAllUserTagsForUser<T>(long userId)
        {
            return ExecuteList<T>("SELECT DISTINCT t.* FROM UsersTags t JOIN TagsConnections c ON c.TagId = t.UsersTagId " +
                "WHERE c.TagKind = 'User' AND c.IsGroup = 0 AND c.ParentId = @user ORDER BY t.UsersTagName", new DbParam("@user", userId)).ToArray();
        }

        public void AttachUserTagToUser(long userId, long tagId)
        {
            // Uses the default connection type; attaching a tag that is already attached adds no
            // row.
            AttachTag("User", userId, false, tagId, default(TagConnectionType));
        }

        public int RemoveUserTagFromUser(long userId, long tagId)
        {
            // Removes the link whatever its ConnectionType, unlike RemoveTag.
            return ExecuteNonQuery("DELETE FROM TagsConnections WHERE TagKind = 'User' AND IsGroup = 0 AND ParentId = @user AND TagId = @tag",
                new DbParam("@user", userId), new DbParam("@tag", tagId));
        }

        public bool CheckIfTagAssignedForUser(long userId, long tagId)
        {
            return Exists("TagsConnections", "TagKind = 'User' AND IsGroup = 0 AND ParentId = @user AND TagId = @tag",
                new DbParam("@user", userId), new DbParam("@tag", tagId));
        }

        #endregion

        #region Turnover types, payment accounts, cash book, lots

        public void AddUpdateTurnoverType(object type)
        {
            AddUpdateEntity("TurnoverTypes", "TurnoverTypeId", type);
        }

        public List<T> GetAllTurnoverTypes<T>()
        {
            return GetAllEntities<T>("TurnoverTypes", null, "TurnoverTypeId");
        }

        public T GetTurnoverTypeById<T>(long id)
        {
            return GetEntity<T>("TurnoverTypes", "TurnoverTypeId", id);
        }

        public T GetTurnoverTypeByCode<T>(string code)
        {
            return GetEntity<T>("TurnoverTypes", "TurnoverTypeCode", code);
        }

        public T GetTurnoverTypeByName<T>(string name)
        {
            return GetEntity<T>("TurnoverTypes", "TurnoverTypeName", name);
        }

        public void AddUpdatePaymentAccount(object account)
        {
            AddUpdateEntity("PaymentAccounts", "PaymentAccountId", account);
        }

        public List<T> GetAllPaymentAccounts<T>()
        {
            return GetAllEntities<T>("PaymentAccounts", null, "PaymentAccountId");
        }

        public T GetPaymentAccountById<T>(long id)
        {
            return GetEntity<T>("PaymentAccounts", "PaymentAccountId", id);
        }

        public T GetPaymentAccountByCode<T>(string code)
        {
            return GetEntity<T>("PaymentAccounts", "PaymentAccountCode", code);
        }

        public T GetPaymentAccountByName<T>(string name)
        {
            return GetEntity<T>("PaymentAccounts", "PaymentAccountName", name);
        }

        public void AddUpdateCashBookEntry(object entry)
        {
            AddUpdateEntity("CashBook", "CashBookEntryId", entry);
        }

        public void DeleteCashBookEntry(long id)
        {
            DeleteEntity("CashBook", "CashBookEntryId", id);
        }

        /// <summary>Lots of the item in the location's store with a positive quantity (in column Quantity).</summary>
        public List<T> GetAvailableLots<T>(long itemId, long locationId)
        {
            // Sums every Store row of a lot in that location. Earliest expiry comes first, then
            // LotId; lots whose sum is zero or less are left out.
            return ExecuteList<T>("SELECT l.*, SUM(s.Qtty) AS Quantity FROM Store s JOIN Lots l ON l.LotId = s.LotId " +
                "WHERE s.ItemId = @item AND s.LocationId = @location GROUP BY l.LotId HAVING SUM(s.Qtty) > 0 ORDER BY l.LotExpirationDate, l.LotId",
                new DbParam("@item", itemId), new DbParam("@location", locationId));
        }

        #endregion
    }
}
