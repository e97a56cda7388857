namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Marks an entity that has its own table row and id (as opposed to a value or a link).
    /// </summary>
    public interface IStrongEntity
    {
    }
}
