/*
 * Stores partner tags as grouped entities and keeps two static caches in step with the data access
 * provider. CommitChanges writes the tag through the provider and then refreshes the tag cache,
 * the parent groups and the children. The static attach and remove methods change tag links for a
 * single partner or for a partner group, and then update or clear the connection cache. Lookups by
 * id, code or name read from the provider and put the result into the tag cache. GetAll builds a
 * group tree out of the flat list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    public class PartnersTag : GroupBase<PartnersTag>, ICacheableEntity<PartnersTag>, ICloneable, IIdentifiableEntity, ICacheableTag
    {
        private GroupType _type;
        /// <summary>
        /// Nullable, so a tag can be stored with no lower or upper selection bound.
        /// </summary>
        private double? _minSelected;
        private double? _maxSelected;

        public PartnersTag() : base () {}
        /// <summary>
        /// Both caches are static, so every PartnersTag instance and every static method below
        /// reads and writes the same copies.
        /// </summary>
        private static readonly CacheGroupCollection<PartnersTag> _cache = new CacheGroupCollection<PartnersTag>();
        private static readonly CacheTagAttachmentCollection<PartnersTag> _connectionCache = new CacheTagAttachmentCollection<PartnersTag>();

        [DbColumn(DataField.Partners_Tags_Id)]
        public override long Id
        {
            get => id;
            set => this.id = value;
        }
        [DbColumn(DataField.Partners_Tags_Name, 255)]
        public override string Name
        {
            get => name;
            set => this.name = value;
        }
        [DbColumn(DataField.Partners_Tags_Code, 255)]
        public override string Code
        {
            get => code;
            set => this.code = value;
        }

        /// <summary>
        /// Maps the base class's abstract group type to the stored Type column.
        /// </summary>
        public override GroupType GroupType => Type;

        [DbColumn(DataField.Partners_Tags_Type)]
        public GroupType Type
        {
            get => _type;
            set => _type = value;
        }

        [DbColumn(DataField.Partners_Tags_MinSelected)]
        public double? MinSelected
        {
            get => _minSelected;
            set => _minSelected = value;
        }
        [DbColumn(DataField.Partners_Tags_MaxSelected)]
        public double? MaxSelected
        {
            get => _maxSelected;
            set => _maxSelected = value;
        }

        public static CacheGroupCollection<PartnersTag> Cache => _cache;
        public static CacheTagAttachmentCollection<PartnersTag> ConnectionCache => _connectionCache;

        #region Instance methods

        public override void CommitChanges()
        {
            // The tag is saved through the provider before the cache is touched. The cache is then
            // set with a true flag, unlike the false flag used by the lookups. Parents are
            // committed against this same cache, and children are committed last.
            BusinessDomain.DataAccessProvider.AddUpdatePartnersTag(this);
            _cache.Set(this, true);
            CommitParentChanges(_cache);
            CommitChildrenChanges();
        }

        public void Delete()
        {
            // An id of zero or less marks a tag that was never stored, such as a new tag still
            // holding the default 0. In that case the method returns quietly and calls nothing.
            if (id <= 0)
                return;
            Delete(this.id);
        }

        #endregion

        #region Static methods

        public static void AttachToPartner(long partnerId, long tagId, TagConnectionType connectionType)
        {
            BusinessDomain.DataAccessProvider.AttachPartnerTagToPartner(partnerId, tagId, connectionType);
            // Only the one partner, tag and connection entry is updated here. The fourth argument
            // is true here and false in RemoveFromPartner, which marks the link as added or
            // removed.
            ConnectionCache.SetIfAssigned(partnerId, tagId, connectionType, true, true);
        }

        public static void AttachToGroup(long groupId, long tagId, TagConnectionType connectionType)
        {
            BusinessDomain.DataAccessProvider.AttachPartnerTagToGroup(groupId, tagId, connectionType);
            // A group link can change the tags of every partner in that group, as
            // GetAllForPartnerAndGroup shows. For that reason the whole request cache is cleared
            // instead of a single entry being updated.
            ConnectionCache.ClearRequest(true);
        }

        public static bool RemoveFromPartner(long partnerId, long tagId, TagConnectionType connectionType)
        {
            // The result is true when the provider reports at least one removed record. The cache
            // entry is set to removed whether or not the provider removed anything.
            var result = BusinessDomain.DataAccessProvider.RemovePartnerTagFromPartner(partnerId, tagId, connectionType) > 0;
            ConnectionCache.SetIfAssigned(partnerId, tagId, connectionType, false, true);
            return result;
        }

        public static void RemoveFromGroup(long groupId, long tagId, TagConnectionType connectionType)
        {
            BusinessDomain.DataAccessProvider.RemovePartnerTagFromGroup(groupId, tagId, connectionType);
            ConnectionCache.ClearRequest(true);
        }

        public static DeletePermission RequestDelete(long tagId)
        {
            // Only asks the provider whether the tag may be deleted and deletes nothing. The
            // caller still has to call Delete.
            return BusinessDomain.DataAccessProvider.CanDeletePartnersTag(tagId);
        }

        public static void Delete(long tagId)
        {
            BusinessDomain.DataAccessProvider.DeletePartnersTag(tagId);
            // Runs after the database delete: the tag is dropped from the tag cache, and then its
            // cached connections are cleared.
            _cache.Remove(tagId);
            ConnectionCache.ClearRequest(tagId);
        }

        public static PartnersTag[] GetAll(GroupType groupType)
        {
            var list = GetAllFlat(groupType);
            // Links the tags into a tree starting from parent id 0. The returned array still holds
            // every tag, not only the roots.
            MakeGroupTree(list, 0);
            return list.ToArray();
        }

        public static List<PartnersTag> GetAllFlat(GroupType? tagType)
        {
            // When no provider is set, the method returns an empty list instead of throwing.
            // GetById, GetByCode and GetByName return null in the same case.
            if (BusinessDomain.DataAccessProvider == null)
                return new List<PartnersTag>();
            return BusinessDomain.DataAccessProvider.GetAllPartnersTags<PartnersTag>(tagType).ToList();
        }

        /// <summary>
        /// Returns all partner tags of the specified type that are assigned to the specified partner.
        /// </summary>
        public static PartnersTag[] GetAllForPartner(long partnerId, GroupType tagType, TagConnectionType connectionType)
        {
            return BusinessDomain.DataAccessProvider.GetAllPartnerTagsForPartner<PartnersTag>(partnerId, tagType, connectionType);
        }

        /// <summary>
        /// Returns all tags that are assigned to the partners group.
        /// </summary>
        public static PartnersTag[] GetAllForGroup(long groupId, GroupType tagType, TagConnectionType connectionType)
        {
            return BusinessDomain.DataAccessProvider.GetAllPartnerTagsForGroup<PartnersTag>(groupId, tagType, connectionType);
        }

        /// <summary>
        /// Returns all tags that are assigned to the partner
        /// or to the groups that the partner belongs to.
        /// </summary>
        public static PartnersTag[] GetAllForPartnerAndGroup(long partnerId, GroupType tagType, TagConnectionType connectionType)
        {
            return BusinessDomain.DataAccessProvider.GetAllPartnerTagsForPartnerAndGroup<PartnersTag>(partnerId, tagType, connectionType);
        }

        public static PartnersTag GetById(long tagId)
        {
            if (BusinessDomain.DataAccessProvider == null)
                return null;
            var tag = BusinessDomain.DataAccessProvider.GetPartnersTagById<PartnersTag>(tagId);
            // Whatever the provider returns is stored in the cache with a false flag, the same as
            // in GetByCode and GetByName.
            _cache.Set(tag, false);
            return tag;
        }

        public static PartnersTag GetByCode(string code)
        {
            if (BusinessDomain.DataAccessProvider == null)
                return null;
            var tag = BusinessDomain.DataAccessProvider.GetPartnersTagByCode<PartnersTag>(code);
            _cache.Set(tag, false);
            return tag;
        }

        public static PartnersTag GetByName(string tagName)
        {
            if (BusinessDomain.DataAccessProvider == null)
                return null;
            var tag = BusinessDomain.DataAccessProvider.GetPartnersTagByName<PartnersTag>(tagName);
            _cache.Set(tag, false);
            return tag;
        }

        #endregion
        #region Overrideables

        protected override void GetGroupTree()
        {
            GetGroupTree(_cache, this);
        }

        #endregion
        #region ICloneable
        public object Clone()
        {
            // A shallow copy: reference fields such as name and code point to the same objects as
            // the original.
            return MemberwiseClone();
        }
        #endregion
        #region ICacheableEntity
        public PartnersTag GetEntityById(long entityId)
        {
            // The cache interface sends its lookups to the static methods, so each of these loads
            // also refills _cache.
            return GetById(entityId);
        }
        public PartnersTag GetEntityByCode(string entityCode)
        {
            return GetByCode(entityCode);
        }
        public PartnersTag GetEntityByName(string entityName)
        {
            return GetByName(entityName);
        }
        public IEnumerable<PartnersTag> GetAllEntities()
        {
            // A null type asks the provider for tags of every type.
            return GetAllFlat(null);
        }
        #endregion

        #region ICacheableTag - explicitly

        bool ICacheableTag.CheckIfAssigned(long partnerId, long tagId, TagConnectionType connectionType)
        {
            // Asks the provider directly on each call and does not read the connection cache.
            return BusinessDomain.DataAccessProvider.CheckIfTagAssignedForPartner(partnerId, tagId, connectionType);
        }

        #endregion
    }
}
