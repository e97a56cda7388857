using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A cacheable entity whose code and name match depend on the operation type (a second key).
    /// </summary>
    public interface IVariableEntity<T>
    {
        bool CodeMatches(string code, OperationType forOperationType);

        bool NameMatches(string name, OperationType forOperationType);

        T GetEntityByCode(string code, OperationType forOperationType);

        T GetEntityByName(string name, OperationType forOperationType);
    }
}
