using System.IO.Ports;
using System.Threading;
using Android.Hardware.Usb;

/// <summary>
/// A USB printer behind an FTDI serial adapter. The device is chosen by class, vendor, product
/// and interface class; the line (speed, data bits, stop bits, parity) is set with the FTDI
/// vendor requests.
/// </summary>
internal sealed class PrinterConnector : UsbDeviceConnector
{
    private const int FTDI_REQUEST_OUT = 0x40;
    private const int FTDI_SIO_RESET = 0;
    private const int FTDI_SIO_SET_BAUD_RATE = 3;
    private const int FTDI_SIO_SET_DATA = 4;
    private const int FTDI_BASE_CLOCK = 3000000;

    private readonly ManualResetEvent responseEvent = new ManualResetEvent(false);

    public void SetDeviceClass(UsbClass usbClass)
    {
        SetClassFilter(usbClass);
    }

    public void SetVendorId(int vendorId)
    {
        SetVendorIdFilter(vendorId);
    }

    public void SetProductId(int productId)
    {
        SetProductIdFilter(productId);
    }

    public void SetInterfaceClass(UsbClass usbClass)
    {
        SetInterfaceClassFilter(usbClass);
    }

    /// <summary>
    /// Set when bytes arrive; callers reset it before a command and wait for it after.
    /// </summary>
    public ManualResetEvent GetResponseEvent()
    {
        return responseEvent;
    }

    public ManualResetEvent GetDataReceivedEvent()
    {
        return responseEvent;
    }

    /// <summary>
    /// Resets the adapter and sets the line: the baud divisor of the 3 MHz clock (in eighths,
    /// the fraction coded in the high bits) and the data bits, parity and stop bits.
    /// </summary>
    public void SetSerialParameters(int baudRate, int dataBits, StopBits stopBits, Parity parity)
    {
        SendControlRequest(FTDI_REQUEST_OUT, FTDI_SIO_RESET, 0, 0, null);

        int divisor8 = (FTDI_BASE_CLOCK * 8 + baudRate / 2) / baudRate;
        int[] fractionCode = { 0, 3, 2, 4, 1, 5, 6, 7 };
        int encoded = (divisor8 >> 3) | (fractionCode[divisor8 & 7] << 14);
        SendControlRequest(FTDI_REQUEST_OUT, FTDI_SIO_SET_BAUD_RATE, encoded & 0xFFFF, (encoded >> 16) & 0xFF, null);

        int stop = stopBits == StopBits.OnePointFive ? 1 : stopBits == StopBits.Two ? 2 : 0;
        int value = (dataBits & 0xFF) | ((int)parity << 8) | (stop << 11);
        SendControlRequest(FTDI_REQUEST_OUT, FTDI_SIO_SET_DATA, value, 0, null);
    }

    /// <summary>
    /// The adapter starts every 64-byte packet with two modem status bytes; they are dropped so
    /// only the printer's bytes are queued.
    /// </summary>
    protected override int ProcessReceivedData(byte[] buffer, int length)
    {
        const int packetSize = 64;
        int count = 0;
        for (int offset = 0; offset < length; offset += packetSize)
        {
            int end = System.Math.Min(offset + packetSize, length);
            for (int i = offset + 2; i < end; i++)
                buffer[count++] = buffer[i];
        }

        if (count > 0)
            responseEvent.Set();

        return count;
    }
}
