using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Base of small entity lists that are kept whole, as one JSON array in a custom config entry
    /// (category <see cref="DatabaseCategory"/>, profile <see cref="DatabaseProfile"/>, per workstation
    /// when <see cref="WorkstationSpecific"/>). Each derived type keeps its list in a static cache
    /// through <see cref="EntityCache"/>; a static instance reaches the list operations. When nothing
    /// is stored yet, the list comes from the older local XML file (<see cref="EntitiesFile"/>) or
    /// from <see cref="DefaultEntities"/>.
    /// </summary>
    public abstract class XmlEntityBase<T> : INotifyPropertyChanged, ICloneable where T : XmlEntityBase<T>
    {
        #region Shared state (one per T)

        private static string databaseProfile = string.Empty;
        private static long? lastDatabaseWorkstationId;
        private static DebounceHelper commitDebouncer;
        /// <summary>
        /// The list waiting to be written by a lazy commit.
        /// </summary>
        private static T[] pendingCommit;

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A new entity has Id -1 and gets the next free id when it is committed.
        /// </summary>
        protected long id = -1;

        public long Id
        {
            get => id;
            set
            {
                if (id == value)
                    return;

                id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        /// <summary>
        /// Profile under which the list of this entity type is stored. Shared by all instances of the
        /// type; changing it makes the next read load the list of the new profile.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public string DatabaseProfile
        {
            get => databaseProfile;
            set
            {
                value = value ?? string.Empty;
                if (databaseProfile == value)
                    return;

                lock (WriteLock)
                {
                    FlushCache();
                    databaseProfile = value;
                    EntityCache = null;
                }
            }
        }

        #region Storage settings of the derived type

        /// <summary>
        /// Custom config category that holds the list.
        /// </summary>
        protected abstract string DatabaseCategory { get; }

        /// <summary>
        /// The cached list; a derived type keeps it in a static field and returns
        /// <see cref="GetEntityCache"/> of it, so that a stale list reads as null.
        /// </summary>
        protected abstract T[] EntityCache { get; set; }

        /// <summary>
        /// Lock that serializes reads and writes of the list.
        /// </summary>
        protected abstract object WriteLock { get; }

        /// <summary>
        /// The list used when nothing is stored yet.
        /// </summary>
        protected virtual T[] DefaultEntities => new T[0];

        /// <summary>
        /// True when each workstation keeps its own list.
        /// </summary>
        protected virtual bool WorkstationSpecific => false;

        /// <summary>
        /// The workstation whose list was last read from the database.
        /// </summary>
        protected virtual long? LastDatabaseWorkstationId
        {
            get => lastDatabaseWorkstationId;
            set => lastDatabaseWorkstationId = value;
        }

        /// <summary>
        /// Local XML file that held the list before it was kept in the database; null when none.
        /// </summary>
        protected virtual string EntitiesFile => null;

        /// <summary>
        /// True when changes are written through <see cref="CommitDebouncer"/> instead of at once.
        /// </summary>
        protected virtual bool LazyCommit => false;

        protected virtual DebounceHelper CommitDebouncer
        {
            get => commitDebouncer;
            set => commitDebouncer = value;
        }

        #endregion

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region Cache helpers

        /// <summary>
        /// Returns the cached list, or null when there is none, when its refresh time has passed, or
        /// when a refresh of the category was requested (for example by a sync) after it was built.
        /// </summary>
        protected T[] GetEntityCache(T[] cache, DateTime lastRefresh, DateTime? nextRefresh)
        {
            if (cache == null)
                return null;

            if (nextRefresh.HasValue && nextRefresh.Value <= DateTime.Now)
                return null;

            if (CustomConfig.GetLastRefreshRequest(DatabaseCategory) > lastRefresh)
                return null;

            return cache;
        }

        /// <summary>
        /// The time at which a list cached now must be read again.
        /// </summary>
        protected DateTime? GetNextCacheRefresh(int milliseconds)
        {
            return DateTime.Now.AddMilliseconds(milliseconds);
        }

        private static long? CurrentWorkstationId
        {
            get
            {
                var workstation = BusinessDomain.CurrentWorkstation;
                return workstation != null && workstation.Id > 0 ? workstation.Id : (long?)null;
            }
        }

        #endregion

        #region List operations

        /// <summary>
        /// All entities of the type. With <paramref name="useCache"/> false the list is read again from
        /// storage. The cached instances are returned, so changes made to them are seen by every
        /// caller.
        /// </summary>
        protected IEnumerable<T> GetAllEntities(bool useCache)
        {
            lock (WriteLock)
            {
                T[] cache = useCache ? EntityCache : null;
                if (cache != null && (!WorkstationSpecific || LastDatabaseWorkstationId == CurrentWorkstationId))
                    return cache;

                // Changes still waiting for a lazy commit are written before the list is read back.
                FlushCache();

                cache = LoadEntities();
                EntityCache = cache;
                return cache;
            }
        }

        private T[] LoadEntities()
        {
            if (BusinessDomain.DataAccessProvider != null)
            {
                long? workstationId = WorkstationSpecific ? CurrentWorkstationId : null;
                LastDatabaseWorkstationId = workstationId;

                T[] stored = CustomConfig.Get<T>(DatabaseCategory, DatabaseProfile, null, null, workstationId, false);
                // An empty stored list stays empty; the file and the defaults are used only when the
                // list was never stored.
                if (stored.Length > 0 || CustomConfig.Get(DatabaseCategory, DatabaseProfile, null, string.Empty, null, workstationId, false).Count > 0)
                    return stored;
            }

            T[] fromFile = LoadEntitiesFile();
            if (fromFile != null)
                return fromFile;

            return (DefaultEntities ?? new T[0]).Select(e => (T)e.Clone()).ToArray();
        }

        private T[] LoadEntitiesFile()
        {
            string file = EntitiesFile;
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return null;

            try
            {
                using (var stream = File.OpenRead(file))
                    return (T[])new XmlSerializer(typeof(T[])).Deserialize(stream);
            }
            catch (Exception ex)
            {
                ErrorHandling.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Adds this entity to the list of its type, or replaces the entity with the same id, and
        /// saves the list. An entity without an id (0 or less) gets the next free one.
        /// </summary>
        public void CommitChanges()
        {
            lock (WriteLock)
            {
                List<T> all = GetAllEntities(true).ToList();
                if (id <= 0)
                    Id = all.Count == 0 ? 1 : Math.Max(all.Max(e => e.id), 0) + 1;

                int index = all.FindIndex(e => e.id == id);
                if (index >= 0)
                    all[index] = (T)this;
                else
                    all.Add((T)this);

                Commit(all.ToArray());
            }
        }

        /// <summary>
        /// Removes the entity with the given id from the list of its type and saves the list.
        /// </summary>
        protected void DeleteEntity(long entityId)
        {
            lock (WriteLock)
            {
                T[] all = GetAllEntities(true).ToArray();
                if (all.All(e => e.id != entityId))
                    return;

                Commit(all.Where(e => e.id != entityId).ToArray());
            }
        }

        /// <summary>
        /// Writes at once a list that is waiting for a lazy commit.
        /// </summary>
        protected void FlushCache()
        {
            // The list lock is taken before the debouncer's own lock, in the same order as a commit.
            lock (WriteLock)
                CommitDebouncer?.ExecuteIfDebouncing();
        }

        private void Commit(T[] entities)
        {
            EntityCache = entities;
            pendingCommit = entities;

            if (!LazyCommit)
            {
                SavePending();
                return;
            }

            if (CommitDebouncer == null)
                CommitDebouncer = new DebounceHelper(SavePending);

            CommitDebouncer.Signal();
        }

        private void SavePending()
        {
            lock (WriteLock)
            {
                T[] entities = pendingCommit;
                if (entities == null || BusinessDomain.DataAccessProvider == null)
                    return;

                long? workstationId = WorkstationSpecific ? CurrentWorkstationId : null;
                CustomConfig.CommitChanges(entities, DatabaseCategory, DatabaseProfile, null, null, workstationId);
                LastDatabaseWorkstationId = workstationId;
                pendingCommit = null;
            }
        }

        #endregion

        /// <summary>
        /// Equal when both are the same entity or have the same id. Derived types add their fields.
        /// </summary>
        public virtual bool Equals(T a, T b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;

            return a.id == b.id;
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }
}
