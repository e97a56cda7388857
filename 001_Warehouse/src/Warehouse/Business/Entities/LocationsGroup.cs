using System.Collections.Generic;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A group of locations. Groups form a tree through their codes (see <see cref="GroupBase"/>).
    /// </summary>
    public class LocationsGroup : GroupBase<LocationsGroup>, ICacheableEntity<LocationsGroup>, IIdentifiableEntity
    {
        private static readonly CacheGroupCollection<LocationsGroup> cache = new CacheGroupCollection<LocationsGroup> ();

        public LocationsGroup ()
        {
        }

        [DbColumn ( DataField.LocationsGroupId )]
        public override long Id
        {
            get { return id; }
            set { id = value; }
        }

        [DbColumn ( DataField.LocationsGroupName, 255 )]
        public override string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DbColumn ( DataField.LocationsGroupCode, 255 )]
        public override string Code
        {
            get { return code; }
            set { code = value; }
        }

        public static CacheGroupCollection<LocationsGroup> Cache
        {
            get { return cache; }
        }

        public override void CommitChanges ()
        {
            BusinessDomain.DataAccessProvider.AddUpdateLocationsGroup ( this );
            cache.Set ( this, true );
            CommitParentChanges ( cache );
            CommitChildrenChanges ();
        }

        public static DeletePermission RequestDelete ( long groupId )
        {
            return BusinessDomain.DataAccessProvider.CanDeleteLocationsGroup ( groupId );
        }

        public static void Delete ( long groupId )
        {
            BusinessDomain.DataAccessProvider.DeleteLocationsGroup ( groupId );
            cache.Remove ( groupId );
        }

        /// <summary>
        /// Every group, with the tree links made.
        /// </summary>
        public static LocationsGroup [] GetAll ()
        {
            List<LocationsGroup> groups = GetAllFlat ();
            MakeGroupTree ( groups, 0 );
            return groups.ToArray ();
        }

        public static List<LocationsGroup> GetAllFlat ()
        {
            if ( BusinessDomain.DataAccessProvider == null )
                return new List<LocationsGroup> ();

            return BusinessDomain.DataAccessProvider.GetAllLocationsGroups<LocationsGroup> ().ToList ();
        }

        public static LocationsGroup GetById ( long groupId )
        {
            if ( BusinessDomain.DataAccessProvider == null )
                return null;

            LocationsGroup group = BusinessDomain.DataAccessProvider.GetLocationsGroupById<LocationsGroup> ( groupId );
            cache.Set ( group );
            return group;
        }

        public static LocationsGroup GetByCode ( string groupCode )
        {
            if ( BusinessDomain.DataAccessProvider == null )
                return null;

            LocationsGroup group = BusinessDomain.DataAccessProvider.GetLocationsGroupByCode<LocationsGroup> ( groupCode );
            cache.Set ( group );
            return group;
        }

        public static LocationsGroup GetByName ( string groupName )
        {
            if ( BusinessDomain.DataAccessProvider == null )
                return null;

            LocationsGroup group = BusinessDomain.DataAccessProvider.GetLocationsGroupByName<LocationsGroup> ( groupName );
            cache.Set ( group );
            return group;
        }

        protected override void GetGroupTree ()
        {
            GetGroupTree ( cache, this );
        }

        #region ICacheableEntity

        public new object Clone ()
        {
            return MemberwiseClone ();
        }

        public LocationsGroup GetEntityById ( long entityId )
        {
            return GetById ( entityId );
        }

        public LocationsGroup GetEntityByCode ( string entityCode )
        {
            return GetByCode ( entityCode );
        }

        public LocationsGroup GetEntityByName ( string entityName )
        {
            return GetByName ( entityName );
        }

        public IEnumerable<LocationsGroup> GetAllEntities ()
        {
            return GetAllFlat ();
        }

        #endregion
    }
}
