/*
 * Maps internal log rows to objects through DbColumn attributes, and passes adding, listing and
 * deleting those rows straight to BusinessDomain.DataAccessProvider through static methods.
 */
using System.Collections.Generic;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    public class InternalLogEntry
    {
        public InternalLogEntry() { }
        
        public static void AddNew(string message)
        {
            BusinessDomain.DataAccessProvider.AddInternalLogEntry(message);
        }

        [DbColumn(DataField.LogId)]
        public long Id { get; set; }

        [DbColumn(DataField.LogText, 3000)]
        public string Message { get; set; }

        /// <summary>
        /// maxEntries is passed on unchanged, and a null value leaves any limit to the provider.
        /// </summary>
        public static List<InternalLogEntry> GetAll(string prefix, int? maxEntries = null)
        {
            return BusinessDomain.DataAccessProvider.GetAllInternalLogEntries<InternalLogEntry>(prefix, maxEntries);
        }
        /// <summary>
        /// Because of params, callers can pass several ids or a single array; the provider receives
        /// them as one array.
        /// </summary>
        public static void Delete(params long[] id)
        {
            BusinessDomain.DataAccessProvider.DeleteInternalLogEntries(id);
        }
    }
}
