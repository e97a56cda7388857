/*
 * Defines a named item modifier that is kept and loaded through XmlEntityBase, with 21 translated
 * defaults, a database category and a per-user XML file path. The class's static fields hold the
 * cache, locks, debouncer and last workstation id, and the overriding properties point the base
 * class at them, so every instance shares one copy. The static methods reach the base class's
 * instance members through a single hidden instance.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.TouchScreen
{
    public class ItemModifier : XmlEntityBase<ItemModifier>
    {
        private string name;

        #region Entity base implementation

        /// <summary>
        /// Serves only as a handle so the static methods below can call the base class's instance
        /// methods; it is not one of the stored modifiers.
        /// </summary>
        private static readonly ItemModifier staticEntity = new ItemModifier();

        /// <summary>
        /// Ids run from 1 to 21 and are exposed through DefaultEntities. Because this is a static
        /// readonly field, the names are translated once, when the class is initialized, not on
        /// each read.
        /// </summary>
        private static readonly ItemModifier[] defaultEntities = new[]
        {
            new ItemModifier {Id = 1, Name = Translator.GetString("No Sugar")},
            new ItemModifier {Id = 2, Name = Translator.GetString("No Salt")},
            new ItemModifier {Id = 3, Name = Translator.GetString("No Dressing")},
            new ItemModifier {Id = 4, Name = Translator.GetString("No Onion")},
            new ItemModifier {Id = 5, Name = Translator.GetString("No Garlic")},
            new ItemModifier {Id = 6, Name = Translator.GetString("No Mashrooms")},
            new ItemModifier {Id = 7, Name = Translator.GetString("No Dill")},
            new ItemModifier {Id = 8, Name = Translator.GetString("No Parsley")},
            new ItemModifier {Id = 9, Name = Translator.GetString("No Cheese")},
            new ItemModifier {Id = 10, Name = Translator.GetString("No Ice")},
            new ItemModifier {Id = 11, Name = Translator.GetString("No Olives")},
            new ItemModifier {Id = 12, Name = Translator.GetString("No Fat")},
            new ItemModifier {Id = 13, Name = Translator.GetString("No Cream")},
            new ItemModifier {Id = 14, Name = Translator.GetString("Cold")},
            new ItemModifier {Id = 15, Name = Translator.GetString("Hot")},
            new ItemModifier {Id = 16, Name = Translator.GetString("Double")},
            new ItemModifier {Id = 17, Name = Translator.GetString("Extra Sugar")},
            new ItemModifier {Id = 18, Name = Translator.GetString("Extra Milk")},
            new ItemModifier {Id = 19, Name = Translator.GetString("Well-done")},
            new ItemModifier {Id = 20, Name = Translator.GetString("Slightly Raw")},
            new ItemModifier {Id = 21, Name = Translator.GetString("Raw")}
        };
        protected override ItemModifier[] DefaultEntities => defaultEntities;
        protected override string DatabaseCategory { get; } = "touchscreenmodifiers";
        protected override bool WorkstationSpecific { get; } = true;

        private static long? lastDatabaseWorkstationId;
        protected override long? LastDatabaseWorkstationId { get => lastDatabaseWorkstationId; set => lastDatabaseWorkstationId = value; }
        protected override string EntitiesFile => Path.Combine(StoragePaths.UserAppDataFolder, "touchscreenmodifiers.xml");
        private static System.DateTime lastCacheRefresh = System.DateTime.MinValue;
        private readonly static object entityCacheLock = new object();
        private static ItemModifier[] entityCache;
        private static System.DateTime? nextCacheRefresh;
        /// <summary>
        /// Reads and writes take the same lock, so a reader never gets a new array paired with old
        /// refresh times.
        /// </summary>
        protected override ItemModifier[] EntityCache
        {
            get
            {
                lock (entityCacheLock)
                {
                    return GetEntityCache(entityCache, lastCacheRefresh, nextCacheRefresh);
                }
            }

            set
            {
                lock (entityCacheLock)
                {
                    // In this class, assigning the cache is the only place that changes these
                    // three fields, so the array, its refresh stamp and the next scheduled refresh
                    // always change together.
                    entityCache = value;
                    lastCacheRefresh = System.DateTime.Now;
                    nextCacheRefresh = GetNextCacheRefresh(100000);
                }
            }
        }
        /// <summary>
        /// Kept separate from the cache lock, so reading the cache does not wait on a write that
        /// holds this lock.
        /// </summary>
        private readonly static object writeLock = new object();
        protected override object WriteLock => writeLock;
        protected override bool LazyCommit { get; } = true;
        private static DebounceHelper commitDebouncer;
        protected override DebounceHelper CommitDebouncer { get => commitDebouncer; set => commitDebouncer = value; }

        #endregion

        #region Properties

        [Obfuscation(Feature = "renaming")]
        public string Name
        {
            get => name;
            set
            {
                // Returns early when the value is unchanged, so OnPropertyChanged fires only on a
                // real change.
                if (name == value)
                {
                    return;
                }

                name = value;

                OnPropertyChanged(nameof(Name));
            }
        }

        #endregion

        #region Static methods

        public static IEnumerable<ItemModifier> GetAll() => staticEntity.GetAllEntities(true);

        /// <summary>
        /// Uses ordinal, case-sensitive string equality on the field. It returns null when nothing
        /// matches and the first match when several modifiers share a name.
        /// </summary>
        public static ItemModifier GetByName(string name) => staticEntity.GetAllEntities(true).FirstOrDefault(m => m.name == name);

        public static void Delete(long id)
        {
            staticEntity.DeleteEntity(id);
        }

        public static void Flush() => staticEntity.FlushCache();

        #endregion

        public override string ToString()
        {
            // Reads the fields directly rather than the properties, for example "Id = 3, Name = No
            // Dressing".
            return $"{nameof(Id)} = {id}, {nameof(Name)} = {name}";
        }
    }
}
