namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A cacheable entity that can also be found by one of its three catalogue numbers.
    /// </summary>
    public interface ICatalogCacheableEntity<T>
    {
        string Catalog { get; }

        string Catalog2 { get; }

        string Catalog3 { get; }

        T GetEntityByCatalog(string catalog);
    }
}
