namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Marks the image classes of entities (items, partners, locations, users).
    /// </summary>
    public interface IEntityImage
    {
    }
}
