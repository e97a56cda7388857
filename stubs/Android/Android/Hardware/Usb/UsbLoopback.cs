// Stand-in for the Android host (Mono.Android): USB devices reached over loopback TCP, set by the
// setting LANVITIA_USB_DEVICES, a list of VID:PID[:CLASS]=host:port separated by ';'. The ids are
// decimal as Android reports them, or hex with 0x; CLASS is the device class (default 2, Comm), e.g.
//   LANVITIA_USB_DEVICES="1155:22336=127.0.0.1:4999"   (0483:5740, a CDC serial device)
// (the device server of stubs/Devices listens there). When the setting is given, the phone has a
// USB host (feature android.hardware.usb.host) and each device is attached through
// UsbManager.Attach as /dev/bus/usb/001/002, 003, ... with the layout of a CDC serial device:
// interface 0 (Comm) with an interrupt-in endpoint, interface 1 (CdcData) with bulk-out 0x01 and
// bulk-in 0x82. Opening it opens a TCP connection to the port (a port nothing listens on: OpenDevice
// gives null); bulk-out transfers are written to it, bulk-in transfers read from it (-1 when
// nothing arrives in time), control transfers succeed without effect. An FTDI device (VID 0x0403)
// starts every bulk-in packet with its two modem status bytes, as the chip does. Read when the
// assembly loads.
using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Android.Hardware.Usb;

static class UsbLoopback
{
	public const string Setting = "LANVITIA_USB_DEVICES";

	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void Initialize ()
	{
		var setting = System.Environment.GetEnvironmentVariable (Setting);
		if (string.IsNullOrWhiteSpace (setting))
			return;

		int number = 2;
		foreach (var entry in setting.Split (new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) {
			var parts = entry.Trim ().Split ('=');
			var ids = parts [0].Split (':');
			var target = parts.Length == 2 ? Android.Bluetooth.LoopbackEndpoint.Parse (parts [1]) : null;
			int vendorId = 0, productId = 0, deviceClass = (int) UsbClass.Comm;
			if (target == null || ids.Length < 2 || ids.Length > 3 || !TryParseId (ids [0], out vendorId) || !TryParseId (ids [1], out productId)
				|| (ids.Length == 3 && !TryParseId (ids [2], out deviceClass))) {
				Console.Error.WriteLine ($"{Setting}: ignored '{entry}' (expected VID:PID[:CLASS]=host:port)");
				continue;
			}
			var (host, port) = target.Value;
			var device = new UsbDevice ($"/dev/bus/usb/001/{number++:D3}", vendorId, productId, (UsbClass) deviceClass,
				new UsbInterface (0, UsbClass.Comm, 2, 1, new UsbEndpoint (0x83, (int) UsbAddressing.XferInterrupt, 16, 16)),
				new UsbInterface (1, UsbClass.CdcData, 0, 0,
					new UsbEndpoint (0x01, (int) UsbAddressing.XferBulk, 64, 0),
					new UsbEndpoint (0x82, (int) UsbAddressing.XferBulk, 64, 0)));
			UsbManager.Attach (device, d => LoopbackUsbConnection.Open (host, port, d.VendorId == 0x0403));
		}
		lock (Android.Content.PM.PackageManager.Features)
			Android.Content.PM.PackageManager.Features.Add (Android.Content.PM.PackageManager.FeatureUsbHost);
	}

	static bool TryParseId (string text, out int value)
	{
		text = text.Trim ();
		return text.StartsWith ("0x", StringComparison.OrdinalIgnoreCase)
			? int.TryParse (text.Substring (2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value)
			: int.TryParse (text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
	}
}

/// <summary>An open loopback USB device: its bulk endpoints are the two directions of a TCP connection.</summary>
sealed class LoopbackUsbConnection : UsbDeviceConnection
{
	const int FtdiPacketSize = 64;
	static readonly byte[] ftdiStatus = { 0x01, 0x60 };

	readonly TcpClient client;
	readonly NetworkStream stream;
	readonly bool ftdi;

	LoopbackUsbConnection (TcpClient client, bool ftdi)
	{
		this.client = client;
		this.ftdi = ftdi;
		stream = client.GetStream ();
	}

	public static UsbDeviceConnection? Open (string host, int port, bool ftdi)
	{
		var client = new TcpClient { NoDelay = true };
		try {
			client.Connect (host, port);
			return new LoopbackUsbConnection (client, ftdi);
		} catch (SocketException) {
			client.Close ();
			return null;
		}
	}

	public override int BulkTransfer (UsbEndpoint? endpoint, byte[]? buffer, int offset, int length, int timeout)
	{
		if (endpoint == null || buffer == null || IsClosed || length < 0 || offset < 0 || offset + length > buffer.Length)
			return -1;
		try {
			if (endpoint.Direction == UsbAddressing.Out) {
				stream.Write (buffer, offset, length);
				return length;
			}
			// Interrupt-in (the Comm notifications): nothing to report.
			if (endpoint.Type != UsbAddressing.XferBulk || !WaitReadable (timeout)) {
				if (endpoint.Type != UsbAddressing.XferBulk)
					Thread.Sleep (Math.Max (timeout, 10));
				return -1;
			}
			int prefix = ftdi ? ftdiStatus.Length : 0;
			int count = Math.Min (length, ftdi ? FtdiPacketSize : length) - prefix;
			if (count <= 0)
				return -1;
			int read = stream.Read (buffer, offset + prefix, count);
			if (read <= 0) {
				// The device stand-in closed the connection: as a device that no longer answers.
				Thread.Sleep (Math.Max (timeout, 10));
				return -1;
			}
			Array.Copy (ftdiStatus, 0, buffer, offset, prefix);
			return read + prefix;
		} catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException) {
			return -1;
		}
	}

	/// <summary>Waits for bytes to read in short sleeps, not in a blocking poll: Mono 6.8 aborts the process when a thread
	/// blocked in a socket call is interrupted by Close and aborted at once, as UsbDeviceConnector.Disconnect does.</summary>
	bool WaitReadable (int timeout)
	{
		var deadline = DateTime.UtcNow.AddMilliseconds (timeout);
		while (client.Available == 0) {
			if (IsClosed || (timeout > 0 && DateTime.UtcNow >= deadline))
				return false;
			Thread.Sleep (5);
		}
		return true;
	}

	public override int ControlTransfer (UsbAddressing requestType, int request, int value, int index, byte[]? buffer, int offset, int length, int timeout)
	{
		if (IsClosed)
			return -1;
		if ((requestType & UsbAddressing.DirMask) == UsbAddressing.In && buffer != null)
			Array.Clear (buffer, offset, Math.Max (0, Math.Min (length, buffer.Length - offset)));
		return Math.Max (length, 0);
	}

	public override void Close ()
	{
		base.Close ();
		stream.Dispose ();
		client.Close ();
	}
}
