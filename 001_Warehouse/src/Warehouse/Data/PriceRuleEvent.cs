namespace Warehouse.Data
{
    /// <summary>
    /// The event that makes price rules run; None for the ordinary run while an operation is
    /// edited.
    /// </summary>
    public enum PriceRuleEvent
    {
        None = 0,
        TransformationStarted = 1,
        TransformationCompleted = 2
    }
}
