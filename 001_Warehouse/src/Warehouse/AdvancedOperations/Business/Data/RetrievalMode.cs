namespace Warehouse.AdvancedOperations.Business.Data
{
    /// <summary>
    /// How consignment details are looked up: by the consignment (operation) number, or by the
    /// partner and item.
    /// </summary>
    public enum RetrievalMode
    {
        ConsignmentNumber,
        PartnerItem
    }
}
