namespace Warehouse.Hardware.Obrarix.Tanzania
{
    /// <summary>
    /// Marks a virtual cash register that keeps its own receipt counters.
    /// </summary>
    public interface ICommonCashRegisterDevice
    {
    }
}
