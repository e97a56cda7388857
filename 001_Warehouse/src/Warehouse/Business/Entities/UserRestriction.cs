using System;
using System.Collections.Generic;
using System.Linq;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A user's access to one right of the restriction tree. Kept as a configuration entry of the
    /// user, keyed by the right's name with the <see cref="KeyPrefix"/>, so deleting a user's
    /// configuration entries also removes the user's restrictions.
    /// </summary>
    public class UserRestriction
    {
        public const string KeyPrefix = "UserRestriction.";

        public long UserId { get; set; }

        public string Name { get; set; }

        public UserRestrictionState State { get; set; }

        public static List<UserRestriction> GetByUser(long userId)
        {
            var result = new List<UserRestriction>();
            foreach (ConfigEntry entry in ConfigEntry.GetAllByPrefix(KeyPrefix, userId))
            {
                UserRestrictionState state;
                if (entry.UserId != userId || !Enum.TryParse(entry.Value, out state))
                    continue;

                result.Add(new UserRestriction { UserId = userId, Name = entry.Key.Substring(KeyPrefix.Length), State = state });
            }

            return result;
        }

        public void CommitChanges()
        {
            ConfigEntry.SaveValue(KeyPrefix + Name, State.ToString(), UserId);
        }
    }
}
