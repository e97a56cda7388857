using System.Collections.Generic;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A group of items. Groups form a tree through their codes (see <see cref="GroupBase"/>).
    /// </summary>
    public class ItemsGroup : GroupBase<ItemsGroup>, ICacheableEntity<ItemsGroup>, IIdentifiableEntity
    {
        private static readonly CacheGroupCollection<ItemsGroup> cache = new CacheGroupCollection<ItemsGroup> ();

        public ItemsGroup ()
        {
        }

        [DbColumn ( DataField.ItemsGroupId )]
        public override long Id
        {
            get { return id; }
            set { id = value; }
        }

        [DbColumn ( DataField.ItemsGroupName, 255 )]
        public override string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DbColumn ( DataField.ItemsGroupCode, 255 )]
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
            get
            {
                string parentCode = ParentCode;
                if ( parentCode == null )
                    return -1;

                ItemsGroup parent = cache.GetByCode ( parentCode );
                return parent != null ? parent.Id : -1;
            }
        }

        public static CacheGroupCollection<ItemsGroup> Cache
        {
            get { return cache; }
        }

        public override void CommitChanges ()
        {
            BusinessDomain.DataAccessProvider.AddUpdateItemsGroup ( this );
            cache.Set ( this, true );
            CommitParentChanges ( cache );
            CommitChildrenChanges ();
        }

        public static DeletePermission RequestDelete ( long groupId )
        {
            return BusinessDomain.DataAccessProvider.CanDeleteItemsGroup ( groupId );
        }

        public static void Delete ( long groupId )
        {
            BusinessDomain.DataAccessProvider.DeleteItemsGroup ( groupId );
            cache.Remove ( groupId );
        }

        /// <summary>
        /// Every group, with the tree links made.
        /// </summary>
        public static ItemsGroup [] GetAll ()
        {
            List<ItemsGroup> groups = GetAllFlat ();
            MakeGroupTree ( groups, 0 );
            return groups.ToArray ();
        }

        public static List<ItemsGroup> GetAllFlat ()
        {
            if ( BusinessDomain.DataAccessProvider == null )
                return new List<ItemsGroup> ();

            return BusinessDomain.DataAccessProvider.GetAllItemsGroups<ItemsGroup> ().ToList ();
        }

        public static ItemsGroup GetById ( long groupId )
        {
            if ( BusinessDomain.DataAccessProvider == null )
                return null;

            ItemsGroup group = BusinessDomain.DataAccessProvider.GetItemsGroupById<ItemsGroup> ( groupId );
            cache.Set ( group );
            return group;
        }

        public static ItemsGroup GetByCode ( string groupCode )
        {
            if ( BusinessDomain.DataAccessProvider == null )
                return null;

            ItemsGroup group = BusinessDomain.DataAccessProvider.GetItemsGroupByCode<ItemsGroup> ( groupCode );
            cache.Set ( group );
            return group;
        }

        public static ItemsGroup GetByName ( string groupName )
        {
            if ( BusinessDomain.DataAccessProvider == null )
                return null;

            ItemsGroup group = BusinessDomain.DataAccessProvider.GetItemsGroupByName<ItemsGroup> ( groupName );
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

        public ItemsGroup GetEntityById ( long entityId )
        {
            return GetById ( entityId );
        }

        public ItemsGroup GetEntityByCode ( string entityCode )
        {
            return GetByCode ( entityCode );
        }

        public ItemsGroup GetEntityByName ( string entityName )
        {
            return GetByName ( entityName );
        }

        public IEnumerable<ItemsGroup> GetAllEntities ()
        {
            return GetAllFlat ();
        }

        #endregion
    }
}
