/*
 * Holds a user's groups and licensing status and selects one group from them.
 */
using System;
using System.Linq;

namespace Warehouse.Sync.Common {
    public class UserProfileDescription {
        public UserProfileDescription() { }
        public GroupDescription[] Groups { get; set; }
        public LicensingStatus LicensingStatus { get; set; }
        /// <summary>
        /// Returns the first group whose Access is at or below minimumAccess in enum order and,
        /// when replicaId is given, that lists a replica with that Id. It returns null if Groups is
        /// null or nothing matches.
        /// </summary>
        public GroupDescription GetGroup(GroupAccessLevel minimumAccess = GroupAccessLevel.ReadWrite, Guid? replicaId = null) {
            return Groups?.FirstOrDefault(i => i.Access <= minimumAccess && (!replicaId.HasValue || i.Replicas.Any(d => d.Id == replicaId.Value)));
        }
    }
}
