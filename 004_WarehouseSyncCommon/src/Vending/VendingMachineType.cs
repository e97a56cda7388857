/*
 * Vending machine models, numbered from zero in declared order; Incotex181F is 5.
 */
namespace Warehouse.Sync.Common.Vending
{
    public enum VendingMachineType : int
    {
        ZanussiFSE600,
        ZanussiVeneziaLX,
        ZanussiVenezia,
        ZanussiBrio,
        ZanussiZenith,
        Incotex181F
    }
}
