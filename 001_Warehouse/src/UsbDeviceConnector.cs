/*
 * Talks to a USB device through Android's USB host API. Connect picks a device and an interface
 * with a bulk endpoint in each direction, claims the interface, and starts a background thread
 * that keeps reading into a shared byte queue. SendMessage writes bulk data and ReceiveByte takes
 * bytes from that queue; both reconnect first when no connection is open. Every access to the
 * queue happens under its own lock, and the read loop waits on transferGate before each read. A
 * failed write or an I/O error calls Disconnect, so the next call reconnects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Hardware.Usb;
using Android.Runtime;
using Android.Util;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Java.IO;
using System.Net.Sockets;

internal class UsbDeviceConnector : DeviceConnector
{
	/// <summary>
	/// Sets inherited retry settings; the timeout fields below default to 5000 ms each.
	/// </summary>
	public UsbDeviceConnector()
	{
		sendRetryWait = 100;
		receiveRetryWait = 1000;
		maxReceiveRetries = 1;
	}

	protected UsbInterface UsbInterface;
	protected UsbEndpoint OutEndpoint;
	protected UsbEndpoint InEndpoint;
	protected UsbDeviceConnection Connection;
	/// <summary>
	/// Device filters applied in Connect; null means any value of that property matches.
	/// </summary>
	protected string DeviceNameFilter;
	protected UsbClass? ClassFilter;
	protected int? VendorIdFilter;
	protected int? ProductIdFilter;
	/// <summary>
	/// Interface and endpoint filters, tested only after a device is chosen; null skips the test.
	/// </summary>
	private UsbClass? interfaceClassFilter;
	private string interfaceNameFilter;
	private UsbAddressing? endpointTypeFilter;

	/// <summary>
	/// Set only after a successful claim and cleared first in Disconnect; IsConnected reports it.
	/// </summary>
	protected bool InterfaceClaimed;
	private bool readThreadDisabled;
	protected Thread readThread;
	private int readTimeout = 5000;
	private int readThreadTimeout = 5000;
	private int writeTimeout = 5000;

	/// <summary>
	/// Starts signalled; the read loop waits on it before each bulk read, and send and receive set
	/// it.
	/// </summary>
	private readonly ManualResetEvent transferGate = new ManualResetEvent(true);
	private readonly Queue<byte> receivedBytes = new Queue<byte>();

	public override bool IsConnected
	{
		get { return InterfaceClaimed; }
	}

	/// <summary>
	/// Always reports 0, whatever the queue holds.
	/// </summary>
	public override int BytesToRead 
	{
		get { return 0; }
	}

	public override int ReadTimeout
	{
		get { return readTimeout; }
		set { readTimeout = value; }
	}

	public int GetReadThreadTimeout()
	{
		return readThreadTimeout;
	}

	public void SetReadThreadTimeout(int value)
	{
		readThreadTimeout = value;
	}

	public override int WriteTimeout
	{
		get { return writeTimeout; }
		set { writeTimeout = value; }
	}

	public bool IsReadThreadDisabled()
	{
		return readThreadDisabled;
	}

	public void SetReadThreadDisabled(bool value)
	{
		readThreadDisabled = value;
	}

	public ManualResetEvent GetTransferGate()
	{
		return transferGate;
	}

	public override void Connect()
	{
		// Tears down any earlier claim and read thread so that a reconnect does not leave them
		// behind.
		Disconnect();

		var usbManager = BusinessDomain.GetUsbManager();
		var deviceList = usbManager.DeviceList;
		// The filters narrow the list in turn and the first remaining device is used. For example,
		// with only VendorIdFilter set, the first device from that vendor is picked.
		var list = deviceList.Select(kvp => kvp.Value).ToList();
		if (DeviceNameFilter != null)
		{
			list = list.Where(x => x.DeviceName == DeviceNameFilter).ToList();
		}
		if (ClassFilter != null)
		{
			list = list.Where(x => x.DeviceClass == ClassFilter.Value).ToList();
		}
		if (VendorIdFilter != null)
		{
			list = list.Where(x => x.VendorId == VendorIdFilter).ToList();
		}
		if (ProductIdFilter != null)
		{
			list = list.Where(x => x.ProductId == ProductIdFilter).ToList();
		}
		var device = CollectionHelpers.FirstItemOrDefault(list);
		if (device == null)
		{
			throw new SocketException();
		}
		// A missing device, a refused connect request or no usable endpoint pair all surface as
		// SocketException.
		if (!BusinessDomain.UsbDeviceConnectRequest(device))
		{
			throw new SocketException();
		}

		for (int i = 0; i < device.InterfaceCount; ++i)
		{
			UsbInterface = device.GetInterface(i);
			if (interfaceNameFilter != null && UsbInterface.ToString().Contains(interfaceNameFilter) == false)
				continue;
			if (interfaceClassFilter != null && UsbInterface.InterfaceClass != interfaceClassFilter.Value)
				continue;
			OutEndpoint = null;
			InEndpoint = null;
			for (int j = 0; j < UsbInterface.EndpointCount; ++j)
			{
				var endpoint = UsbInterface.GetEndpoint(j);
				// An endpoint with the In bit clear is taken as output. When an interface has
				// several endpoints per direction, the last one scanned wins. The scan stops at
				// the first interface that yields both directions.
				if (endpointTypeFilter != null && (endpoint.Type & UsbAddressing.XferTypeMask) != endpointTypeFilter.Value)
					continue;
				if ((endpoint.Direction & UsbAddressing.In) == 0)
				{
					OutEndpoint = endpoint;
				}
				else
				{
					InEndpoint = endpoint;
				}
			}
			if (OutEndpoint != null && InEndpoint != null)
				break;
		}
		if (OutEndpoint == null || InEndpoint == null)
		{
			throw new SocketException();
		}

		Connection = usbManager.OpenDevice(device);
		// Claims with force, trying four times (i = 3, 2, 1, 0) before giving up.
		for (int i = 3; i >= 0; --i)
		{
			if (Connection.ClaimInterface(UsbInterface, true))
			{
				InterfaceClaimed = true;
				break;
			}
		}
		if (InterfaceClaimed == false)
		{
			throw new SocketException();
		}

		// With the read thread disabled nothing fills the receive queue, so ReceiveByte times out.
		if (IsReadThreadDisabled())
			return;

		readThread = new Thread(ReadLoop)
		{
			Name = StringTable.GetString2(-1981893259)
		};
		readThread.Start();
	}

	public override void Disconnect()
	{
		// Cleared before teardown so IsConnected is already false while the connection closes.
		InterfaceClaimed = false;
		var connection = Connection;
		if (connection != null)
		{
			connection.ReleaseInterface(UsbInterface);
			connection.Close();
			Connection = null;
			OutEndpoint = null;
			InEndpoint = null;
			UsbInterface = null;
		}

		var thread = readThread;

		if (thread != null)
		{
			thread.Abort();
			readThread = null;
		}
	}

	public override bool SendMessage(params byte[] data)
	{
		if (Connection == null)
		{
			Connect();
		}

		try
		{
			// Drops bytes left from earlier exchanges so they are not mixed into the reply to this
			// message; they are only logged.
			lock (receivedBytes)
			{
				if (receivedBytes.Count > 0)
				{
					Log.Info(StringTable.GetString2(-1981896980), StringTable.GetString2(-1981893310) + BitConverter.ToString(receivedBytes.ToArray()));
					receivedBytes.Clear();
				}
			}

			transferGate.Set();

			int index = 0;
			while (index < data.Length)
			{
				byte[] chunk;
				var outgoingLength = data.Length - index;
				// The first pass sends the whole array, and after a partial write the rest is
				// copied out. For example, if 64 of 100 bytes are accepted, the second pass sends
				// a 36-byte copy.
				if (index == 0)
				{
					chunk = data;
				}
				else
				{
					chunk = new byte[outgoingLength];
					Array.Copy(data, index, chunk, 0, outgoingLength);
				}
				Log.Info(StringTable.GetString2(-1981896980), StringTable.GetString2(-1981893287) + BitConverter.ToString(chunk));
				var sent = Connection.BulkTransfer(OutEndpoint, chunk, outgoingLength, ReadTimeout);
				Log.Info(StringTable.GetString2(-1981896980), StringTable.GetString2(-1981893316) + sent);

				// Disconnecting releases the interface and closes the connection, so the next send
				// or receive call reconnects through Connect.
				if (sent <= 0)
				{
					Disconnect(); // Force reconnect next time.
					return false;
				}

				index += sent;
			}

			return (index == data.Length);
		}
		catch (IOException ex)
		{
			Disconnect();
			throw new TimeoutException(StringTable.GetString2(-1981896949), ex);
		}
	}

	protected void ReadLoop()
	{
		// Reads up to 255 bytes per bulk transfer. A zero or negative result sleeps 100 ms before
		// the next try, as does having no connection.
		var buffer = new byte[255];
		while (true)
		{
			try
			{
				var connection = Connection;
				if (connection != null)
				{
					transferGate.WaitOne();
					var received = connection.BulkTransfer(InEndpoint, buffer, buffer.Length, readThreadTimeout);
					if (received >= 1)
					{
						Log.Info(StringTable.GetString2(-1981896980), StringTable.GetString2(-1981893349) + BitConverter.ToString(buffer, 0, received));
						// The subclass hook may shrink the count; only that many leading bytes are
						// queued.
						received = ProcessReceivedData(buffer, received);
						lock (receivedBytes)
						{
							for (int i = 0; i < received; i++)
							{
								receivedBytes.Enqueue(buffer[i]);
							}
						}
					}
					else
					{
						Thread.Sleep(100);
					}
				}
				else
				{
					Thread.Sleep(100);
				}
			}
			catch (IOException)
			{
				Disconnect();
				break;
			}
		}
	}

	/// <summary>
	/// Hook for subclasses to rework the buffer in place. The return value is how many leading
	/// bytes to keep, so it must not exceed length.
	/// </summary>
	protected virtual int ProcessReceivedData(byte[] buffer, int length)
	{
		return length;
	}

	public override byte ReceiveByte()
	{
		if (Connection == null)
		{
			Connect();
		}

		transferGate.Set();

		// Polls the queue every 100 ms until readTimeout passes, and the do loop checks at least
		// once even with a zero timeout. The default 5000 ms gives about 50 polls.
		var deadline = DateTime.Now.AddMilliseconds(readTimeout);

		do
		{
			lock (receivedBytes)
			{
				if (receivedBytes.Count > 0)
				{
					return receivedBytes.Dequeue();
				}
			}
			Thread.Sleep(100);
		}
		while (deadline > DateTime.Now);
		throw new TimeoutException();
	}

	public override void Dispose()
	{
		Disconnect();
	}

	public void SetDeviceNameFilter(string deviceName)
	{
		DeviceNameFilter = deviceName;
	}

	public void SetClassFilter(UsbClass usbClass)
	{
		ClassFilter = usbClass;
	}

	public void SetVendorIdFilter(int vendorId)
	{
		VendorIdFilter = vendorId;
	}

	public void SetProductIdFilter(int productId)
	{
		ProductIdFilter = productId;
	}

	public void SetInterfaceNameFilter(string interfaceName)
	{
		interfaceNameFilter = interfaceName;
	}

	public void SetInterfaceClassFilter(UsbClass usbClass)
	{
		interfaceClassFilter = usbClass;
	}

	public void SetEndpointTypeFilter(UsbAddressing endpointType)
	{
		endpointTypeFilter = endpointType;
	}

	public List<byte> SendControlRequest(int requestType, int request, int value, int index, byte[] data)
	{
		if (Connection == null)
		{
			Connect();
		}

		try
		{
			byte[] buffer = new byte[255];
			// Bit 0x80 of the USB request type marks device-to-host. When the bit is clear,
			// data.Length bytes are sent; when it is set, up to 255 bytes are read into buffer.
			bool isOutgoing = ((requestType & 0x80) == 0);
			// Data beyond 255 bytes is not copied into the transfer buffer.
			Array.Copy(data, buffer, Math.Min(data.Length, buffer.Length));
			Log.Info(StringTable.GetString2(-1981896980), string.Format(StringTable.GetString2(-1981891855), requestType, request, value, index, BitConverter.ToString(data)));
			var transferred = Connection.ControlTransfer((UsbAddressing)requestType, request, value, index, buffer, isOutgoing ? data.Length : buffer.Length, 0);
			var list = new List<byte>();
			// A negative transfer result yields an empty list.
			for (int i = 0; i < transferred; ++i)
			{
				list.Add(buffer[i]);
			}
			Android.Util.Log.Info(StringTable.GetString2(-1981896980), StringTable.GetString2(-1981891999) + System.BitConverter.ToString(list.ToArray()));
			return list;
		}
		catch (IOException ex)
		{
			Disconnect();
			throw new TimeoutException(StringTable.GetString2(-1981896949), ex);
		}
	}
}
