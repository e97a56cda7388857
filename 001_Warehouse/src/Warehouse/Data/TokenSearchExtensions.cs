using System;
using System.Collections.Generic;
using System.Linq;

namespace Warehouse.Data
{
    public static class TokenSearchExtensions
    {
        /// <summary>
        /// The items that match every word of the query: each word (split on white space) must occur,
        /// case-insensitively, in at least one of the item's texts. An empty query keeps every item.
        /// </summary>
        public static IEnumerable<T> TokenSearch<T>(this IEnumerable<T> items, Func<T, string[]> texts, string query)
        {
            if (string.IsNullOrWhiteSpace(query))
                return items;

            string[] tokens = query.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            return items.Where(item =>
                {
                    string[] values = texts(item) ?? new string[0];
                    return tokens.All(token => values.Any(v => v != null && v.IndexOf(token, StringComparison.CurrentCultureIgnoreCase) >= 0));
                });
        }
    }
}
