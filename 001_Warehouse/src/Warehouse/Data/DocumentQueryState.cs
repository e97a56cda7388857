using System.Collections.Generic;

namespace Warehouse.Data
{
    /// <summary>
    /// The last filters a document list screen used, kept per document class (its full type name)
    /// for the rest of the session, so the screen opens again with the same filters.
    /// </summary>
    public static class DocumentQueryState
    {
        private static readonly Dictionary<string, DataQuery> queries = new Dictionary<string, DataQuery>();

        public static bool TryGetByClass(string className, out DataQuery query)
        {
            lock (queries)
                return queries.TryGetValue(className, out query);
        }

        public static void SetByClass(string className, DataQuery query)
        {
            lock (queries)
                queries[className] = query;
        }
    }
}
