namespace Warehouse.Payments.Processors.Sybedor
{
    /// <summary>
    /// Ids of the SybedorPay actions in the end-of-day report, stored with the report buttons that
    /// run them. They follow the Borica reconciliation (1005).
    /// </summary>
    internal enum OperationType
    {
        ReconciliationSybedorPay = 1006
    }
}
