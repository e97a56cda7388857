namespace Warehouse.Business.Entities
{
    /// <summary>
    /// How a tag is attached to an entity or a group.
    /// </summary>
    public enum TagConnectionType
    {
        Default = 0,
        Direct = 1,
        Manual = 2,
        Product = 3
    }
}
