namespace Warehouse.Business.Operations
{
    /// <summary>
    /// An operation with both detail lists of the same type.
    /// </summary>
    public partial class Operation<T> : Operation<T, T> where T : OperationDetail, new()
    {
    }
}
