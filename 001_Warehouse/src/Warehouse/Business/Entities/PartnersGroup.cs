using System.Collections.Generic;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A group of partners. Groups form a tree through their codes (see <see cref="GroupBase"/>);
    /// the cache, the look-ups and the saving are shared in <see cref="GroupBase{T}"/>.
    /// </summary>
    public class PartnersGroup : GroupBase<PartnersGroup>, ICacheableEntity<PartnersGroup>, IIdentifiableEntity
    {
        public PartnersGroup()
        {
        }

        /// <summary>
        /// The id and name fields live in the base; these overrides only attach the column mapping.
        /// </summary>
        [DbColumn(DataField.PartnersGroupId)]
        public override long Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// 255 is the size given to the column.
        /// </summary>
        [DbColumn(DataField.PartnersGroupName, 255)]
        public override string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// The tree is built from the codes, so changing a code also changes where the group stands
        /// in it.
        /// </summary>
        [DbColumn(DataField.PartnersGroupCode, 255)]
        public override string Code
        {
            get { return code; }
            set { code = value; }
        }

        #region Data access

        /// <summary>
        /// The Db* members are this class's only contact with the database; the shared cache and
        /// look-up logic sit in the base.
        /// </summary>
        protected override void DbAddUpdate()
        {
            BusinessDomain.DataAccessProvider.AddUpdatePartnersGroup(this);
        }

        /// <summary>
        /// Only reports whether the group may go; the removal itself is DbDelete.
        /// </summary>
        protected override DeletePermission DbCanDelete(long groupId)
        {
            return BusinessDomain.DataAccessProvider.CanDeletePartnersGroup(groupId);
        }

        protected override void DbDelete(long groupId)
        {
            BusinessDomain.DataAccessProvider.DeletePartnersGroup(groupId);
        }

        /// <summary>
        /// The type argument makes the data access build PartnersGroup objects, not a base type.
        /// </summary>
        protected override IEnumerable<PartnersGroup> DbGetAll()
        {
            return BusinessDomain.DataAccessProvider.GetAllPartnersGroups<PartnersGroup>();
        }

        protected override PartnersGroup DbGetById(long groupId)
        {
            return BusinessDomain.DataAccessProvider.GetPartnersGroupById<PartnersGroup>(groupId);
        }

        protected override PartnersGroup DbGetByCode(string groupCode)
        {
            return BusinessDomain.DataAccessProvider.GetPartnersGroupByCode<PartnersGroup>(groupCode);
        }

        protected override PartnersGroup DbGetByName(string groupName)
        {
            return BusinessDomain.DataAccessProvider.GetPartnersGroupByName<PartnersGroup>(groupName);
        }

        #endregion
    }
}
