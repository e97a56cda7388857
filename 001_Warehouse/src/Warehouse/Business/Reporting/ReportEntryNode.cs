using System;
using System.Collections.Generic;
using System.Linq;

namespace Warehouse.Business.Reporting
{
    /// <summary>
    /// One entry of the reports menu: a report (its <see cref="ReportType"/>) or a group of
    /// entries. <see cref="Name"/> is the key of the matching restriction, so access rights hide
    /// the entry.
    /// </summary>
    public class ReportEntryNode
    {
        public ReportEntryNode(string name, Type reportType, params ReportEntryNode[] children)
        {
            Name = name;
            ReportType = reportType;
            Children = new List<ReportEntryNode>(children ?? new ReportEntryNode[0]);
        }

        public string Name { get; private set; }

        /// <summary>
        /// The report class (derived from <see cref="ReportQueryBase"/>); null for a group.
        /// </summary>
        public Type ReportType { get; private set; }

        public List<ReportEntryNode> Children { get; private set; }

        /// <summary>
        /// A new instance of the entry's report; null for a group.
        /// </summary>
        public ReportQueryBase CreateReport()
        {
            return ReportType == null ? null : (ReportQueryBase)Activator.CreateInstance(ReportType);
        }

        /// <summary>
        /// This entry or the entry with the name below it; null when there is none.
        /// </summary>
        public ReportEntryNode FindNode(string name)
        {
            if (Name == name)
                return this;

            return Children.Select(child => child.FindNode(name)).FirstOrDefault(node => node != null);
        }

        /// <summary>
        /// Removes the entry with the name (and its entries) from below this one. Returns false
        /// when there is none.
        /// </summary>
        public bool RemoveNode(string name)
        {
            for (var i = 0; i < Children.Count; i++)
            {
                if (Children[i].Name == name)
                {
                    Children.RemoveAt(i);
                    return true;
                }

                if (Children[i].RemoveNode(name))
                    return true;
            }

            return false;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
