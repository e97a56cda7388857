namespace Warehouse.Business.Devices
{
    /// <summary>
    /// When a pro forma slip is printed.
    /// </summary>
    public enum ProformaPrint
    {
        Never,
        AfterOnReport
    }
}
