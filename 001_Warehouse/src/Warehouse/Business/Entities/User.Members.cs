using System.Linq;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Members of User that other files use and User.cs lacks.
    /// </summary>
    public partial class User
    {
        /// <summary>
        /// Name of the table, as LocalizationSet keys translations by it.
        /// </summary>
        public const string TABLE = "users";

        /// <summary>
        /// The path of the user's group (IHierarchicalEntity); the same text as GroupName.
        /// </summary>
        public string GroupPath
        {
            get { return GroupName; }
        }

        /// <summary>
        /// The ids of the tags attached to the user.
        /// </summary>
        public long[] TagsIds
        {
            get { return UsersTag.GetAllForUser(Id).Select(t => t.Id).ToArray(); }
        }
    }
}
