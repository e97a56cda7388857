namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The ICL fiscal printer base of the serial printers; the connector takes its port and speed from the device settings.
    /// </summary>
    public abstract class SerialFiscalPrinterBase<TCon> : IclPrinterBase<TCon> where TCon : DeviceConnector, new()
    {
    }
}
