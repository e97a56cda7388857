using Warehouse.Business.Devices;
using Warehouse.Data;

/// <summary>
/// The ICL fiscal printer base of the USB printers behind an FTDI serial adapter; every command
/// goes out as one frame through <see cref="SendCommandFrame"/>.
/// </summary>
internal abstract class FramedPrinterDriverBase<TCon> : IclPrinterBase<TCon> where TCon : DeviceConnector, new()
{
    protected override void SendCommand(byte command, DeviceCommands deviceCommand, params byte[] data)
    {
        SendCommandFrame(command, deviceCommand, data);
    }

    protected virtual void SendCommandFrame(byte command, DeviceCommands deviceCommand, params byte[] data)
    {
        base.SendCommand(command, deviceCommand, data);
    }
}
