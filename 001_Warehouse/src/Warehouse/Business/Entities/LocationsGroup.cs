using System.Collections.Generic;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A group of locations. Groups form a tree through their codes (see <see cref="GroupBase"/>);
    /// the cache, the look-ups and the saving are shared in <see cref="GroupBase{T}"/>.
    /// </summary>
    public class LocationsGroup : GroupBase<LocationsGroup>, ICacheableEntity<LocationsGroup>, IIdentifiableEntity
    {
        public LocationsGroup()
        {
        }

        /// <summary>
        /// Id, Name and Code only add the column mapping here. The id, name and code fields they
        /// read and write are declared in GroupBase, not in this class.
        /// </summary>
        [DbColumn(DataField.LocationsGroupId)]
        public override long Id
        {
            get { return id; }
            set { id = value; }
        }

        [DbColumn(DataField.LocationsGroupName, 255)]
        public override string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DbColumn(DataField.LocationsGroupCode, 255)]
        public override string Code
        {
            get { return code; }
            set { code = value; }
        }

        #region Data access

        /// <summary>
        /// The Db* overrides below are the only part tied to the locations-group tables. Everything
        /// else a group does comes from GroupBase&lt;T&gt;, so another kind of group needs only
        /// this set of overrides.
        /// </summary>
        protected override void DbAddUpdate()
        {
            BusinessDomain.DataAccessProvider.AddUpdateLocationsGroup(this);
        }

        protected override DeletePermission DbCanDelete(long groupId)
        {
            return BusinessDomain.DataAccessProvider.CanDeleteLocationsGroup(groupId);
        }

        /// <summary>
        /// Takes the id rather than using this instance, so a group can be deleted by id alone.
        /// </summary>
        protected override void DbDelete(long groupId)
        {
            BusinessDomain.DataAccessProvider.DeleteLocationsGroup(groupId);
        }

        protected override IEnumerable<LocationsGroup> DbGetAll()
        {
            return BusinessDomain.DataAccessProvider.GetAllLocationsGroups<LocationsGroup>();
        }

        protected override LocationsGroup DbGetById(long groupId)
        {
            return BusinessDomain.DataAccessProvider.GetLocationsGroupById<LocationsGroup>(groupId);
        }

        protected override LocationsGroup DbGetByCode(string groupCode)
        {
            return BusinessDomain.DataAccessProvider.GetLocationsGroupByCode<LocationsGroup>(groupCode);
        }

        protected override LocationsGroup DbGetByName(string groupName)
        {
            return BusinessDomain.DataAccessProvider.GetLocationsGroupByName<LocationsGroup>(groupName);
        }

        #endregion
    }
}
