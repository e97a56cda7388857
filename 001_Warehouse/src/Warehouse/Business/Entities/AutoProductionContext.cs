namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Context of an automatic production: the location whose stock the produced items are made
    /// for.
    /// </summary>
    public class AutoProductionContext
    {
        public AutoProductionContext(long locationId)
        {
            LocationId = locationId;
        }

        public long LocationId { get; }
    }
}
