/*
 * Holds two add-in drivers registered under the same extension path. Each one returns a fresh
 * attribute dictionary and a fixed device list, both built from string-table entries. On Connect,
 * each configures its connector, password, encoding and line widths only while the link is down,
 * then always hands off to base.Connect. The first driver also widens the inherited command set
 * once and caches it. It opens its link by repeatedly sending a single byte until the device
 * echoes the same byte back. The second driver reads its port name, baud rate and password from
 * the connect parameters.
 */
using Mono.Addins;
using System;
using System.Collections.Generic;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class DosCodePageDisplayDriver : ConnectorHost<BluetoothPrinterConnector>, IExternalDisplayController
{
	/// <summary>
	/// Stays null until SupportedCommands is first read; after that the same set is returned on
	/// every call.
	/// </summary>
	private HashSet<DeviceCommands> supportedCommands;

	public DosCodePageDisplayDriver()
	{
	}

	/// <summary>
	/// Every key and most values come from the string table; the code-page entry uses
	/// DOS_MIK_CODE_PAGE, where the serial driver below uses WINDOWS_CYR_CODE_PAGE.
	/// </summary>
	public override SerializableDictionary<string, object> GetAttributes()
	{
		var attributes = new SerializableDictionary<string, object>();
		attributes.Add(StringTable.GetString2(-1981896935), true);
		attributes.Add(StringTable.GetString2(-1981897484), true);
		attributes.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981894576));
		attributes.Add(StringTable.GetString2(-1981893430), true);
		attributes.Add(StringTable.GetString2(-1981893472), StringTable.GetString2(-1981893433));
		attributes.Add(StringTable.GetString2(-1981897567), true);
		attributes.Add(StringTable.GetString2(-1981897539), DOS_MIK_CODE_PAGE);
		attributes.Add(StringTable.GetString2(-1981897578), true);
		return attributes;
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return (new List<DeviceInfo>()
		{
				new DeviceInfo(StringTable.GetString2(-1981893501), StringTable.GetString2(-1981893624)),
				new DeviceInfo(StringTable.GetString2(-1981893501), StringTable.GetString2(-1981893603)),
				new DeviceInfo(StringTable.GetString2(-1981893501), StringTable.GetString2(-1981893151))
		}).ToArray();
	}

	public override HashSet<DeviceCommands> SupportedCommands
	{
		get
		{
			if (supportedCommands == null)
			{
				// Copies the base set before adding, so the base class's own set is never changed;
				// adding a command the base already lists leaves the HashSet unchanged.
				supportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);
				supportedCommands.Add(DeviceCommands.OpenNonFiscal);
				supportedCommands.Add(DeviceCommands.CloseNonFiscal);
				supportedCommands.Add(DeviceCommands.PrintNonFiscalText);
				supportedCommands.Add(DeviceCommands.OpenFiscal);
				supportedCommands.Add(DeviceCommands.CutPaper);
				supportedCommands.Add(DeviceCommands.AddItem);
				supportedCommands.Add(DeviceCommands.Subtotal);
				supportedCommands.Add(DeviceCommands.PrintFiscalText);
				supportedCommands.Add(DeviceCommands.Payment);
				supportedCommands.Add(DeviceCommands.PrintTotal);
				supportedCommands.Add(DeviceCommands.CancelFiscal);
				supportedCommands.Add(DeviceCommands.CloseFiscal);
				supportedCommands.Add(DeviceCommands.PrintBarcode);
				supportedCommands.Add(DeviceCommands.PrintDailyXReport);
				supportedCommands.Add(DeviceCommands.PrintDailyZReport);
				supportedCommands.Add(DeviceCommands.PrintPeriodShortReport);
				supportedCommands.Add(DeviceCommands.PrintPeriodReport);
				supportedCommands.Add(DeviceCommands.SetDateTime);
				supportedCommands.Add(DeviceCommands.GetStatus);
				supportedCommands.Add(DeviceCommands.PrintJobFiguresByFormat);
				supportedCommands.Add(DeviceCommands.DisplayClear);
				supportedCommands.Add(DeviceCommands.DisplayShowDateTime);
				supportedCommands.Add(DeviceCommands.DisplayShowText);
				supportedCommands.Add(DeviceCommands.DisplayUpperText);
				supportedCommands.Add(DeviceCommands.DisplayLowerText);
				supportedCommands.Add(DeviceCommands.DisplayShowPrice);
				supportedCommands.Add(DeviceCommands.DisplayShowTotal);
				supportedCommands.Add(DeviceCommands.DisplayShowChange);
				supportedCommands.Add(DeviceCommands.DisplaySetBrightness);
				supportedCommands.Add(DeviceCommands.DisplayWelcomeText);
				supportedCommands.Add(DeviceCommands.GetLastDocumentNumber);
			}
			return supportedCommands;
		}
	}

	public override void Connect(ConnectParametersCollection parameters)
	{
		// Setup runs only while disconnected, so calling Connect again on a live link keeps the
		// current settings, but base.Connect runs either way.
		if (!Connector.IsConnected)
		{
			Connector.ConfigureFromParameters(parameters);
			// Password preparation runs before the admin password is read. The cast accepts null,
			// but a value that is not a string throws InvalidCastException.
			PreparePassword(parameters);
			adminPassword = (string)parameters[ConnectParameters.AdminPassword];
			SetEncoding(parameters);
			// These fixed values replace whatever was set earlier; EstablishLink reads
			// linkReadTimeout, so a change here alters how long each handshake attempt waits.
			receiptWidth = 32u;
			linkReadTimeout = 500;
			nonFiscalTextCharsPerLine = 30;
			fiscalTextCharsPerLine = 30;
		}

		base.Connect(parameters);
	}

	protected override bool EstablishLink()
	{
		// The previous timeout is saved and restored in the finally block, so the short handshake
		// timeout never carries over to later traffic, even when a non-timeout exception escapes.
		var previousTimeout = Connector.ReadTimeout;
		try
		{
			Connector.ReadTimeout = linkReadTimeout;
			// Up to 1000 attempts; with the 500 set in Connect, reads alone can wait about 1000 ×
			// 500 timeout units before false is returned.
			for (var attempt = 0; attempt < 1000; ++attempt)
			{
				try
				{
					if (!Connector.IsConnected)
						Connector.Connect();
					// A failed send skips the read and retries. Any reply byte other than the one
					// sent also retries. Only TimeoutException is swallowed; other exceptions end
					// the loop and propagate.
					if (!Connector.SendMessage(new byte[]{ 5 }))
						continue;
					if (Connector.ReceiveByte() == 5)
						return true;
				}
				catch (TimeoutException) { }
			}
			return false;
		}
		finally
		{
			Connector.ReadTimeout = previousTimeout;
		}
	}

	protected override void PreparePassword(ConnectParametersCollection parameters)
	{
		base.PreparePassword(parameters);
		// PadRight(4) pads with spaces to at least four characters, so "12" becomes "12  ". A
		// password of four or more characters is left unchanged.
		password = password.PadRight(4);
	}
}

[Extension("/Warehouse/Business/Drivers")]
internal sealed class SerialRestrictedPrinterDriver : RestrictedPrinterDriver<SerialDeviceConnector>, ISerialPortDevice
{
	public SerialRestrictedPrinterDriver()
	{
	}

	public override SerializableDictionary<string, object> GetAttributes()
	{
		var attributes = new SerializableDictionary<string, object>();
		attributes.Add(StringTable.GetString2(-1981898282), true);
		attributes.Add(StringTable.GetString2(-1981897484), true);
		attributes.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981897511));
		attributes.Add(StringTable.GetString2(-1982025570), true);
		attributes.Add(StringTable.GetString2(-1982025623), 115200);
		attributes.Add(StringTable.GetString2(-1981897567), true);
		attributes.Add(StringTable.GetString2(-1981897539), WINDOWS_CYR_CODE_PAGE);
		attributes.Add(StringTable.GetString2(-1981897578), true);
		attributes.Add(StringTable.GetString2(-1981897715), true);
		attributes.Add(StringTable.GetString2(-1981897676), true);
		return attributes;
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return (new List<DeviceInfo>()
		{
				new DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1981895853)),
				new DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1981895882)),
				new DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1981895913)),
		}).ToArray();
	}

	public override void Connect(ConnectParametersCollection parameters)
	{
		// The port name, baud rate, password and encoding all come from the parameters, and only
		// while disconnected. Item names are limited to 22 characters per line and both text kinds
		// to 36.
		if (!Connector.IsConnected)
		{
			Connector.SetPortName(parameters);
			Connector.SetBaudRate(parameters);
			SetPassword(parameters);
			SetEncoding(parameters);
			itemNameCharsPerLine = 22;
			fiscalTextCharsPerLine = 36;
			nonFiscalTextCharsPerLine = 36;
		}

		base.Connect(parameters);
	}
}
