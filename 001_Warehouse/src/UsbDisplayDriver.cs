/*
 * Drives a 20-column character display over USB, registered as a driver extension. Connect narrows
 * the USB connector to one vendor id, product id, interface name and interrupt endpoint, with the
 * read thread turned off. It also sets the encoding. Every display action goes through SendFrame,
 * which wraps the bytes in a fixed frame and retries until a send succeeds. Text calls need a
 * license, and each line is cut and padded to exactly the line width.
 */
using System.Collections.Generic;
using System.Threading;
using Android.Hardware.Usb;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;

[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal sealed class UsbDisplayDriver : CharacterDisplayDriverBase<UsbDeviceConnector>
{
    private HashSet<DeviceCommands> _supportedCommands;

    /// <summary>
    /// Fixed at 20, unlike the SDK display; the trimming and padding below depend on it.
    /// </summary>
    private int _charsPerLine = 20;

    public UsbDisplayDriver() : base()
    {
    }

    public override int DisplayCharsPerLine
    {
        get => this._charsPerLine;
    }

    public override HashSet<DeviceCommands> SupportedCommands
    {
        get => this._supportedCommands ?? (this._supportedCommands = new HashSet<DeviceCommands>() { DeviceCommands.DisplayLowerTextRequest, DeviceCommands.DisplayUpperTextRequest, DeviceCommands.DisplayClearRequest, });
    }

    public override DeviceInfo[] GetSupportedDevices()
    {
        return new[] { new DeviceInfo(StringTable.GetString2(-1981892180), StringTable.GetString2(-1981892217)) };
    }

    public override SerializableDictionary<string, object> GetAttributes()
    {
        var attributes = new SerializableDictionary<string, object>();
        attributes.Add(StringTable.GetString2(-1981897311), true);
        attributes.Add(StringTable.GetString2(-1981897578), true);
        attributes.Add(StringTable.GetString2(-1981897676), true);
        return attributes;
    }

    public override void Initialize()
    {
        base.Initialize();
        // The screen is cleared once base initialization is done.
        this.DisplayClear();
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        if (!this.Connector.IsConnected)
        {
            // The filters must be set before base.Connect so the connector looks for this one
            // device and endpoint.
            this.Connector.SetVendorIdFilter(2727);
            this.Connector.SetProductIdFilter(512);
            this.Connector.SetInterfaceNameFilter(StringTable.GetString2(-1981895580));
            this.Connector.SetEndpointTypeFilter(UsbAddressing.XferInterrupt);
            this.Connector.SetReadThreadDisabled(true);
            this.SetEncoding(WINDOWS_CEE_CODE_PAGE);
        }
        base.Connect(parameters);
    }

    public override void DisplayClear()
    {
        this.SendFrame(new byte[] { 27, 91, 50, 74 });
    }

    public override void DisplayLowerText(string text)
    {
        // Without a license the call throws and nothing is sent to the display.
        if (!BusinessDomain.CheckHasLicense())
        {
            throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981892202), HardwareErrorSeverity.Error), null);
        }

        // Str.Trim is given the 20-column limit, and PadRight fills a shorter result with spaces,
        // so "Milk" becomes "Milk" plus 16 spaces and leftovers of a longer earlier line are
        // overwritten.
        text = Str.Trim(text, this._charsPerLine, false).PadRight(this._charsPerLine, ' ');
        // The positioning frame goes first, then the text frame.
        this.SendFrame(new byte[] { 27, 91, 50, 59, 49, 72 });
        this.SendFrame(this.GetTextBytes(text, null));
    }

    public override void DisplayUpperText(string text)
    {
        if (!BusinessDomain.CheckHasLicense())
        {
            throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981892202), HardwareErrorSeverity.Error), null);
        }

        text = Str.Trim(text, this._charsPerLine, false).PadRight(this._charsPerLine, ' ');
        this.SendFrame(new byte[] { 27, 91, 49, 59, 49, 72 });
        this.SendFrame(this.GetTextBytes(text, null));
    }

    private void SendFrame(byte[] data)
    {
        // Layout is 2, 0, payload length, payload, then 0; clearing sends 2,0,4,27,91,50,74,0. The
        // cast keeps only the low 8 bits of the length.
        var frame = new List<byte>() { 2, 0, (byte)data.Length };
        frame.AddRange(data);
        frame.Add(0);

        // The frame is tried up to MaxSendRetries times with a reconnect when the link is down,
        // and SendRetryWait sleeps follow failed tries. If every try fails, the method returns
        // without an exception. With MaxSendRetries at 0, nothing is sent.
        for (int attempt = 0; attempt < this.Connector.MaxSendRetries; attempt++)
        {
            if (!this.Connector.IsConnected)
            {
                this.Connector.Connect();
            }

            if (this.Connector.SendMessage(frame.ToArray()))
            {
                return;
            }

            Thread.Sleep(this.Connector.SendRetryWait);
        }
    }
}
