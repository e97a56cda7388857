using System.Collections.Generic;

namespace Warehouse.Sync.Common
{
    /// <summary>
    /// A batch of rows sent or received by sync; Cursor is where an enumeration of all rows stopped.
    /// </summary>
    public class EntitySet
    {
        private List<EntityItem> entities;

        public List<EntityItem> Entities
        {
            get { return entities ?? (entities = new List<EntityItem> ()); }
            set { entities = value; }
        }

        public EnumerationCursor Cursor { get; set; }
    }
}
