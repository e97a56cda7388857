using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.AdvancedOperations.Business.Operations
{
    /// <summary>
    /// An operation kind added at the "/Warehouse/Business/Operations" extension point; the
    /// business layer loads its documents by type through it.
    /// </summary>
    public interface IAdditionalOperation
    {
        OperationType Type { get; }

        Operation GetByOperationId(long operationId);

        Operation GetPendingOperation(long pId, long lId);
    }
}
