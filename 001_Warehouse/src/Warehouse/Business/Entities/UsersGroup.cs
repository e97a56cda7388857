using System.Collections.Generic;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A group of users. Groups form a tree through their codes (see <see cref="GroupBase"/>);
    /// the cache, the look-ups and the saving are shared in <see cref="GroupBase{T}"/>.
    /// </summary>
    public class UsersGroup : GroupBase<UsersGroup>, ICacheableEntity<UsersGroup>, IIdentifiableEntity
    {
        public UsersGroup()
        {
        }

        /// <summary>
        /// These properties only map the base class's fields to this table's columns.
        /// </summary>
        [DbColumn(DataField.UsersGroupId)]
        public override long Id
        {
            get { return id; }
            set { id = value; }
        }

        [DbColumn(DataField.UsersGroupName, 255)]
        public override string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DbColumn(DataField.UsersGroupCode, 255)]
        public override string Code
        {
            get { return code; }
            set { code = value; }
        }

        #region Data access

        /// <summary>
        /// GroupBase uses these Db methods for saving, deleting and look-ups, so this class holds
        /// only the calls specific to users' groups.
        /// </summary>
        protected override void DbAddUpdate()
        {
            BusinessDomain.DataAccessProvider.AddUpdateUsersGroup(this);
        }

        /// <summary>
        /// Returns a DeletePermission instead of throwing, so a caller can check whether the group
        /// may go before deleting it.
        /// </summary>
        protected override DeletePermission DbCanDelete(long groupId)
        {
            return BusinessDomain.DataAccessProvider.CanDeleteUsersGroup(groupId);
        }

        protected override void DbDelete(long groupId)
        {
            BusinessDomain.DataAccessProvider.DeleteUsersGroup(groupId);
        }

        protected override IEnumerable<UsersGroup> DbGetAll()
        {
            return BusinessDomain.DataAccessProvider.GetAllUsersGroups<UsersGroup>();
        }

        protected override UsersGroup DbGetById(long groupId)
        {
            return BusinessDomain.DataAccessProvider.GetUsersGroupById<UsersGroup>(groupId);
        }

        protected override UsersGroup DbGetByCode(string groupCode)
        {
            return BusinessDomain.DataAccessProvider.GetUsersGroupByCode<UsersGroup>(groupCode);
        }

        protected override UsersGroup DbGetByName(string groupName)
        {
            return BusinessDomain.DataAccessProvider.GetUsersGroupByName<UsersGroup>(groupName);
        }

        #endregion
    }
}
