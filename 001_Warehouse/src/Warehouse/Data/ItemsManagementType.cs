namespace Warehouse.Data
{
    /// <summary>
    /// How item stock is valued and tracked (prices by average or by lot, lots, serials, codes).
    /// Stored as its number in the configuration.
    /// </summary>
    public enum ItemsManagementType
    {
        None = 0,
        Average = 1,
        AverageLocation = 2,
        AveragePrice = 3,
        Price = 4,
        PriceLocation = 5,
        SimplifiedWithLot = 6,
        SimplifiedWithLotDetailed = 7,
        CompleteWithLot = 8,
        CompleteWithLotDetailed = 9,
        Lot = 10,
        Serial = 11,
        Expiration = 12,
        EAN = 13,
        UPC = 14,
        SKU = 15,
        Referenced = 16,
        Auto = 17,
        Disabled = 18,
        Undefined = 19
    }
}
