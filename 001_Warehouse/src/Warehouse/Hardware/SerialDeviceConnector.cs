/*
 * Opens USB-attached serial adapters on Android. The PortName key is looked up in the UsbManager
 * device list, and the device's vendor and product ids are matched against a fixed table to choose
 * a port implementation. The line is then configured from the stored baud rate, data bits, stop
 * bits and parity. Line settings must be assigned before Connect, because they are applied only
 * there. Timeouts may be set before or after, since they are copied to the port either way.
 * SendMessage and ReceiveByte forward to the open port and signal a debounce helper whose callback
 * resets the port's data event.
 */
namespace Warehouse.Hardware
{
	using System;
	using System.Collections.Generic;
	using System.IO.Ports;
	using System.Linq;
	using Android.Hardware.Usb;
	using Warehouse.Business;
	using Warehouse.Business.Devices;
	using Warehouse.Data;

	#pragma warning disable SA1649 // File name should match first type name
	public partial class SerialDeviceConnector : DeviceConnector
	#pragma warning restore SA1649 // File name should match first type name
	{
		private DebounceHelper _debounceHelper;
		private ActiveSerialPort _port;
		private string _portName;
		private Parity _parity;
		private int? _readTimeout;
		private int? _writeTimeout;
		private Handshake _handshake;
		/// <summary>
		/// Defaults are 9600 baud, 8 data bits and one stop bit. Parity and handshake start at
		/// their zero enum values, which are None.
		/// </summary>
		private int _baudRate = 9600;
		private int _dataBits = 8;
		private StopBits _stopBits = StopBits.One;

		public SerialDeviceConnector()
		{
			_debounceHelper = new DebounceHelper(this._onDebounce, 2000d);
		}

		#pragma warning disable CA1810 // Initialize reference type static fields inline
		/// <summary>
		/// Each entry pairs a vendor id and a product id with the port implementation to use.
		/// Connect and GetSerialPortNames both consult this table, so a device not listed here can
		/// be neither listed nor opened.
		/// </summary>
		private static readonly ObjectsContainer<int, int, PortKind>[] _serialDevices =
		#pragma warning restore CA1810 // Initialize reference type static fields inline
		{
			new ObjectsContainer<int, int, PortKind>(0x0403, 0x6001, PortKind.Ftdi),
			new ObjectsContainer<int, int, PortKind>(0x067b, 0x2303, PortKind.Prolific),
			new ObjectsContainer<int, int, PortKind>(0x0483, 0x5740, PortKind.Default),
			new ObjectsContainer<int, int, PortKind>(0x0483, 0x5741, PortKind.Default),
			new ObjectsContainer<int, int, PortKind>(0xfff0, 0x0100, PortKind.Default),
		};

		public static List<int> GetAllSpeeds()
		{
			return new List<int>() { 1200, 2400, 4800, 9600, 14400, 19200, 28800, 33600, 38400, 57600, 115200 };
		}

		public static List<int> GetAllDataBits()
		{
			return new List<int>() { 8, 7, 6, 5 };
		}

		/// <summary>
		/// Returns label and enum-as-int pairs, so a caller can cast the selected value back to
		/// StopBits. The parity and handshake lists below follow the same shape.
		/// </summary>
		public static KeyValuePair<string, int>[] GetAllStopBits()
		{
			return new[] { new KeyValuePair<string, int>("1", (int)StopBits.One), new KeyValuePair<string, int>("1.5", (int)StopBits.OnePointFive), new KeyValuePair<string, int>("2", (int)StopBits.Two) };
		}

		public static KeyValuePair<string, int>[] GetAllParities()
		{
			return new[]
				   {
					   new KeyValuePair<string, int>("None", (int)Parity.None),
					   new KeyValuePair<string, int>("Even", (int)Parity.Even),
					   new KeyValuePair<string, int>("Odd", (int)Parity.Odd),
					   new KeyValuePair<string, int>("Mark", (int)Parity.Mark),
					   new KeyValuePair<string, int>("Space", (int)Parity.Space)
				   };
		}

		public static KeyValuePair<string, int>[] GetAllHandshakings()
		{
			return new[]
				   {
					   new KeyValuePair<string, int>("None", (int)Handshake.None),
					   new KeyValuePair<string, int>("RequestToSend", (int)Handshake.RequestToSend),
					   new KeyValuePair<string, int>("XOnXOff", (int)Handshake.XOnXOff),
					   new KeyValuePair<string, int>("RequestToSendXOnXOff", (int)Handshake.RequestToSendXOnXOff)
				   };
		}

		public string PortName
		{
			get => this._portName;
			set => this._portName = value;
		}

		public int BaudRate
		{
			get => this._baudRate;
			set => this._baudRate = value;
		}

		public int DataBits
		{
			get => this._dataBits;
			set => this._dataBits = value;
		}

		public StopBits StopBits
		{
			get => this._stopBits;
			set => this._stopBits = value;
		}

		public Parity Parity
		{
			get => this._parity;
			set => this._parity = value;
		}

		public override bool IsConnected
		{
			// The property pattern yields false when no port exists.
			get => this._port is { IsConnected: true };
		}

		public override int BytesToRead
		{
			get => this._port?.BytesToRead ?? 0;
		}

		public override int ReadTimeout
		{
			// The value comes from the open port first, then from the stored setting, then 5000.
			// With nothing set and no port the result is 5000; after setting 3000 before
			// connecting, the result is 3000.
			get => this._port?.ReadTimeout ?? this._readTimeout ?? 5000;
			set
			{
				// The value is stored so it survives until Connect applies it to a newly created
				// port.
				this._readTimeout = value;
				if (this._port != null) this._port.ReadTimeout = value;
			}
		}

		public override int WriteTimeout
		{
			get => this._port?.WriteTimeout ?? this._writeTimeout ?? 5000;
			set
			{
				this._writeTimeout = value;
				if (this._port != null) this._port.WriteTimeout = value;
			}
		}

		public Handshake Handshake
		{
			get => this._handshake;
			set => this._handshake = value;
		}


		/// <summary>
		/// The cast throws InvalidCastException if the parameter holds a value that is not a
		/// string.
		/// </summary>
		public void SetPortName(ConnectParametersCollection parameters)
		{
			this.PortName = (string) parameters[ConnectParameters.SerialPortName];
		}

		public void SetBaudRate(ConnectParametersCollection parameters)
		{
			this.BaudRate = (int) parameters[ConnectParameters.BaudRate];
		}

		public override void Connect()
		{
			// Returns without doing anything once a port exists. Only Dispose clears _port, so
			// after Disconnect alone this call does not reopen, and new line settings take effect
			// only after Dispose.
			if (this._port != null) return;

			UsbManager usbManager = BusinessDomain.GetUsbManager();
			// PortName must be a key of UsbManager.DeviceList. For a blank or unknown name, the
			// IOException lists every available key.
			if (string.IsNullOrWhiteSpace(this.PortName) || !usbManager.DeviceList.TryGetValue(this.PortName, out UsbDevice device))
			{
				throw new System.IO.IOException("Хардуерот не е познат, недостапен или не е иницијализиран. " + this.PortName + " nema pristap. List: " + string.Join(",", usbManager.DeviceList.Select(entry => entry.Key)));
			}

			// The first table entry whose vendor and product ids both match the device decides the
			// port kind.
			ObjectsContainer<int, int, PortKind> serialType = _serialDevices.FirstOrDefault(d => device.VendorId == d.Value1 && device.ProductId == d.Value2);
			if (serialType == null)
			{
				throw new System.IO.IOException(string.Format("Не желен хардуер. VendorId: {0} ProductId: {1}", device.VendorId, device.ProductId));
			}

			// Every branch runs the same steps: assign the name, connect, configure the line, then
			// reset the data event. _port is set only after these succeed, so a throw leaves it
			// null and Connect can be called again.
			switch (serialType.Value3)
			{
				case PortKind.Ftdi:
					ControlTransferSerialPort ftdiSerialPort = new ControlTransferSerialPort();
					ftdiSerialPort.AssignPortName(this.PortName);
					ftdiSerialPort.Connect();
					ftdiSerialPort.ConfigureLine(this._baudRate, this._dataBits, this._stopBits, this._parity);
					ftdiSerialPort.GetDataEvent().Reset();
					this._port = ftdiSerialPort;
					break;
				case PortKind.Prolific:
					ProlificSerialPort prolificSerialPort = new ProlificSerialPort();
					prolificSerialPort.AssignPortName(this.PortName);
					prolificSerialPort.Connect();
					prolificSerialPort.ConfigureLine(this._baudRate, this._dataBits, this._stopBits, this._parity);
					prolificSerialPort.GetDataEvent().Reset();
					this._port = prolificSerialPort;
					break;
				case PortKind.Default:
					BulkTransferSerialPort defaultSerialPort = new BulkTransferSerialPort();
					defaultSerialPort.AssignPortName(this.PortName);
					defaultSerialPort.Connect();
					defaultSerialPort.ConfigureLine(this._baudRate, this._dataBits, this._stopBits, this._parity);
					defaultSerialPort.GetDataEvent().Reset();
					this._port = defaultSerialPort;
					break;
				default:
					throw new System.ArgumentOutOfRangeException();
			}

			// Applies timeouts that were set before connecting. If none were set, the port keeps
			// its own defaults.
			if (this._readTimeout.HasValue) this._port.ReadTimeout = this._readTimeout.Value;
			if (this._writeTimeout.HasValue) this._port.WriteTimeout = this._writeTimeout.Value;
		}

		public override void Disconnect()
		{
			this._port?.Disconnect();
		}

		public override bool SendMessage(params byte[] message)
		{
			// The helper is signalled before the null check, so a call made without a port still
			// signals it before throwing.
			this._debounceHelper.Signal();
			if (this._port != null) return this._port.SendMessage(message);
			// Calling before Connect, or after Dispose, throws UnauthorizedAccessException.
			throw new UnauthorizedAccessException();
		}

		public override byte ReceiveByte()
		{
			this._debounceHelper.Signal();
			if (this._port != null) return this._port.ReceiveByte();
			throw new UnauthorizedAccessException();
		}


		public override void Dispose()
		{
			// With no port, this returns without disposing the debounce helper.
			if (this._port == null) return;
			this._port.Dispose();
			this._port = null;
			this._debounceHelper.Dispose();
			this._debounceHelper = null;
		}

		private void _onDebounce()
		{
			// Resets the data event of the current port; this does nothing when there is no port.
			this._port?.GetDataEvent().Reset();
		}

		/// <summary>
		/// Returns the DeviceList keys of attached devices whose ids appear in _serialDevices,
		/// sorted with the default string comparer. These keys are the values PortName expects.
		/// </summary>
		public static string[] GetSerialPortNames()
		{
			UsbManager usbManager = BusinessDomain.GetUsbManager();
			return usbManager.DeviceList
							 .Where(d => _serialDevices.Any(dd => d.Value.VendorId == dd.Value1 && d.Value.ProductId == dd.Value2))
							 .Select(d => d.Key)
							 .OrderBy(s => s)
							 .ToArray();
		}
	}
}
