/*
 * Adds a generic thermal receipt printer driver on a serial port, built on ThermalPrinterDriver.
 * GetAttributes lists the adjustable settings with their defaults, such as 9600 baud, a DOS code
 * page, 36 characters per line and a zero left margin. Connect copies the chosen values into the
 * connector and driver before opening the port itself.
 */
using System;
using System.IO;
using System.IO.Ports;

using Mono.Addins;

using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;

#region Drivers
// *********************************************************

[Extension("/Warehouse/Business/Drivers")]
sealed class SerialThermalPrinterDriver : ThermalPrinterDriver<SerialDeviceConnector>, IDeviceDriver
{
	public override DeviceInfo[] GetSupportedDevices()
	{
		string maker = StringTable.GetString2(-1982022561);

		return new DeviceInfo[]
		{
			new DeviceInfo(maker, StringTable.GetString2(-1982022628)),
			new DeviceInfo(maker, StringTable.GetString2(-1982022161)),
			new DeviceInfo(maker, StringTable.GetString2(-1982022158))
		};
	}

	public override SerializableDictionary<string, object> GetAttributes()
	{
		SerializableDictionary<string, object> attributes = new SerializableDictionary<string, object>();

		attributes.Add(ConnectParameters.HasSettingsDialog, true);
		attributes.Add(ConnectParameters.UsesSerialPort, true);
		attributes.Add(ConnectParameters.PortBaudRate, 9600);
		attributes.Add(ConnectParameters.PortAsksSendSignal, true);
		attributes.Add(ConnectParameters.PortReadBufferSize, 0);
		attributes.Add(ConnectParameters.UsesCustomEncoding, true);
		attributes.Add(ConnectParameters.EncodingCodePage, DOS_MIK_CODE_PAGE);
		attributes.Add(ConnectParameters.HasCharsPerLine, true);
		attributes.Add(ConnectParameters.CharsPerLine, 36);
		attributes.Add(ConnectParameters.UsesLeftMargin, true);
		attributes.Add(ConnectParameters.LeftMargin, 0);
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

	public override void Connect(ConnectParametersCollection parameters)
	{
		if (!Connector.IsConnected)
		{
			Connector.SetPortName(parameters);
			Connector.SetBaudRate(parameters);
			// The stored Handshaking value must be a boxed Handshake enum; any other type makes
			// this unboxing cast throw InvalidCastException before the port is opened.
			Connector.Handshake = (Handshake)parameters[ConnectParameters.Handshaking];
			// Width, encoding and print settings are set on the driver before Connector.Connect,
			// so they are already in place once the port opens.
			SetDocumentWidth(parameters);
			SetEncoding(parameters);
			SetPrintSettings(parameters);

			// An IOException or UnauthorizedAccessException from opening the port is wrapped as a
			// HardwareErrorException. Whatever is thrown, Disconnect is called before the
			// exception propagates.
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

		// This runs on every call, including when the connector was already open and no settings
		// were reapplied.
		base.Connect(parameters);
	}
}
#endregion
