/*
 * Connects to a USB serial device on Android. It picks the first device that passes every filter
 * that is set, then finds a bulk in/out pair on a CDC data interface and an interrupt endpoint on
 * a communications interface. It then opens the device, claims both interfaces and starts the read
 * loop thread unless reading is disabled. DTR and RTS are held in fields and sent as one control
 * transfer on every change, and SetLineCoding sends the serial format the same way. These control
 * calls go through Connection, so they need a successful Connect first; connect failures are
 * thrown as SocketException.
 */
using System;
using System.Collections.Generic;
using Android.Hardware.Usb;
using System.Linq;
using System.Net.Sockets;
using System.IO.Ports;
using System.Threading;
using Warehouse.Business;

internal sealed class UsbSerialConnector : UsbDeviceConnector
{
	private UsbInterface fiscalUsbInterface;
	private UsbInterface printerUsbInterface;
	private UsbEndpoint cdcControlEp;
	/// <summary>
	/// Cached line states; they start off and change only through SetDtr and SetRts, never read
	/// back from the device.
	/// </summary>
	private bool drtrOn = false;
	private bool rtsOn = false;

	public bool IsDtrEnabled()
	{
		return this.drtrOn;
	}

	/// <summary>
	/// Stores the state and immediately resends both lines, so the current RTS state is sent as
	/// well.
	/// </summary>
	public void SetDtr(bool value)
	{
		this.drtrOn = value;
		this.RefreshPrinterSettings();
	}

	public bool IsRtsEnabled()
	{
		return this.rtsOn;
	}

	public void SetRts(bool value)
	{
		this.rtsOn = value;
		this.RefreshPrinterSettings();
	}

	public override void Connect()
	{
		// Releases any earlier connection and stops the read thread, so a reconnect starts with no
		// claimed interfaces or running reader.
		this.Disconnect();
		UsbManager usbManager = BusinessDomain.GetUsbManager();
		// The filters below combine as AND, each applying only when set; the first remaining
		// device in DeviceList order is used.
		List<UsbDevice> list = (from device in usbManager.DeviceList select device.Value).ToList<UsbDevice>();
		if (this.DeviceNameFilter != null)
		{
			list = list.Where(new Func<UsbDevice, bool>(this.FilterUsbDeviceByName)).ToList<UsbDevice>();
		}
		if (this.ClassFilter != null)
		{
			list = list.Where(new Func<UsbDevice, bool>(this.FilterUsbDeviceByClass)).ToList<UsbDevice>();
		}
		if (this.VendorIdFilter != null)
		{
			list = list.Where(new Func<UsbDevice, bool>(this.FilterUsbDeviceByVendorIDv)).ToList<UsbDevice>();
		}
		if (this.ProductIdFilter != null)
		{
			list = list.Where(new Func<UsbDevice, bool>(this.FilterUsbDeviceByProductIDv)).ToList<UsbDevice>();
		}
		UsbDevice device2 = CollectionHelpers.FirstItemOrDefault<UsbDevice>(list);
		if (device2 == null)
		{
			throw new SocketException();
		}
		// The platform must grant access to the device, otherwise connecting fails.
		bool flag = !Warehouse.Business.BusinessDomain.UsbDeviceConnectRequest(device2);
		if (flag)
		{
			throw new SocketException();
		}
		for (int i = 0; i < device2.InterfaceCount; i++)
		{
			this.UsbInterface = device2.GetInterface(i);
			if (this.UsbInterface.InterfaceClass == UsbClass.CdcData)
			{
				// The endpoints are reset for each CDC data interface, so the in and out pair is
				// taken from a single interface.
				this.OutEndpoint = null;
				this.InEndpoint = null;
				this.printerUsbInterface = null;
				for (int j = 0; j < this.UsbInterface.EndpointCount; j++)
				{
					UsbEndpoint endpoint = this.UsbInterface.GetEndpoint(j);
					bool flag2 = (endpoint.Type & UsbAddressing.XferTypeMask) == UsbAddressing.XferBulk;
					if (flag2)
					{
						// UsbAddressing.Out is zero, so a bulk endpoint without the In direction
						// bit becomes the output endpoint.
						bool flag3 = (endpoint.Direction & UsbAddressing.In) == UsbAddressing.Out;
						if (flag3)
						{
							this.OutEndpoint = endpoint;
						}
						else
						{
							this.InEndpoint = endpoint;
						}
						this.printerUsbInterface = this.UsbInterface;
					}
				}
			}
			else if (this.UsbInterface.InterfaceClass == UsbClass.Comm)
			{
				this.cdcControlEp = null;
				this.fiscalUsbInterface = null;
				for (int k = 0; k < this.UsbInterface.EndpointCount; k++)
				{
					UsbEndpoint endpoint2 = this.UsbInterface.GetEndpoint(k);
					bool flag4 = (endpoint2.Type & UsbAddressing.XferTypeMask) == UsbAddressing.XferInterrupt;
					if (flag4)
					{
						this.cdcControlEp = endpoint2;
						this.fiscalUsbInterface = this.UsbInterface;
					}
				}
			}
			// Scanning stops once all three endpoints are found; otherwise a later interface could
			// replace them.
			bool flag5 = this.OutEndpoint != null && this.InEndpoint != null && this.cdcControlEp != null;
			if (flag5)
			{
				break;
			}
		}
		bool flag6 = this.OutEndpoint == null || this.InEndpoint == null || this.cdcControlEp == null;
		if (flag6)
		{
			throw new SocketException();
		}
		this.Connection = usbManager.OpenDevice(device2);
		// The do-while tests the count before decrementing it, so starting at 3 gives up to four
		// ClaimInterface attempts; passing true forces the kernel driver to detach.
		int connectRetryCount = 3;
		int num;
		do
		{
			bool flag7 = this.Connection.ClaimInterface(this.printerUsbInterface, true);
			if (flag7)
			{
				this.InterfaceClaimed = true;
				break;
			}
			num = connectRetryCount;
			connectRetryCount = num - 1;
		}
		while (num > 0);
		bool flag8 = !this.InterfaceClaimed;
		if (flag8)
		{
			throw new SocketException();
		}
		connectRetryCount = 3;
		do
		{
			bool flag9 = this.Connection.ClaimInterface(this.fiscalUsbInterface, true);
			if (flag9)
			{
				this.InterfaceClaimed = true;
				break;
			}
			num = connectRetryCount;
			connectRetryCount = num - 1;
		}
		while (num > 0);
		bool flag10 = !this.InterfaceClaimed;
		if (flag10)
		{
			throw new SocketException();
		}
		// ReadLoop runs on its own thread unless reading is disabled for this connector.
		bool flag11 = this.IsReadThreadDisabled();
		if (!flag11)
		{
			this.receiveThread = new Thread(new ThreadStart(this.ReadLoop));
			this.receiveThread.Start();
		}
	}

	public override void Disconnect()
	{
		// InterfaceClaimed is cleared first, even when there is no connection to release.
		this.InterfaceClaimed = false;
		UsbDeviceConnection usbDeviceConnection = this.Connection;
		bool flag = usbDeviceConnection != null;
		if (flag)
		{
			usbDeviceConnection.ReleaseInterface(this.printerUsbInterface);
			usbDeviceConnection.ReleaseInterface(this.fiscalUsbInterface);
			usbDeviceConnection.Close();
			this.Connection = null;
			this.OutEndpoint = null;
			this.InEndpoint = null;
			this.cdcControlEp = null;
			this.printerUsbInterface = null;
			this.fiscalUsbInterface = null;
		}
		Thread thread = this.receiveThread;
		bool flag2 = thread != null;
		if (flag2)
		{
			// The read thread is aborted rather than signalled to finish.
			thread.Abort();
			this.receiveThread = null;
		}
	}

	/// <summary>
	/// Stop bits map to codes 0–2 and parity to 0–4; StopBits.None or an unknown value throws
	/// ArgumentException before anything is sent. The 7-byte buffer holds the baud rate
	/// little-endian, then the stop, parity and data-bit codes. For example, 9600 baud with 8 data
	/// bits, no parity and one stop bit gives hex 80 25 00 00 00 00 08. The transfer result is
	/// ignored.
	/// </summary>
	public void SetLineCoding(int baud, int dataBits, StopBits stopBits, Parity parity)
	{
		byte b;
		switch (stopBits)
		{
		case StopBits.One:
			b = 0;
			break;
		case StopBits.OnePointFive:
			b = 1;
			break;
		case StopBits.Two:
			b = 2;
			break;
		default:
			throw new ArgumentException("StopBits: " + stopBits.ToString());
		}
		byte b2;
		switch (parity)
		{
		case Parity.None:
			b2 = 0;
			break;
		case Parity.Odd:
			b2 = 1;
			break;
		case Parity.Even:
			b2 = 2;
			break;
		case Parity.Mark:
			b2 = 3;
			break;
		case Parity.Space:
			b2 = 4;
			break;
		default:
			throw new ArgumentException("Parity: " + parity.ToString());
		}
		byte[] array = new byte[]
		{
			(byte)baud,
			(byte)(baud >> 8),
			(byte)(baud >> 16),
			(byte)(baud >> 24),
			b,
			b2,
			(byte)dataBits
		};
		this.ControlTransfer(32, 0, array);
	}

	/// <summary>
	/// Sends the request with index 0 and a 5000 ms timeout; a null buffer sends zero bytes, and a
	/// null Connection throws.
	/// </summary>
	private int ControlTransfer(int requestCode, int value, byte[] buffer)
	{
		return this.Connection.ControlTransfer((UsbAddressing)33, requestCode, value, 0, buffer, (buffer != null) ? buffer.Length : 0, 5000);
	}

	/// <summary>
	/// DTR is bit 0 and RTS bit 1: both on gives 3, RTS alone 2, both off 0.
	/// </summary>
	private void RefreshPrinterSettings()
	{
		int value = (this.rtsOn ? 2 : 0) | (this.drtrOn ? 1 : 0);
		this.ControlTransfer(34, value, null);
	}

	/// <summary>
	/// Exact, case-sensitive comparison with the configured name.
	/// </summary>
	private bool FilterUsbDeviceByName(UsbDevice device)
	{
		return device.DeviceName == this.DeviceNameFilter;
	}

	private bool FilterUsbDeviceByClass(UsbDevice device)
	{
		return device.DeviceClass == this.ClassFilter.Value;
	}

	/// <summary>
	/// Connect calls this only after checking that VendorIdFilter has a value; a null filter
	/// matches no device.
	/// </summary>
	private bool FilterUsbDeviceByVendorIDv(UsbDevice device)
	{
		int? num = this.VendorIdFilter;
		int vendorId = device.VendorId;
		return (num.GetValueOrDefault() == vendorId) & (num != null);
	}

	private bool FilterUsbDeviceByProductIDv(UsbDevice device)
	{
		int? num = this.ProductIdFilter;
		int productId = device.ProductId;
		return (num.GetValueOrDefault() == productId) & (num != null);
	}
}
