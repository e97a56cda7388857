using System;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// Thrown when data sent to a fiscal device (e.g. a receipt) does not pass its checks.
    /// </summary>
    public class DataValidationException : Exception
    {
        public DataValidationException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
