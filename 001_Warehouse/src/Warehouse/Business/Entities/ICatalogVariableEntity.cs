using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A catalogue entity whose catalogue match depends on the operation type.
    /// </summary>
    public interface ICatalogVariableEntity<T>
    {
        bool CatalogMatches(string catalog, OperationType forOperationType);

        T GetEntityByCatalog(string catalog, OperationType forOperationType);
    }
}
