namespace Warehouse.Data
{
    /// <summary>
    /// How a <see cref="DataFilter"/> joins the filters before it.
    /// </summary>
    public enum DataFilterCombineLogic
    {
        And,
        Or
    }
}
