using System;
using System.Collections.Generic;
using System.Linq;

namespace Warehouse.Business.Suggestion
{
    /// <summary>
    /// Finds the add-in types registered with [Extension] under a path in the loaded assemblies.
    /// </summary>
    public static class AddinManager
    {
        public static IEnumerable<ExtensionNode> FindDrivers(string path)
        {
            return Mono.Addins.ExtensionAttribute.GetAllTypes(path)
                .Where(t => !t.IsAbstract)
                .Select(t => new ExtensionNode(t))
                .ToList();
        }
    }
}
