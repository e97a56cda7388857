using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.TouchScreen
{
    /// <summary>
    /// One element of the touch screen layout: a button (item, item group, location, customer,
    /// report action, ...) or the settings of a grid. <see cref="EntityBase{T}.Type"/> names the kind,
    /// <see cref="EntityBase{T}.EntityId"/> the record it shows and
    /// <see cref="EntityBase{T}.ParentEntityId"/> the element it is placed in. The layout is kept under
    /// the layout profile set in <see cref="XmlEntityBase{T}.DatabaseProfile"/>.
    /// </summary>
    public class Entity : EntityBase<Entity>
    {
        /// <summary>
        /// The kinds of elements placed on an items grid.
        /// </summary>
        private static readonly string[] itemGridTypes = { "Item", "ItemGroup", "ItemSearch", "ItemOperatorReport", "ItemManagerReport", "PrintDuplicate", "Note", "Payment" };

        /// <summary>
        /// Custom config category of the pictures an element's icon may name with the "EID:" prefix.
        /// </summary>
        private const string AttachmentsCategory = "touchscreenattachments";

        private const string AttachmentPrefix = "EID:";

        private string databaseName;
        private int[] reportIds;

        #region Entity base implementation

        /// <summary>
        /// Instance used to reach the instance-level base methods and the shared layout profile.
        /// </summary>
        public static Entity StaticEntity { get; } = new Entity();

        protected override string DatabaseCategory => "touchscreenentities";

        protected override string EntitiesFile => Path.Combine(StoragePaths.UserAppDataFolder, "touchscreenentities.xml");

        private static DateTime lastCacheRefresh = DateTime.MinValue;
        private static readonly object entityCacheLock = new object();
        private static Entity[] entityCache;
        private static DateTime? nextCacheRefresh;

        protected override Entity[] EntityCache
        {
            get
            {
                lock (entityCacheLock)
                    return GetEntityCache(entityCache, lastCacheRefresh, nextCacheRefresh);
            }
            set
            {
                lock (entityCacheLock)
                {
                    entityCache = value;
                    lastCacheRefresh = DateTime.Now;
                    nextCacheRefresh = GetNextCacheRefresh(100000);
                }
            }
        }

        private static readonly object writeLock = new object();
        protected override object WriteLock => writeLock;

        /// <summary>
        /// Layout edits come in bursts (moving and resizing buttons), so they are written together.
        /// </summary>
        protected override bool LazyCommit => true;

        private static DebounceHelper commitDebouncer;
        protected override DebounceHelper CommitDebouncer { get => commitDebouncer; set => commitDebouncer = value; }

        #endregion

        #region Properties

        /// <summary>
        /// The database the element was created for (by the database customiser); null for elements
        /// added by the user.
        /// </summary>
        public string DatabaseName
        {
            get => databaseName;
            set
            {
                if (databaseName == value)
                    return;

                databaseName = value;
                OnPropertyChanged(nameof(DatabaseName));
            }
        }

        /// <summary>
        /// For report buttons: the reports and end-of-day actions the button runs.
        /// </summary>
        public int[] ReportIds
        {
            get => reportIds;
            set
            {
                if (reportIds == value)
                    return;

                reportIds = value;
                OnPropertyChanged(nameof(ReportIds));
            }
        }

        #endregion

        #region Static methods

        /// <summary>
        /// All elements of the layout. <paramref name="forEntryPage"/> is set while a page is shown
        /// and only reads: the cached list is returned. Otherwise the list is read again from
        /// storage, so that changes saved elsewhere (for example by a sync) are seen.
        /// </summary>
        public static IEnumerable<Entity> Get(bool forEntryPage = false)
        {
            return StaticEntity.GetAllEntities(forEntryPage);
        }

        public static void Delete(long id)
        {
            StaticEntity.DeleteEntity(id);
        }

        /// <summary>
        /// The elements placed on the items grid of a parent item group (null for the top grid).
        /// </summary>
        public static IEnumerable<Entity> GetAllItemGridEntities(long? parentItemId, bool forEntryPage)
        {
            return Get(forEntryPage).Where(e => e.ParentEntityId == parentItemId && itemGridTypes.Contains(e.Type));
        }

        /// <summary>
        /// The layout profiles in use; the default profile (empty name) is always first.
        /// </summary>
        public static string[] GetAllProfiles()
        {
            var profiles = new List<string> { string.Empty };
            if (BusinessDomain.DataAccessProvider != null)
                profiles.AddRange((CustomConfig.GetAllProfiles(StaticEntity.DatabaseCategory) ?? new string[0])
                    .Where(p => !string.IsNullOrEmpty(p)));

            return profiles.Distinct().ToArray();
        }

        /// <summary>
        /// The picture an icon names as "EID:&lt;key&gt;"; null when the icon names none or the
        /// picture is not stored.
        /// </summary>
        public static CustomConfig GetAttachment(string icon)
        {
            if (string.IsNullOrEmpty(icon) || !icon.StartsWith(AttachmentPrefix) || BusinessDomain.DataAccessProvider == null)
                return null;

            string key = icon.Substring(AttachmentPrefix.Length);
            if (key.Length == 0)
                return null;

            return CustomConfig.Get(AttachmentsCategory, StaticEntity.DatabaseProfile, key, null).FirstOrDefault();
        }

        /// <summary>
        /// The location at the top of the layout's location tree that holds the location (tables in
        /// location groups lead to the group at the top). A location not on the layout is its own
        /// root.
        /// </summary>
        public static long GetRootLocation(long locationId)
        {
            Entity[] locations = Get(true).Where(IsLocationEntity).ToArray();
            var visited = new HashSet<long>();
            long current = locationId;

            while (visited.Add(current))
            {
                Entity entity = locations.FirstOrDefault(e => e.EntityId == current);
                if (entity?.ParentEntityId == null || entity.ParentEntityId.Value <= 0)
                    break;

                current = entity.ParentEntityId.Value;
            }

            return current;
        }

        /// <summary>
        /// Whether an operation may be made in the location: the location must exist, a user locked
        /// to a location may use only that location and the locations placed under it on the
        /// layout, and the data extenders (sync) must allow it. When a location managed by another
        /// database is refused only with a warning, <paramref name="otherAreaSuccessMessage"/>
        /// holds the warning: the operation goes on and is completed by that database.
        /// </summary>
        public static bool IsLocationAllowed(Operation operation, long locationId, out string errorMessage, out string otherAreaSuccessMessage)
        {
            errorMessage = null;
            otherAreaSuccessMessage = null;

            Location location = Location.Cache.GetById(locationId);
            if (location == null || location.Deleted)
            {
                errorMessage = Translator.GetString("The selected location cannot be found!");
                return false;
            }

            User user = BusinessDomain.LoggedInUser;
            long lockedLocationId = user?.LockedLocationId ?? -1;
            if (lockedLocationId > 0 && locationId != lockedLocationId && GetRootLocation(locationId) != lockedLocationId)
            {
                errorMessage = Translator.GetString("You are not allowed to work with this location!");
                return false;
            }

            string error, warning;
            if (BusinessDomain.CanUseLocationInOperation(operation, locationId, out error, out warning))
                return true;

            errorMessage = error;
            otherAreaSuccessMessage = error == null ? warning : null;
            return false;
        }

        /// <summary>
        /// Moves the goods of a sale into its location from the warehouse that the layout links to
        /// that location (an element of type "Warehouse" placed under the location, whose
        /// <see cref="EntityBase{T}.EntityId"/> is the warehouse location). With
        /// <paramref name="onlyMissingQuantity"/> only the quantity the location lacks is moved.
        /// Nothing is done when no warehouse is linked.
        /// </summary>
        public static void CommitWarehouseTransfers(Operation operation, IEnumerable<OperationDetail> details, bool onlyMissingQuantity)
        {
            if (operation == null || details == null)
                return;

            Entity warehouse = Get(true).FirstOrDefault(e => e.Type == "Warehouse" && e.ParentEntityId == operation.LocationId);
            if (warehouse == null || warehouse.EntityId <= 0 || warehouse.EntityId == operation.LocationId)
                return;

            var transfer = new Transfer
            {
                SourceLocationId = warehouse.EntityId,
                TargetLocationId = operation.LocationId,
                UserId = operation.UserId,
                LoggedInUserId = operation.LoggedInUserId,
                Date = operation.Date
            };

            foreach (IGrouping<long, OperationDetail> itemDetails in details.Where(d => d.ItemId > 0 && d.Quantity > 0).GroupBy(d => d.ItemId))
            {
                double quantity = itemDetails.Sum(d => d.Quantity);
                if (onlyMissingQuantity)
                    quantity -= Math.Max(Item.GetAvailability(itemDetails.Key, operation.LocationId), 0);

                if (quantity <= 0 || quantity.IsZero())
                    continue;

                transfer.AppendDetail(itemDetails.First(), false);
                transfer.Details[transfer.Details.Count - 1].Quantity = quantity;
            }

            if (transfer.Details.Count == 0)
                return;

            transfer.CommitChanges(true, true);
        }

        private static bool IsLocationEntity(Entity entity)
        {
            return entity.Type == "Location" || entity.Type == "LocationGroup";
        }

        #endregion

        public override object Clone()
        {
            var clone = (Entity)base.Clone();
            clone.reportIds = (int[])reportIds?.Clone();
            return clone;
        }
    }
}
