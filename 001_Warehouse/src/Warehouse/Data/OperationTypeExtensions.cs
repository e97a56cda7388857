using System.Globalization;

namespace Warehouse.Data
{
    public static class OperationTypeExtensions
    {
        /// <summary>
        /// The operation type as it is written into SQL text: its number.
        /// </summary>
        public static string ToDataRepresentationString(this OperationType operationType)
        {
            return ((int)operationType).ToString(CultureInfo.InvariantCulture);
        }
    }
}
