namespace Warehouse.Business.Entities
{
    /// <summary>
    /// An entity that can be told apart by its code as well as by its id.
    /// </summary>
    public interface IIdentifiableEntity
    {
        long Id { get; }

        string Code { get; }
    }
}
