using System;

namespace Warehouse.Business
{
    /// <summary>
    /// Thrown when the database cannot be reached (no provider, a lost connection).
    /// </summary>
    public class DbConnectionLostException : Exception
    {
        public DbConnectionLostException()
            : base("The connection to the database was lost.")
        {
        }

        public DbConnectionLostException(Exception innerException)
            : base("The connection to the database was lost.", innerException)
        {
        }
    }
}
