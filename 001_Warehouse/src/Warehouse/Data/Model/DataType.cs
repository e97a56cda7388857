namespace Warehouse.Data.Model
{
    /// <summary>
    /// The kind of value a report column holds, which decides how it is shown and exported.
    /// </summary>
    public enum DataType
    {
        UnknownValue = 0,
        OBJECT = 1,
        INT = 2,
        DECIMAL = 3,
        MONEY = 4,
        RATE = 5,
        Percent = 6,
        Date = 7,
        DateTime = 8,
        Time = 9,
        OperationNumber = 10,
        OperationType = 11,
        PaymentType = 12,
        UserAccessLevel = 13,
        // The report screen's totals sum the INT, MONEY, DECIMAL and RATE columns: quantities and values are those.
        GrossQuantity = DECIMAL,
        PurchaseValue = RATE,
        SalesValue = MONEY
    }
}
