using System.Collections.Generic;
using System.Linq;

namespace Warehouse.Data.Model
{
    /// <summary>
    /// The names of the properties (or columns) a filterable list searches. Overrides, when any are
    /// added, are searched instead of the normal names until they are cleared.
    /// </summary>
    public class FilterProperties
    {
        private readonly List<string> names = new List<string>();
        private readonly List<string> overrides = new List<string>();

        public void Add(params string[] propertyNames)
        {
            foreach (string name in propertyNames)
                if (!string.IsNullOrEmpty(name) && !names.Contains(name))
                    names.Add(name);
        }

        public void AddOverride(string propertyName)
        {
            if (!string.IsNullOrEmpty(propertyName) && !overrides.Contains(propertyName))
                overrides.Add(propertyName);
        }

        public void ClearOverride()
        {
            overrides.Clear();
        }

        /// <summary>
        /// The names searched now: the overrides when there are any, otherwise the normal names.
        /// </summary>
        public IList<string> Active
        {
            get { return (overrides.Count > 0 ? overrides : names).ToList(); }
        }
    }
}
