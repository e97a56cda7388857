namespace Warehouse.Data
{
    /// <summary>
    /// The tables a query can name as the home of its rows (see <see cref="DataQuery.SetComplexId"/>).
    /// </summary>
    public enum DbTable
    {
        DataItem,
        DataOperation,
        Documents,
        OperationDetailTable,
        OperationTable,
        Operations,
        PaymentTypes,
        TABLE_HEADER,
        TB_OPERATION,
        Users,
        Workstations
    }
}
