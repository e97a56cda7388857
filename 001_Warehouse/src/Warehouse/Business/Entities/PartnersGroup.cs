using System.Collections.Generic;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A group of partners. Groups form a tree through their codes (see <see cref="GroupBase"/>).
    /// </summary>
    public class PartnersGroup : GroupBase<PartnersGroup>, ICacheableEntity<PartnersGroup>, IIdentifiableEntity
    {
        private static readonly CacheGroupCollection<PartnersGroup> cache = new CacheGroupCollection<PartnersGroup> ();

        public PartnersGroup ()
        {
        }

        [DbColumn ( DataField.PartnersGroupId )]
        public override long Id
        {
            get { return id; }
            set { id = value; }
        }

        [DbColumn ( DataField.PartnersGroupName, 255 )]
        public override string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DbColumn ( DataField.PartnersGroupCode, 255 )]
        public override string Code
        {
            get { return code; }
            set { code = value; }
        }

        public static CacheGroupCollection<PartnersGroup> Cache
        {
            get { return cache; }
        }

        public override void CommitChanges ()
        {
            BusinessDomain.DataAccessProvider.AddUpdatePartnersGroup ( this );
            cache.Set ( this, true );
            CommitParentChanges ( cache );
            CommitChildrenChanges ();
        }

        public static DeletePermission RequestDelete ( long groupId )
        {
            return BusinessDomain.DataAccessProvider.CanDeletePartnersGroup ( groupId );
        }

        public static void Delete ( long groupId )
        {
            BusinessDomain.DataAccessProvider.DeletePartnersGroup ( groupId );
            cache.Remove ( groupId );
        }

        /// <summary>
        /// Every group, with the tree links made.
        /// </summary>
        public static PartnersGroup [] GetAll ()
        {
            List<PartnersGroup> groups = GetAllFlat ();
            MakeGroupTree ( groups, 0 );
            return groups.ToArray ();
        }

        public static List<PartnersGroup> GetAllFlat ()
        {
            if ( BusinessDomain.DataAccessProvider == null )
                return new List<PartnersGroup> ();

            return BusinessDomain.DataAccessProvider.GetAllPartnersGroups<PartnersGroup> ().ToList ();
        }

        public static PartnersGroup GetById ( long groupId )
        {
            if ( BusinessDomain.DataAccessProvider == null )
                return null;

            PartnersGroup group = BusinessDomain.DataAccessProvider.GetPartnersGroupById<PartnersGroup> ( groupId );
            cache.Set ( group );
            return group;
        }

        public static PartnersGroup GetByCode ( string groupCode )
        {
            if ( BusinessDomain.DataAccessProvider == null )
                return null;

            PartnersGroup group = BusinessDomain.DataAccessProvider.GetPartnersGroupByCode<PartnersGroup> ( groupCode );
            cache.Set ( group );
            return group;
        }

        public static PartnersGroup GetByName ( string groupName )
        {
            if ( BusinessDomain.DataAccessProvider == null )
                return null;

            PartnersGroup group = BusinessDomain.DataAccessProvider.GetPartnersGroupByName<PartnersGroup> ( groupName );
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

        public PartnersGroup GetEntityById ( long entityId )
        {
            return GetById ( entityId );
        }

        public PartnersGroup GetEntityByCode ( string entityCode )
        {
            return GetByCode ( entityCode );
        }

        public PartnersGroup GetEntityByName ( string entityName )
        {
            return GetByName ( entityName );
        }

        public IEnumerable<PartnersGroup> GetAllEntities ()
        {
            return GetAllFlat ();
        }

        #endregion
    }
}
