/*
 * Defines an ESC/POS-based fiscal printer driver on a serial port. GetAttributes advertises a
 * 9600-baud port with ISO 8859-5 encoding, a cutter, a cash drawer and status support. Connect
 * configures and opens the port itself and turns port errors into HardwareErrorException.
 * GetStatus reads a status byte and throws when its 0x60 bits are set. SetCharacterSize packs size
 * and font into one command byte.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Text;

using Android.Graphics;

using Mono.Addins;

using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Licensing;
using Warehouse.Data;
using Warehouse.Hardware;

#region Drivers
// *********************************************************

[Extension("/Warehouse/Business/Drivers")]
sealed class ExtendedSerialPrinterDriver : FiscalPrinterEscPosBase<SerialDeviceConnector>, IDeviceDriver
{
	/// <summary>
	/// Cache for SupportedCommands; it stays null until the property is first read.
	/// </summary>
	HashSet<DeviceCommands> _supportedCommands;

	public override HashSet<DeviceCommands> SupportedCommands
	{
		get
		{
			// The set is built once, as a copy of the base set plus PrintAdditionalReceiptHeader1.
			// The base set is not changed, and later reads return the same instance.
			if (_supportedCommands == null)
			{
				_supportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);
				_supportedCommands.Add(DeviceCommands.PrintAdditionalReceiptHeader1);
			}
			return _supportedCommands;
		}
	}

	public override string Name
	{
		get { return StringTable.GetString2(-1982031380); }
	}

	public override string Description
	{
		get { return Translator.GetString(StringTable.GetString2(-1982031416)); }
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return new DeviceInfo[] { new DeviceInfo("BW Tech", "BW-350F"), new DeviceInfo("BW Tech", StringTable.GetString2(-1982031563)) };
	}

	public override SerializableDictionary<string, object> GetAttributes()
	{
		SerializableDictionary<string, object> attributes = new SerializableDictionary<string, object>();

		attributes.Add(ConnectParameters.HasSettingsDialog, true);
		attributes.Add(ConnectParameters.UsesSerialPort, true);
		attributes.Add(ConnectParameters.PortBaudRate, 9600);
		attributes.Add(ConnectParameters.UsesCustomEncoding, true);
		attributes.Add(ConnectParameters.EncodingCodePage, ISO_8859_5_CODE_PAGE);
		attributes.Add(ConnectParameters.UsesCustomDrawerCommand, true);
		attributes.Add(ConnectParameters.DrawerCommand, StringTable.GetString2(-1981895388));
		attributes.Add(ConnectParameters.HasCashDrawer, true);
		attributes.Add(ConnectParameters.HasCustomerDisplay, false);
		attributes.Add(ConnectParameters.HasCutter, true);
		attributes.Add(ConnectParameters.HasFiscalPaymentSubtotalResult, true);
		attributes.Add(ConnectParameters.HasFiscalCloseSubtotalResult, true);
		attributes.Add(ConnectParameters.HasPrintCashInOutMethod, true);
		attributes.Add(ConnectParameters.HasGetStatusMethod, true);
		attributes.Add(ConnectParameters.MaxCharacterSize, 8);

		return attributes;
	}

	public override void Initialize()
	{
		// The 48-character line width is assigned before base.Initialize runs.
		textCharsPerLine = 48;

		base.Initialize();
	}

	public override void Connect(ConnectParametersCollection parameters)
	{
		if (!Connector.IsConnected)
		{
			Connector.SetPortName(parameters);
			Connector.SetBaudRate(parameters);
			SetEncoding(parameters);

			// Both port exceptions become a HardwareErrorException with Error severity. The outer
			// catch then calls Disconnect for that failure or any other and rethrows it unchanged.
			try
			{
				try
				{
					Connector.Connect();
				}
				catch (IOException exc)
				{
					throw new HardwareErrorException(new ErrorState("Port is busy or not available", HardwareErrorSeverity.Error), exc);
				}
				catch (UnauthorizedAccessException exc)
				{
					throw new HardwareErrorException(new ErrorState("Port is busy or not available", HardwareErrorSeverity.Error), exc);
				}
			}
			catch
			{
				Disconnect();
				throw;
			}
		}

		base.Connect(parameters);
	}

	public override void GetStatus()
	{
		// Получение статуса

		SendMessageWithAnswer(1, 0x10, 4, 4, 0x10, 4, 4);

		// Only bits 0x20 and 0x40 of the first reply byte count. For example, 0x12 & 0x60 is 0, so
		// the error is cleared, while 0x32 & 0x60 is 0x20, so the error is set and thrown.
		bool already_open = (((int)(receivedMessage[0]) & 0x60) == 0) ? (false) : (true);

		if (!already_open)
		{
			lastErrorState.UnsetError("already open");
		}
		else
		{
			lastErrorState.SetError("already open");

			throw new HardwareErrorException(lastErrorState, null);
		}
	}

	protected override void SetCharacterSize(int size, int font)
	{
		// Установка размера и шрифта печати
		
		if (size > 8)
		{
			size = 8;
		}
		else if (size < 1)
		{
			size = 1;
		}
		
		if (font > 8)
		{
			font = 8;
		}
		else if (font < 1)
		{
			font = 1;
		}

		// Size goes into the high nibble and font into the low one. For example, size 2 and font 1
		// give 0x10, and size 8 and font 8 give 0x77.
		byte data = (byte)((((size - 1) & 0x0F) << 4));
		
		data |= (byte)(((font - 1) & 0x0F));

		SendMessage(0x1D, 0x21, data);
	}
}
#endregion
