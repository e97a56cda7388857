using System.Collections.Generic;
using Warehouse.Data;

namespace Warehouse.Sync.Common
{
    /// <summary>
    /// One row of the tracking table: which row of which table changed and how, with the foreign ids the
    /// trigger recorded for it.
    /// </summary>
    public class ChangeItem
    {
        protected Dictionary<string, string> foreignIds;

        [DbColumn("tracking.ID")]
        public long Id { get; set; }

        [DbColumn("tracking.Table")]
        public string Table { get; set; }

        [DbColumn("tracking.TableID")]
        public string IdValue { get; set; }

        [DbColumn("tracking.ChangeType")]
        public ChangeType ChangeType { get; set; }

        public virtual Dictionary<string, string> ForeignIds
        {
            get { return foreignIds; }
            set { foreignIds = value; }
        }
    }
}
