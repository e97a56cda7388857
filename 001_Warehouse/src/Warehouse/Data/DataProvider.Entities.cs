using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Warehouse.Business.Entities;
using Warehouse.Data.Model;

namespace Warehouse.Data
{
    public abstract partial class DataProvider
    {
        #region Users

        public void AddUpdateUser(object user)
        {
            AddUpdateEntity("Users", "UserId", user);
        }

        public DeletePermission CanDeleteUser(long userId)
        {
            // User 1 can never be deleted, whatever refers to it.
            if (userId == 1)
                return DeletePermission.Denied_Unknown;

            // The user is in use when any operation, payment or application log entry names it.
            return UsedInAny(userId, "Operations.UserId", "Payments.PaymentUserId", "ApplicationLog.AppLogUserId") ? DeletePermission.Used : DeletePermission.Yes;
        }

        public void DeleteUser(long userId)
        {
            // Properties and images go before the user row so that none is left pointing at a
            // missing user.
            DeleteEntity("UsersProperties", "user_property_user_id", userId);
            DeleteEntity("UsersImages", "user_id", userId);
            DeleteEntity("Users", "UserId", userId);
        }

        /// <summary>Users up to an access level; the logged in user is always included.</summary>
        public IManageableListModel<T> GetAllUsers<T>(int maxUserLevel, long loggedInUserId)
        {
            // A deleted user is left out even when it is the logged in one. "Order" is quoted
            // because it is an SQL keyword.
            return ToModel(GetAllEntities<T>("Users", "( UserLevel <= @level OR UserId = @user ) AND COALESCE(DeletedFlag, 0) = 0", "\"Order\", UserName",
                new DbParam("@level", maxUserLevel), new DbParam("@user", loggedInUserId)));
        }

        /// <summary>Users of a group (all when null) that carry all the given tags.</summary>
        public IManageableListModel<T> GetAllUsers<T>(long? groupId = null, long[] tagIds = null)
        {
            var where = new List<string> { "COALESCE(DeletedFlag, 0) = 0" };
            var parameters = new List<DbParam>();
            if (groupId.HasValue)
            {
                where.Add("GroupId = @group");
                parameters.Add(new DbParam("@group", groupId.Value));
            }
            // Each tag adds its own condition joined by AND, so a user must carry every tag. An
            // empty array adds none. Numbered names keep the parameters apart.
            if (tagIds != null)
                for (var i = 0; i < tagIds.Length; i++)
                {
                    where.Add("UserId IN ( SELECT ParentId FROM TagsConnections WHERE TagKind = 'User' AND IsGroup = 0 AND TagId = @tag" + i + " )");
                    parameters.Add(new DbParam("@tag" + i, tagIds[i]));
                }
            // With no group and no tags only the deleted filter remains, so every user not deleted
            // is returned.
            return ToModel(GetAllEntities<T>("Users", string.Join(" AND ", where), "\"Order\", UserName", parameters.ToArray()));
        }

        public T GetUserById<T>(long userId)
        {
            return GetEntity<T>("Users", "UserId", userId);
        }

        public T GetUserByName<T>(string userName)
        {
            // Deleted users are never found by name, code or card.
            return ExecuteObject<T>("SELECT * FROM Users WHERE UserName = @name AND COALESCE(DeletedFlag, 0) = 0", new DbParam("@name", userName));
        }

        public T GetUserByCode<T>(string userCode)
        {
            return ExecuteObject<T>("SELECT * FROM Users WHERE UserCode = @code AND COALESCE(DeletedFlag, 0) = 0", new DbParam("@code", userCode));
        }

        public T GetUserByCard<T>(string userCardNo)
        {
            return ExecuteObject<T>("SELECT * FROM Users WHERE UserCardNo = @card AND COALESCE(DeletedFlag, 0) = 0", new DbParam("@card", userCardNo));
        }

        /// <summary>True when a user with the owner access level exists.</summary>
        public bool CheckUserOwnerExists()
        {
            // Deleted owners do not count.
            return Exists("Users", "UserLevel = @level AND COALESCE(DeletedFlag, 0) = 0", new DbParam("@level", UserAccessLevel.Owner));
        }

        public void AddUpdateUserProperty(object property)
        {
            AddUpdateEntity("UsersProperties", "user_property_id", property);
        }

        public List<T> GetAllUserProperties<T>(long? userId)
        {
            // Without a user id the properties of every user are returned.
            return userId.HasValue
                ? GetAllEntities<T>("UsersProperties", "user_property_user_id = @user", "user_property_order", new DbParam("@user", userId.Value))
                : GetAllEntities<T>("UsersProperties", null, "user_property_order");
        }

        public void DeleteUserProperty(long propertyId)
        {
            DeleteEntity("UsersProperties", "user_property_id", propertyId);
        }


        #endregion

        #region Workstations

        /// <summary>Workstation columns (DataField numbers): 933 id, 934 code, 935 name, 936 network interfaces, 937 group, 938 deleted flag.</summary>
        private static string WorkstationIdColumn => GetColumnName((DataField)933);

        public void AddUpdateWorkstation(object workstation)
        {
            AddUpdateEntity("Workstations", WorkstationIdColumn, workstation);
        }

        public DeletePermission CanDeleteWorkstation(long workstationId)
        {
            // Only use in the Configuration table makes a workstation undeletable.
            return Exists("Configuration", "ConfigurationWorkstationID = @id", new DbParam("@id", workstationId)) ? DeletePermission.Used : DeletePermission.Yes;
        }

        public void DeleteWorkstation(long workstationId)
        {
            DeleteEntity("Workstations", WorkstationIdColumn, workstationId);
        }

        public IManageableListModel<T> GetAllWorkstations<T>(long? groupId = null)
        {
            var groupColumn = GetColumnName((DataField)937);
            return ToModel(groupId.HasValue
                ? GetAllEntities<T>("Workstations", groupColumn + " = @group", GetColumnName((DataField)935), new DbParam("@group", groupId.Value))
                : GetAllEntities<T>("Workstations", null, GetColumnName((DataField)935)));
        }

        public T GetWorkstationById<T>(long workstationId)
        {
            return GetEntity<T>("Workstations", WorkstationIdColumn, workstationId);
        }

        public T GetWorkstationByName<T>(string name)
        {
            return GetEntity<T>("Workstations", GetColumnName((DataField)935), name);
        }

        public T GetWorkstationByCode<T>(string code)
        {
            return GetEntity<T>("Workstations", GetColumnName((DataField)934), code);
        }

        /// <summary>Workstations whose stored network interface list contains the given one.</summary>
        public LazyListModel<T> GetWorkstationsByNic<T>(string nic)
        {
            // The value is wrapped in % so it matches anywhere in the stored list. An empty value
            // matches every row with a non-null list, and % or _ in it act as wildcards.
            return ToModel(GetAllEntities<T>("Workstations", GetColumnName((DataField)936) + " LIKE @nic", null, new DbParam("@nic", "%" + nic + "%")));
        }

        public void AddUpdateWorkstationsGroup(object group)
        {
            AddUpdateEntity("WorkstationsGroups", GetColumnName((DataField)939), group);
        }

        public DeletePermission CanDeleteWorkstationsGroup(long groupId)
        {
            // Any workstation row naming the group counts, whatever its deleted flag.
            return Exists("Workstations", GetColumnName((DataField)937) + " = @id", new DbParam("@id", groupId)) ? DeletePermission.Used : DeletePermission.Yes;
        }

        public void DeleteWorkstationsGroup(long groupId)
        {
            DeleteEntity("WorkstationsGroups", GetColumnName((DataField)939), groupId);
        }

        public List<T> GetAllWorkstationsGroups<T>()
        {
            return GetAllEntities<T>("WorkstationsGroups", null, GetColumnName((DataField)940));
        }

        public T GetWorkstationsGroupById<T>(long groupId)
        {
            return GetEntity<T>("WorkstationsGroups", GetColumnName((DataField)939), groupId);
        }

        public T GetWorkstationsGroupByCode<T>(string code)
        {
            return GetEntity<T>("WorkstationsGroups", GetColumnName((DataField)941), code);
        }

        public T GetWorkstationsGroupByName<T>(string name)
        {
            return GetEntity<T>("WorkstationsGroups", GetColumnName((DataField)940), name);
        }

        #endregion

        #region Tags (shared)

        /// <summary>Every item-tag connection: item id, tag id and connection type.</summary>
        public List<ObjectsContainer<long, long, TagConnectionType>> GetAllItemTagConnections()
        {
            // Only direct item connections are returned. Group connections (IsGroup) are left out.
            return ExecuteList<ObjectsContainer<long, long, TagConnectionType>>(
                "SELECT ParentId, TagId, ConnectionType FROM TagsConnections WHERE TagKind = 'Item' AND IsGroup = 0");
        }

        #endregion

        #region Properties of items, locations and partners

        public void AddUpdateItemProperty(object property)
        {
            AddUpdateEntity("goodsproperties", "Id_ItemProperty", property);
        }

        public List<T> GetAllItemProperties<T>(long? itemId, Guid? typeId = null, long? intValue = null, string stringValue = null)
        {
            var where = new List<string>();
            var parameters = new List<DbParam>();
            if (itemId.HasValue)
            {
                where.Add("Id_ItemProperty_Item = @item");
                parameters.Add(new DbParam("@item", itemId.Value));
            }
            if (typeId.HasValue)
            {
                where.Add("Id_ItemProperty_Type = @type");
                parameters.Add(new DbParam("@type", typeId.Value));
            }
            if (intValue.HasValue)
            {
                where.Add("Id_ItemProperty_IntValue = @int");
                parameters.Add(new DbParam("@int", intValue.Value));
            }
            if (stringValue != null)
            {
                where.Add("Id_ItemProperty_StringValue = @string");
                parameters.Add(new DbParam("@string", stringValue));
            }
            // Each given value narrows the result. With none, every property row is returned.
            return GetAllEntities<T>("goodsproperties", where.Count > 0 ? string.Join(" AND ", where) : null, "Id_ItemProperty_Order", parameters.ToArray());
        }

        public void DeleteItemProperty(long propertyId)
        {
            DeleteEntity("goodsproperties", "Id_ItemProperty", propertyId);
        }

        public void AddUpdateLocationProperty(object property)
        {
            AddUpdateEntity("objectsproperties", "LocationPropertyId", property);
        }

        public List<T> GetAllLocationProperties<T>(long? locationId)
        {
            return locationId.HasValue
                ? GetAllEntities<T>("objectsproperties", "LocationPropertyLocationId = @id", "LocationPropertyOrder", new DbParam("@id", locationId.Value))
                : GetAllEntities<T>("objectsproperties", null, "LocationPropertyOrder");
        }

        public void DeleteLocationProperty(long propertyId)
        {
            DeleteEntity("objectsproperties", "LocationPropertyId", propertyId);
        }

        public void AddUpdatePartnerProperty(object property)
        {
            AddUpdateEntity("PartnersProperties", "Id", property);
        }

        public List<T> GetAllPartnerProperties<T>(long? partnerId)
        {
            return partnerId.HasValue
                ? GetAllEntities<T>("PartnersProperties", "PartnerId = @id", "\"Order\"", new DbParam("@id", partnerId.Value))
                : GetAllEntities<T>("PartnersProperties", null, "\"Order\"");
        }

        public void DeletePartnerProperty(long propertyId)
        {
            DeleteEntity("PartnersProperties", "Id", propertyId);
        }

        #endregion

        #region Price rules, payment account rules, vouchers, units

        public List<T> GetAllPriceRules<T>()
        {
            return GetAllEntities<T>("PriceRules", null, "PriceRule_Priority");
        }

        public T GetPriceRuleById<T>(long id)
        {
            return GetEntity<T>("PriceRules", "PriceRule_Id", id);
        }

        public void AddUpdatePriceRule(object rule)
        {
            AddUpdateEntity("PriceRules", "PriceRule_Id", rule);
        }

        public DeletePermission CanDeletePriceRule(long id)
        {
            // Nothing is checked, so a price rule can always be deleted.
            return DeletePermission.Yes;
        }

        public void DeletePriceRule(long id)
        {
            DeleteEntity("PriceRules", "PriceRule_Id", id);
        }

        public List<T> GetAllPaymentAccountRules<T>()
        {
            return GetAllEntities<T>("PaymentAccountRules", null, "PriceRuleId");
        }

        public T GetPaymentAccountRuleById<T>(long id)
        {
            return GetEntity<T>("PaymentAccountRules", "PriceRuleId", id);
        }

        public void AddUpdatePaymentAccountRule(object rule)
        {
            AddUpdateEntity("PaymentAccountRules", "PriceRuleId", rule);
        }

        public DeletePermission CanDeletePaymentAccountRule(long id)
        {
            return DeletePermission.Yes;
        }

        public void DeletePaymentAccountRule(long id)
        {
            DeleteEntity("PaymentAccountRules", "PriceRuleId", id);
        }

        public void AddUpdateVoucher(object voucher)
        {
            AddUpdateEntity("Vouchers", "VoucherId", voucher);
        }

        public DeletePermission CanDeleteVoucher(long voucherId)
        {
            return DeletePermission.Yes;
        }

        public void DeleteVoucher(long voucherId)
        {
            DeleteEntity("Vouchers", "VoucherId", voucherId);
        }

        public LazyListModel<T> GetAllVouchers<T>()
        {
            return ToModel(GetAllEntities<T>("Vouchers", null, "VoucherName"));
        }

        public T GetVoucherById<T>(long id)
        {
            return GetEntity<T>("Vouchers", "VoucherId", id);
        }

        public T GetVoucherByCode<T>(string code)
        {
            return GetEntity<T>("Vouchers", "VoucherCode", code);
        }

        public T GetVoucherByName<T>(string name)
        {
            return GetEntity<T>("Vouchers", "VoucherName", name);
        }

        /// <summary>The measurement units named by the items (first and second unit).</summary>
        public LazyListModel<T> GetAllUnits<T>()
        {
            // The two unit columns are merged into one list. UNION and DISTINCT leave each name
            // once, and null or empty names are dropped.
            return ToModel(ExecuteList<T>("SELECT DISTINCT MeasUnit_Name FROM ( SELECT ItemMeasUnit AS MeasUnit_Name FROM goods UNION SELECT ItemMeasUnit2 FROM goods ) u " +
                "WHERE MeasUnit_Name IS NOT NULL AND MeasUnit_Name <> '' ORDER BY MeasUnit_Name"));
        }

        /// <summary>First and second measurement unit of an item.</summary>
        public ObjectsContainer<string, string> GetUnitsForItem(long itemId)
        {
            return ExecuteObject<ObjectsContainer<string, string>>("SELECT ItemMeasUnit, ItemMeasUnit2 FROM goods WHERE ItemId = @id", new DbParam("@id", itemId));
        }

        #endregion

        #region Logs, configuration, localization

        public void AddApplicationLogEntry(string message, long userId, DateTime timeStamp, string source)
        {
            InsertRow("ApplicationLog", Col("AppLogMessage", message), Col("AppLogUserId", userId), Col("AppLogTimeStamp", timeStamp), Col("AppLogMessageSource", source));
        }

        public LazyListModel<T> GetLastApplicationLogEntries<T>(long? userId, int? maxEntries)
        {
            // Newest entries come first. The limit is written into the SQL as invariant-culture
            // digits, so it reads the same under any culture. @user is passed even when the WHERE
            // is left out.
            var sql = "SELECT * FROM ApplicationLog" + (userId.HasValue ? " WHERE AppLogUserId = @user" : string.Empty) + " ORDER BY AppLogId DESC" +
                (maxEntries.HasValue ? " LIMIT " + maxEntries.Value.ToString(CultureInfo.InvariantCulture) : string.Empty);
            return ToModel(ExecuteList<T>(sql, new DbParam("@user", userId)));
        }

        public void AddInternalLogEntry(string message)
        {
            InsertRow("InternalLog", Col("LogText", message));
        }

        public List<T> GetAllInternalLogEntries<T>(string prefix, int? maxEntries = null)
        {
            var sql = "SELECT * FROM InternalLog" + (string.IsNullOrEmpty(prefix) ? string.Empty : " WHERE LogText LIKE @prefix") + " ORDER BY LogId" +
                (maxEntries.HasValue ? " LIMIT " + maxEntries.Value.ToString(CultureInfo.InvariantCulture) : string.Empty);
            // A null or empty prefix adds no filter. Entries come oldest first, by LogId, and % or
            // _ in the prefix act as wildcards.
            return ExecuteList<T>(sql, new DbParam("@prefix", (prefix ?? string.Empty) + "%"));
        }

        public void DeleteInternalLogEntries(params long[] ids)
        {
            // A null or empty list deletes nothing. Each id is deleted by a separate statement.
            foreach (var id in ids ?? new long[0])
                DeleteEntity("InternalLog", "LogId", id);
        }

        public void AddUpdateConfiguration(object entry)
        {
            AddUpdateEntity("Configuration", "ConfigurationID", entry);
        }

        /// <summary>Deletes the entries of the key for the user (null: of no user); a null key deletes every key of the user.</summary>
        public void DeleteConfiguration(string key, long? userId)
        {
            // A null key drops only the key condition. The user condition always applies.
            ExecuteNonQuery("DELETE FROM Configuration WHERE " + (key == null ? string.Empty : "ConfigurationKey = @key AND ") +
                NullableEquals("UserID", "@user", userId), new DbParam("@key", key), new DbParam("@user", userId));
        }

        public void DeleteConfiguration(long entryId)
        {
            DeleteEntity("Configuration", "ConfigurationID", entryId);
        }

        public List<T> GetConfigurationByKeyPrefix<T>(string keyPrefix, long? userId, long? workstationId)
        {
            // A null prefix becomes '%' and matches every key. The user and workstation conditions
            // always apply.
            return GetAllEntities<T>("Configuration", "ConfigurationKey LIKE @key AND " + NullableEquals("UserID", "@user", userId) + " AND " +
                NullableEquals("ConfigurationWorkstationID", "@workstation", workstationId), "ConfigurationID",
                new DbParam("@key", (keyPrefix ?? string.Empty) + "%"), new DbParam("@user", userId), new DbParam("@workstation", workstationId));
        }

        public List<T> GetConfigurationByKey<T>(string key, long? userId, long? workstationId)
        {
            // The key must match exactly. The user and workstation conditions always apply.
            return GetAllEntities<T>("Configuration", "ConfigurationKey = @key AND " + NullableEquals("UserID", "@user", userId) + " AND " +
                NullableEquals("ConfigurationWorkstationID", "@workstation", workstationId), "ConfigurationID",
                new DbParam("@key", key), new DbParam("@user", userId), new DbParam("@workstation", workstationId));
        }


        /// <summary>Replaces the data of one custom configuration entry, adding it when missing.</summary>
        public void AddUpdateCustomConfig(string category, string profile, string key, long? userId, long? workstationId, byte[] data)
        {
            // The delete and the insert run in one transaction, so a failed insert restores the
            // deleted entries.
            BeginTransaction();
            try
            {
                // This removes every sub key of the key for this user and workstation, so
                // afterwards a single row holds the whole data.
                DeleteCustomConfig(category, profile, key, userId, workstationId);
                // A whole list is stored without a sub key: '' is what CustomConfig.Get<T> reads.
                InsertRow("CustomConfig", Col("Category", category), Col("Profile", profile), Col("Key", key), Col("SubKey", string.Empty),
                    Col("UserId", userId), Col("WorkstationId", workstationId), Col("Data", data));
                CommitTransaction();
            }
            catch
            {
                RollbackTransaction();
                throw;
            }
        }

        /// <summary>Deletes the entries of a category and profile; a null key deletes every key.</summary>
        public void DeleteCustomConfig(string category, string profile, string key = null, long? userId = null, long? workstationId = null)
        {
            // The category, profile, user and workstation conditions always apply. Only the key
            // can be left open.
            ExecuteNonQuery("DELETE FROM CustomConfig WHERE " + NullableEquals("Category", "@category", category) + " AND " + NullableEquals("Profile", "@profile", profile) +
                (key == null ? string.Empty : " AND \"Key\" = @key") + " AND " + NullableEquals("UserId", "@user", userId) + " AND " + NullableEquals("WorkstationId", "@workstation", workstationId),
                new DbParam("@category", category), new DbParam("@profile", profile), new DbParam("@key", key), new DbParam("@user", userId), new DbParam("@workstation", workstationId));
        }

        public void DeleteCustomConfig(long id)
        {
            DeleteEntity("CustomConfig", "Id", id);
        }

        /// <summary>
        /// The columns of CustomConfig under the names of the fields CustomConfig maps them to
        /// (DataField.mwcfg_*).
        /// </summary>
        private static readonly string CustomConfigSelect = "SELECT Id AS " + GetColumnName(DataField.mwcfg_ConfigId) +
            ", Category AS " + GetColumnName(DataField.mwcfg_Category) + ", Profile AS " + GetColumnName(DataField.mwcfg_Profile) +
            ", \"Key\" AS " + GetColumnName(DataField.mwcfg_Key) + ", SubKey AS " + GetColumnName(DataField.mwcfg_SubKey) +
            ", Format AS " + GetColumnName(DataField.mwcfg_Format) + ", UserId AS " + GetColumnName(DataField.mwcfg_UserId) +
            ", WorkstationId AS " + GetColumnName(DataField.mwcfg_WorkstationId) + ", Data AS " + GetColumnName(DataField.mwcfg_Data) + " FROM CustomConfig";

        /// <summary>Matching entries; a null key or sub key matches any.</summary>
        public List<T> GetCustomConfig<T>(string category, string profile, string key, string subKey, long? userId, long? workstationId)
        {
            // A null key or sub key drops its condition, while the other four always apply.
            // Results come in Id order.
            return ExecuteList<T>(CustomConfigSelect + " WHERE " + NullableEquals("Category", "@category", category) + " AND " + NullableEquals("Profile", "@profile", profile) +
                (key == null ? string.Empty : " AND \"Key\" = @key") + (subKey == null ? string.Empty : " AND SubKey = @subKey") +
                " AND " + NullableEquals("UserId", "@user", userId) + " AND " + NullableEquals("WorkstationId", "@workstation", workstationId) + " ORDER BY Id",
                new DbParam("@category", category), new DbParam("@profile", profile), new DbParam("@key", key), new DbParam("@subKey", subKey),
                new DbParam("@user", userId), new DbParam("@workstation", workstationId));
        }

        public string[] GetAllCustomConfigProfiles(string category)
        {
            // Null profiles are left out. Each profile appears once, sorted.
            return ExecuteList<string>("SELECT DISTINCT Profile FROM CustomConfig WHERE Category = @category AND Profile IS NOT NULL ORDER BY Profile",
                new DbParam("@category", category)).ToArray();
        }

        public void AddUpdateLocalization(object entry)
        {
            AddUpdateEntity("Localizations", "LocalizationId", entry);
        }

        public List<T> GetAllLocalizations<T>(string table, long tableId)
        {
            return GetAllEntities<T>("Localizations", "LocalizationTable = @table AND LocalizationTableId = @id", "LocalizationId",
                new DbParam("@table", table), new DbParam("@id", tableId));
        }

        /// <summary>
        /// Translations (locale, text) used by other rows of the same table and column whose text
        /// in the source locale equals sourceText.
        /// </summary>
        public List<ObjectsContainer<string, string>> GetAllLocalizations(string table, string sourceLocale, string column, string sourceText)
        {
            // The table is joined to itself: s is the row in the source locale with the given
            // text, and l holds the other locales of the same table row and column. For example,
            // if row 7 has "Bread" under en and "Brot" under de, asking with en and "Bread" gives
            // (de, Brot). A text shared by several rows can yield the same pair more than once.
            return ExecuteList<ObjectsContainer<string, string>>("SELECT l.LocalizationLocale, l.LocalizationValue FROM Localizations l " +
                "JOIN Localizations s ON s.LocalizationTable = l.LocalizationTable AND s.LocalizationTableId = l.LocalizationTableId AND s.LocalizationColumn = l.LocalizationColumn " +
                "WHERE l.LocalizationTable = @table AND l.LocalizationColumn = @column AND s.LocalizationLocale = @locale AND s.LocalizationValue = @text AND l.LocalizationLocale <> @locale",
                new DbParam("@table", table), new DbParam("@column", column), new DbParam("@locale", sourceLocale), new DbParam("@text", sourceText));
        }

        public void DeleteLocalizations(string table, long tableId)
        {
            ExecuteNonQuery("DELETE FROM Localizations WHERE LocalizationTable = @table AND LocalizationTableId = @id",
                new DbParam("@table", table), new DbParam("@id", tableId));
        }

        #endregion
    }
}
