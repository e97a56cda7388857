/*
 * Three booking sheet views; Location is value 0, the default.
 */
namespace Warehouse.Business
{
    public enum BookingSheetViewType
    {
        Location,
        LocationType,
        LocationAndLocationType
    }
}
