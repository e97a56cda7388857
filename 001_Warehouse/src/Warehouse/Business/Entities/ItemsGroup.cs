using System.Collections.Generic;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A group of items. Groups form a tree through their codes (see <see cref="GroupBase"/>);
    /// the cache, the look-ups and the saving are shared in <see cref="GroupBase{T}"/>.
    /// </summary>
    public class ItemsGroup : GroupBase<ItemsGroup>, ICacheableEntity<ItemsGroup>, IIdentifiableEntity
    {
        public ItemsGroup()
        {
        }

        [DbColumn(DataField.ItemsGroupId)]
        public override long Id
        {
            get { return id; }
            set { id = value; }
        }

        [DbColumn(DataField.ItemsGroupName, 255)]
        public override string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DbColumn(DataField.ItemsGroupCode, 255)]
        public override string Code
        {
            get { return code; }
            set { code = value; }
        }

        /// <summary>
        /// Id of the parent group, -1 for a root group.
        /// </summary>
        public long ParentId
        {
            // Computed from ParentCode through the cache on every read and never stored. A parent
            // missing from the cache gives -1, the same as a root, so a stale cache reports such a
            // group as a root.
            get
            {
                string parentCode = ParentCode;
                if (parentCode == null)
                    return -1;

                ItemsGroup parent = Cache.GetByCode(parentCode);
                return parent != null ? parent.Id : -1;
            }
        }

        #region Data access

        /// <summary>
        /// These overrides tie the shared GroupBase logic to the items-group table; caching and
        /// look-up behaviour comes from the base class.
        /// </summary>
        protected override void DbAddUpdate()
        {
            BusinessDomain.DataAccessProvider.AddUpdateItemsGroup(this);
        }

        protected override DeletePermission DbCanDelete(long groupId)
        {
            return BusinessDomain.DataAccessProvider.CanDeleteItemsGroup(groupId);
        }

        protected override void DbDelete(long groupId)
        {
            BusinessDomain.DataAccessProvider.DeleteItemsGroup(groupId);
        }

        protected override IEnumerable<ItemsGroup> DbGetAll()
        {
            return BusinessDomain.DataAccessProvider.GetAllItemsGroups<ItemsGroup>();
        }

        protected override ItemsGroup DbGetById(long groupId)
        {
            return BusinessDomain.DataAccessProvider.GetItemsGroupById<ItemsGroup>(groupId);
        }

        protected override ItemsGroup DbGetByCode(string groupCode)
        {
            return BusinessDomain.DataAccessProvider.GetItemsGroupByCode<ItemsGroup>(groupCode);
        }

        protected override ItemsGroup DbGetByName(string groupName)
        {
            return BusinessDomain.DataAccessProvider.GetItemsGroupByName<ItemsGroup>(groupName);
        }

        #endregion
    }
}
