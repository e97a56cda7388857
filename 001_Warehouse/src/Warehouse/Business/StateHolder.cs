namespace Warehouse.Business
{
    /// <summary>
    /// State a caller passes through a validation to its error callback.
    /// </summary>
    public class StateHolder
    {
    }
}
