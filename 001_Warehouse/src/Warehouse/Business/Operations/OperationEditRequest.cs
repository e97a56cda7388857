using Warehouse.Business.Entities;

namespace Warehouse.Business.Operations
{
    /// <summary>
    /// A data class that contains the information required to edit an operation
    /// </summary>
    public class OperationEditRequest
    {
        /// <summary>
        /// The operation entity
        /// </summary>
        public Operation Operation { get; set; }

        /// <summary>
        /// A list of payments that are related to this operation
        /// </summary>
        public Payment[] Payments { get; set; }
    }
}
