namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The ESC/POS base of the fiscal printers that print through ESC/POS.
    /// </summary>
    public abstract class FiscalPrinterEscPosBase<TCon> : Warehouse.Hardware.Drivers.EscPOSPrinter<TCon> where TCon : DeviceConnector, new()
    {
    }
}
