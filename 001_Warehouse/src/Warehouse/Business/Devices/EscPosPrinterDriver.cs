namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The ESC/POS receipt printer base of the printers with a cash drawer.
    /// </summary>
    public abstract class EscPosPrinterDriver<TCon> : Warehouse.Hardware.Drivers.EscPOSPrinter<TCon> where TCon : DeviceConnector, new()
    {
    }
}
