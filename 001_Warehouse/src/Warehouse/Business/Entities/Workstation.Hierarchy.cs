using System;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A workstation belongs to a group of the workstation group tree; price rule conditions on
    /// workstation groups match it by the path of that group.
    /// </summary>
    public partial class Workstation : IHierarchicalEntity
    {
        /// <summary>
        /// The names of the workstation's group and its parents, from the root down, separated by
        /// backslashes.
        /// </summary>
        public string GroupPath
        {
            get { return GroupBase<WorkstationsGroup>.GetPath<WorkstationsGroup>(Math.Abs(GroupId), WorkstationsGroup.Cache); }
        }
    }
}
