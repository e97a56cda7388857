namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The ESC/POS receipt printer base.
    /// </summary>
    public abstract class EscPosPrinterDriverBase<TCon> : Warehouse.Hardware.Drivers.EscPOSPrinter<TCon> where TCon : DeviceConnector, new()
    {
    }
}
