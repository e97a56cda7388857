/*
 * Two default quantities; OriginalInOperation is value 0, the default.
 */
namespace Warehouse.Business
{
    public enum DefaultQuantityValue
    {
        OriginalInOperation,
        One
    }
}
