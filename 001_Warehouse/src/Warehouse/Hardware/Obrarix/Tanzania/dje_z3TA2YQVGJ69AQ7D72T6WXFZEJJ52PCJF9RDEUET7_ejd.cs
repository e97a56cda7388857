namespace Warehouse.Hardware.Obrarix.Tanzania
{
    /// <summary>
    /// Marks the Tanzanian virtual fiscal device driver.
    /// </summary>
    public interface dje_z3TA2YQVGJ69AQ7D72T6WXFZEJJ52PCJF9RDEUET7_ejd
    {
    }
}
