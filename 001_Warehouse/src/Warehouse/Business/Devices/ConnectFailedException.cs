using System;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// Thrown when a device cannot be connected, e.g. because its driver is unknown.
    /// </summary>
    public class ConnectFailedException : Exception
    {
        public ConnectFailedException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
