using Warehouse.Business.Devices;

/// <summary>
/// The ICL fiscal printer base of the printers on a USB CDC serial link.
/// </summary>
internal abstract class UsbPrinterDriverBase<TCon> : IclPrinterBase<TCon> where TCon : DeviceConnector, new()
{
}
