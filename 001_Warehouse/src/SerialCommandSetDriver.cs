/*
 * A serial fiscal printer driver registered as a driver extension. It builds on FiscalPrinter and
 * changes only the command list, the attributes and the connection setup. Connect takes the port
 * name and baud rate from the parameters, applies the common settings and a fixed encoding, and
 * sets both text widths to 46.
 */
using System.Collections.Generic;
using Warehouse.Business.Devices;
using Warehouse.Data;

[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal sealed class SerialCommandSetDriver : FiscalPrinter<Warehouse.Hardware.SerialDeviceConnector>, IDeviceDriver
{
	private HashSet<DeviceCommands> _supportedCommands;

	public override HashSet<DeviceCommands> SupportedCommands
	{
		get
		{
			// Copied from the base set on the first read and then cached; X and Z reports and
			// opening a table are added, and opening the box is taken out.
			if (this._supportedCommands == null)
			{
				this._supportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);
				this._supportedCommands.Add(DeviceCommands.XReportRequest);
				this._supportedCommands.Add(DeviceCommands.ZReportRequest);
				this._supportedCommands.Add(DeviceCommands.OpenTableRequest);
				this._supportedCommands.Remove(DeviceCommands.OpenBoxRequest);
			}
			return this._supportedCommands;
		}
	}

	public override SerializableDictionary<string, object> GetAttributes()
	{
		var attributes = new SerializableDictionary<string, object>();

		attributes.Add(StringTable.GetString2(-1981898282), true);
		attributes.Add(StringTable.GetString2(-1982025570), true);
		// The values here are fixed and the same on every call.
		attributes.Add(StringTable.GetString2(-1982025623), 9600);

		attributes.Add(StringTable.GetString2(-1981893801), true);
		attributes.Add(StringTable.GetString2(-1981897578), true);
		attributes.Add(StringTable.GetString2(-1981897676), true);

		return attributes;
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return new[]
		{
			new DeviceInfo(StringTable.GetString2(-1981893844), StringTable.GetString2(-1982022015)),
		};
	}

	public override void Connect(ConnectParametersCollection parameters)
	{
		// Port, baud rate, encoding and widths are applied only while the connector is down, so
		// changed parameters need a disconnect first.
		if (!this.Connector.IsConnected)
		{
			this.Connector.SetPortName(parameters);
			this.Connector.SetBaudRate(parameters);

			this.SetCommonConnectionParameters(parameters);
			// The encoding is fixed to WINDOWS_CYR_CODE_PAGE and is not read from the parameters.
			this.SetEncoding(WINDOWS_CYR_CODE_PAGE);

			this.fiscalTextCharsPerLine = 46;
			this.nonFiscalTextCharsPerLine = 46;
		}
		base.Connect(parameters);
	}
}
