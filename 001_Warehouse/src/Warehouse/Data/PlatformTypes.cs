namespace Warehouse.Data
{
    /// <summary>
    /// The system the program runs on.
    /// </summary>
    public enum PlatformTypes
    {
        Windows = 0,
        Android = 1
    }
}
