using System;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Thrown when no operation number can be reserved for a new document.
    /// </summary>
    public class OperationNumberReservationException : Exception
    {
        public OperationNumberReservationException()
        {
        }

        public OperationNumberReservationException(string message)
            : base(message)
        {
        }
    }
}
