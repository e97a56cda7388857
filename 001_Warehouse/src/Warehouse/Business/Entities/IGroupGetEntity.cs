namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A cacheable entity that can load many entities by id in one request.
    /// </summary>
    public interface IGroupGetEntity<T>
    {
        T[] GetEntitiesById(params long[] ids);
    }
}
