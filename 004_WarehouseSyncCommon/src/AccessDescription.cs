/*
 * Pairs a group access level with a user name, and supplies every listed access level alongside a
 * translated label for display.
 */
using System.Collections.Generic;
using System.Text;

namespace Warehouse.Sync.Common
{
    public class AccessDescription
    {
        public GroupAccessLevel Level { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Builds a new array on each call, fetching each label through Translator.GetString at
        /// that moment rather than caching it.
        /// </summary>
        public static KeyValuePair<GroupAccessLevel, string>[] GetAllAccessLevels()
        {
            // Six entries, ordered from ReadOnlyLocalDataOnly through Administrator; the array
            // order is the order in which the levels are returned.
            return new KeyValuePair<GroupAccessLevel, string>[]{
                new KeyValuePair<GroupAccessLevel, string>(GroupAccessLevel.ReadOnlyLocalDataOnly, Warehouse.Business.Translator.GetString("groups.readLocalDataLevel")),
                new KeyValuePair<GroupAccessLevel, string>(GroupAccessLevel.LocalDataOnly, Warehouse.Business.Translator.GetString("groups.localDataLevel")),
                new KeyValuePair<GroupAccessLevel, string>(GroupAccessLevel.ReadOnly, Warehouse.Business.Translator.GetString("groups.readLevel")),
                new KeyValuePair<GroupAccessLevel, string>(GroupAccessLevel.ReadWrite, Warehouse.Business.Translator.GetString("groups.readWriteLevel")),
                new KeyValuePair<GroupAccessLevel, string>(GroupAccessLevel.Manager, Warehouse.Business.Translator.GetString("groups.managerLevel")),
                new KeyValuePair<GroupAccessLevel, string>(GroupAccessLevel.Administrator, Warehouse.Business.Translator.GetString("groups.administratorLevel")),
            };
        }
    }
}
