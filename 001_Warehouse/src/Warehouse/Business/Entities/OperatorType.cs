namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Arithmetic operator of a price formula.
    /// </summary>
    public enum OperatorType
    {
        Plus,
        Minus,
        Multiply,
        Divide
    }
}
