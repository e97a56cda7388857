/*
 * Four view options for location types; Free is the zero default.
 */
namespace Warehouse.Business
{
    public enum BookingSheetLocationTypeViewType
    {
        Free,
        InUse,
        FreeOfTotal,
        InUseOfTotal
    }
}
