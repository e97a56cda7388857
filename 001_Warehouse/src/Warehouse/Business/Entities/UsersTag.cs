using System.Collections.Generic;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A tag attached to users. Tags form a tree through their codes like groups do.
    /// </summary>
    public class UsersTag : GroupBase<UsersTag>, ICacheableEntity<UsersTag>, IIdentifiableEntity, ICacheableTag, IStrongEntity
    {
        /// <summary>
        /// Tags have two caches of their own: one holds the tags, the other holds which user has
        /// which tag.
        /// </summary>
        private static readonly CacheGroupCollection<UsersTag> cache = new CacheGroupCollection<UsersTag>();
        private static readonly CacheTagAttachmentCollection<UsersTag> connectionCache = new CacheTagAttachmentCollection<UsersTag>();

        public UsersTag()
        {
        }

        [DbColumn(DataField.UsersTagId)]
        public override long Id
        {
            get { return id; }
            set { id = value; }
        }

        [DbColumn(DataField.UsersTagName, 255)]
        public override string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DbColumn(DataField.UsersTagCode, 255)]
        public override string Code
        {
            get { return code; }
            set { code = value; }
        }

        /// <summary>
        /// The base class's GroupType is answered from the stored Type column.
        /// </summary>
        public override GroupType GroupType
        {
            get { return Type; }
        }

        [DbColumn(DataField.TagType)]
        public GroupType Type { get; set; }

        public static CacheGroupCollection<UsersTag> Cache
        {
            get { return cache; }
        }

        public static CacheTagAttachmentCollection<UsersTag> ConnectionCache
        {
            get { return connectionCache; }
        }

        /// <summary>
        /// The tag is cached before its parents and children are committed, and CommitParentChanges
        /// is handed that same cache.
        /// </summary>
        public override void CommitChanges()
        {
            BusinessDomain.DataAccessProvider.AddUpdateUsersTag(this);
            cache.Set(this, true);
            CommitParentChanges(cache);
            CommitChildrenChanges();
        }

        public static void AttachToUser(long userId, long tagId)
        {
            BusinessDomain.DataAccessProvider.AttachUserTagToUser(userId, tagId);
            // The attachment cache is touched only after the provider call succeeds, and always
            // with TagConnectionType.Default.
            connectionCache.SetIfAssigned(userId, tagId, TagConnectionType.Default, true, true);
        }

        public static DeletePermission RequestDelete(long tagId)
        {
            return BusinessDomain.DataAccessProvider.CanDeleteUsersTag(tagId);
        }

        public static void Delete(long tagId)
        {
            // The database row goes first, then the tag and its attachment entries are cleared
            // from both caches.
            BusinessDomain.DataAccessProvider.DeleteUsersTag(tagId);
            cache.Remove(tagId);
            connectionCache.ClearRequest(tagId);
        }

        public static UsersTag[] GetAll()
        {
            List<UsersTag> tags = GetAllFlat();
            // MakeGroupTree works on the list in place, starting from 0; the same list is what
            // gets returned.
            MakeGroupTree(tags, 0);
            return tags.ToArray();
        }

        public static List<UsersTag> GetAllFlat()
        {
            if (BusinessDomain.DataAccessProvider == null)
                return new List<UsersTag>();

            return BusinessDomain.DataAccessProvider.GetAllUsersTags<UsersTag>().ToList();
        }

        /// <summary>
        /// The tags attached to the user; an unsaved user has none.
        /// </summary>
        public static UsersTag[] GetAllForUser(long userId)
        {
            // Ids of 0 and below belong to no saved user, and without a provider there is nothing
            // to ask.
            if (userId <= 0 || BusinessDomain.DataAccessProvider == null)
                return new UsersTag[0];

            return BusinessDomain.DataAccessProvider.GetAllUserTagsForUser<UsersTag>(userId);
        }

        public static UsersTag GetById(long tagId)
        {
            // Without a provider these return null, whereas TurnoverType and VATGroup look-ups
            // throw.
            if (BusinessDomain.DataAccessProvider == null)
                return null;

            UsersTag tag = BusinessDomain.DataAccessProvider.GetUsersTagById<UsersTag>(tagId);
            cache.Set(tag);
            return tag;
        }

        public static UsersTag GetByCode(string code)
        {
            if (BusinessDomain.DataAccessProvider == null)
                return null;

            UsersTag tag = BusinessDomain.DataAccessProvider.GetUsersTagByCode<UsersTag>(code);
            cache.Set(tag);
            return tag;
        }

        public static UsersTag GetByName(string tagName)
        {
            if (BusinessDomain.DataAccessProvider == null)
                return null;

            UsersTag tag = BusinessDomain.DataAccessProvider.GetUsersTagByName<UsersTag>(tagName);
            cache.Set(tag);
            return tag;
        }

        protected override void GetGroupTree()
        {
            GetGroupTree(cache, this);
        }

        bool ICacheableTag.CheckIfAssigned(long userId, long tagId, TagConnectionType connectionType)
        {
            return BusinessDomain.DataAccessProvider.CheckIfTagAssignedForUser(userId, tagId);
        }

        #region ICacheableEntity

        /// <summary>
        /// "new" hides the base Clone, so a call made through a GroupBase reference gets the base
        /// method. MemberwiseClone copies references, not the objects they point to.
        /// </summary>
        public new object Clone()
        {
            return MemberwiseClone();
        }

        public UsersTag GetEntityById(long entityId)
        {
            return GetById(entityId);
        }

        public UsersTag GetEntityByCode(string entityCode)
        {
            return GetByCode(entityCode);
        }

        public UsersTag GetEntityByName(string entityName)
        {
            return GetByName(entityName);
        }

        public IEnumerable<UsersTag> GetAllEntities()
        {
            // The cache gets the flat list; only GetAll builds the tree.
            return GetAllFlat();
        }

        #endregion
    }
}
