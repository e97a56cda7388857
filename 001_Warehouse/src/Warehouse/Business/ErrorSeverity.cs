/*
 * Nine severity levels valued 0 to 8, Information lowest, FatalError highest.
 */
namespace Warehouse.Business
{
    public enum ErrorSeverity
    {
        Information,
        Notice,
        Low,
        Minor,
        Warning,
        Important,
        Error,
        Critical,
        FatalError
    }
}
