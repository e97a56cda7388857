using System.Collections.Generic;

namespace Warehouse.Sync.Common
{
    /// <summary>
    /// A batch of tracked changes, in the order they were read from the tracking table.
    /// </summary>
    public class ChangeSet : List<ChangeItem>
    {
        public ChangeSet()
        {
        }

        public ChangeSet(IEnumerable<ChangeItem> changes)
            : base(changes)
        {
        }
    }
}
