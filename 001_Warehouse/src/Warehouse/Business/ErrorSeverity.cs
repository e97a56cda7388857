namespace Warehouse.Business
{
    /// <summary>
    /// Error levels, ordered from least to most severe.
    /// </summary>
    public enum ErrorSeverity
    {
        Information,
        Warning,
        Error,
        FatalError
    }
}
