using System.Collections.Generic;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A group of users. Groups form a tree through their codes (see <see cref="GroupBase"/>).
    /// </summary>
    public class UsersGroup : GroupBase<UsersGroup>, ICacheableEntity<UsersGroup>, IIdentifiableEntity
    {
        private static readonly CacheGroupCollection<UsersGroup> cache = new CacheGroupCollection<UsersGroup> ();

        public UsersGroup ()
        {
        }

        [DbColumn ( DataField.UsersGroupId )]
        public override long Id
        {
            get { return id; }
            set { id = value; }
        }

        [DbColumn ( DataField.UsersGroupName, 255 )]
        public override string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DbColumn ( DataField.UsersGroupCode, 255 )]
        public override string Code
        {
            get { return code; }
            set { code = value; }
        }

        public static CacheGroupCollection<UsersGroup> Cache
        {
            get { return cache; }
        }

        public override void CommitChanges ()
        {
            BusinessDomain.DataAccessProvider.AddUpdateUsersGroup ( this );
            cache.Set ( this, true );
            CommitParentChanges ( cache );
            CommitChildrenChanges ();
        }

        public static DeletePermission RequestDelete ( long groupId )
        {
            return BusinessDomain.DataAccessProvider.CanDeleteUsersGroup ( groupId );
        }

        public static void Delete ( long groupId )
        {
            BusinessDomain.DataAccessProvider.DeleteUsersGroup ( groupId );
            cache.Remove ( groupId );
        }

        /// <summary>
        /// Every group, with the tree links made.
        /// </summary>
        public static UsersGroup [] GetAll ()
        {
            List<UsersGroup> groups = GetAllFlat ();
            MakeGroupTree ( groups, 0 );
            return groups.ToArray ();
        }

        public static List<UsersGroup> GetAllFlat ()
        {
            if ( BusinessDomain.DataAccessProvider == null )
                return new List<UsersGroup> ();

            return BusinessDomain.DataAccessProvider.GetAllUsersGroups<UsersGroup> ().ToList ();
        }

        public static UsersGroup GetById ( long groupId )
        {
            if ( BusinessDomain.DataAccessProvider == null )
                return null;

            UsersGroup group = BusinessDomain.DataAccessProvider.GetUsersGroupById<UsersGroup> ( groupId );
            cache.Set ( group );
            return group;
        }

        public static UsersGroup GetByCode ( string groupCode )
        {
            if ( BusinessDomain.DataAccessProvider == null )
                return null;

            UsersGroup group = BusinessDomain.DataAccessProvider.GetUsersGroupByCode<UsersGroup> ( groupCode );
            cache.Set ( group );
            return group;
        }

        public static UsersGroup GetByName ( string groupName )
        {
            if ( BusinessDomain.DataAccessProvider == null )
                return null;

            UsersGroup group = BusinessDomain.DataAccessProvider.GetUsersGroupByName<UsersGroup> ( groupName );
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

        public UsersGroup GetEntityById ( long entityId )
        {
            return GetById ( entityId );
        }

        public UsersGroup GetEntityByCode ( string entityCode )
        {
            return GetByCode ( entityCode );
        }

        public UsersGroup GetEntityByName ( string entityName )
        {
            return GetByName ( entityName );
        }

        public IEnumerable<UsersGroup> GetAllEntities ()
        {
            return GetAllFlat ();
        }

        #endregion
    }
}
