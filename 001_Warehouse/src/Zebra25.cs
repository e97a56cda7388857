/*
 * Drives a USB two-line character display with 20 characters per line that also reports itself as
 * a barcode scanner. Connect sets the USB device filters and text encoding before the base
 * connect, and Initialize sends a fixed series of vendor control requests and then clears the
 * screen. Both text writers fit the string to 20 characters, prefix fixed control bytes and pass
 * the result to SendCommand, which retries and reconnects as needed.
 */
using System.Collections.Generic;

using Warehouse.Business.Devices;

using Warehouse.Data;

[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal sealed class Zebra25 : CharacterDisplayDriverBase<UsbDeviceConnector>
{
	/// <summary>
	/// Built on the first read of SupportedCommands; later reads return this same set.
	/// </summary>
	private HashSet<DeviceCommands> m_supported_commands = null;

	/// <summary>
	/// Display with 20 characters per line.
	/// </summary>
	public override int DisplayCharsPerLine
	{
		get { return 20; }
	}

	public override HashSet<DeviceCommands> SupportedCommands
	{
		get
		{
			if (m_supported_commands == null)
			{
				m_supported_commands = new HashSet<DeviceCommands>() 
				{ 
					DeviceCommands.ScanBarcode,
					DeviceCommands.DisplayControl,
					DeviceCommands.PrinterControl 
				};
			}
			return m_supported_commands;
		}
	}
	public Zebra25()
	{
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return new DeviceInfo[] { new DeviceInfo("Warehouse.CMP", "VL25") };
	}

	/// <summary>
	/// A new dictionary is built on each call.
	/// </summary>
	public override Warehouse.Data.SerializableDictionary<string, object> GetAttributes()
	{
		Warehouse.Data.SerializableDictionary<string, object> dic = new Warehouse.Data.SerializableDictionary<string, object>();

		dic.Add(Attributes.IsBarcodeScanner, true);
		dic.Add(Attributes.IsDisplay, true);

		return dic;
	}

	override public void Initialize()
	{
		// The base setup runs before any control request is sent.
		base.Initialize();

		// All requests use type 0x41 and index 0 and are sent in this order; request 0x1E goes out
		// twice with the same payload.
		Connector.SendControlRequest(
			0x41, 0x0, (ushort)(0xFFFF), 0x0, new byte[]
			{
			});


		Connector.SendControlRequest(
			0x41, 0x3, (ushort)(0x0800), 0x0, new byte[]
			{
			});



		Connector.SendControlRequest(
			0x41, 0x13, (ushort)(0x0000), 0x0, new byte[]
			{
				0x00, 0x00,0x00, 0x00, 0x00, 0x00, 0x00,0x00, 
				0x00, 0x80, 0x00, 0x00, 0x00, 0x20, 0x00,0x00 
				
			});


		Connector.SendControlRequest(
			0x41, 0x19, (ushort)(0x0000), 0x0, new byte[]
			{
				0x1A, 0x00, 0x00, 0x1A, 0x11, 0x13
			});


		Connector.SendControlRequest(
			0x41, 0x1E, (ushort)(0x0000), 0x0, new byte[]
			{
				0x80, 0x25, 0x00, 0x00
				
			});

		Connector.SendControlRequest(
			0x41, 0x1E, (ushort)(0x0000), 0x0, new byte[]
			{
				0x80, 0x25, 0x00, 0x00
				
			});

		Connector.SendControlRequest(
			0x41, 0x7, (ushort)(0x0200), 0x0, new byte[]
			{
			});

		Connector.SendControlRequest(
			0x41, 0x7, (ushort)(0x0100), 0x0, new byte[]
			{
			});

		Connector.SendControlRequest(
			0x41, 0x12, (ushort)(0x000A), 0x0, new byte[]
			{
			});


		// Clearing after setup means the display starts blank.
		DisplayClear();
	}

	override public void Connect(ConnectParametersCollection parameters)
	{
		// The filters and encoding are set only when the connector is closed, so calling this on
		// an open connector goes straight to base.Connect.
		if (!Connector.IsConnected)
		{
			Connector.SetVendorIdFilter(4292); // 0x10C4;
			Connector.SetProductIdFilter(60000);
			Connector.SetReadThreadDisabled(true);
			SetEncoding(DOS_RUS_CODE_PAGE);
		}

		base.Connect(parameters);
	}

	public override void DisplayClear()
	{
		SendCommand(new byte[]
			{
				0x0C
			});
	}

	public override void DisplayLowerText(string value)
	{
		// The width of 20 matches DisplayCharsPerLine, so change both together.
		value = Str.PadOrTrimRight(value, 20, ' ');

		List<byte> bytes = new List<byte>();
		// This prefix is the upper-line prefix plus one more byte, 0x0A.
		bytes.AddRange(new byte[]
			{
				0x0D, 0x0B, 0x0A
			});
		bytes.AddRange(GetTextBytes(value));

		SendCommand(bytes.ToArray());
	}

	public override void DisplayUpperText(string value)
	{
		value = Str.PadOrTrimRight(value, 20, ' ');

		List<byte> bytes = new List<byte>();
		bytes.AddRange(new byte[]
			{
				0x0D, 0x0B
			});
		bytes.AddRange(GetTextBytes(value));

		SendCommand(bytes.ToArray());
	}

	private void SendCommand(byte[] command)
	{
		// Each attempt reconnects if needed and returns on the first successful send. With
		// MaxSendRetries of 3, a send that always fails makes three tries and three waits, then
		// returns with no error.
		for (int i = 0; i < Connector.MaxSendRetries; i++)
		{
			if (!Connector.IsConnected) Connector.Connect();
			if (Connector.SendMessage(command)) return;
			System.Threading.Thread.Sleep(Connector.SendRetryWait);
		}
	}
}
