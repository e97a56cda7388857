/*
 * Adds a serial fiscal printer driver, listed for both USB and RS232 models, built on
 * UsnFiscalDriver. Initialize fixes the line widths and logo size before the base initialisation
 * runs. Connect fills in the port name, baud rate (115200 by default), password and encoding while
 * the connector is still closed.
 */
using System.IO.Ports;
using System.Xml.Serialization;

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
sealed class ElvistiPP50Usb_Driver : UsnFiscalDriver<SerialDeviceConnector>, IDeviceDriver
{
	public override SerializableDictionary<string, object> GetAttributes()
	{
		SerializableDictionary<string, object> attributes = new SerializableDictionary<string, object>();

		attributes.Add(ConnectParameters.HasSettingsDialog, true);
		attributes.Add(ConnectParameters.APIRequireManualInputOfOptions, true);
		attributes.Add(ConnectParameters.ManualInputOptionsFormat, StringTable.GetString2(-1981897511));
		attributes.Add(ConnectParameters.UsesSerialPort, true);
		attributes.Add(ConnectParameters.PortBaudRate, 115200);
		attributes.Add(ConnectParameters.UsesCustomEncoding, true);
		attributes.Add(ConnectParameters.EncodingCodePage, WINDOWS_CYR_CODE_PAGE);
		attributes.Add(ConnectParameters.UsesPassword, true);
		attributes.Add(ConnectParameters.HasFiscalCloseSubtotalResult, true);
		attributes.Add(ConnectParameters.HasFiscalPaymentSubtotalResult, true);

		return attributes;
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return new DeviceInfo[] { new DeviceInfo("Элвисти", "PP50 USB"), new DeviceInfo("Элвисти", "PP50 RS232") };
	}

	/// <summary>
	/// The fields are assigned before base.Initialize, so the base call already sees these widths
	/// and the 432 by 96 logo size.
	/// </summary>
	public override void Initialize()
	{
		itemNameCharsPerLine = 22;
		fiscalTextCharsPerLine = 36;
		nonFiscalTextCharsPerLine = 36;
		graphicalLogoWidth = 432;
		graphicalLogoHeight = 96;

		base.Initialize();
	}

	/// <summary>
	/// If the connector is already open, the port settings are left as they are and only
	/// base.Connect runs.
	/// </summary>
	public override void Connect(ConnectParametersCollection parameters)
	{
        if (!Connector.IsConnected)
        {
            Connector.SetPortName(parameters);
            Connector.SetBaudRate(parameters);
            SetPassword(parameters);
            SetEncoding(parameters);
        }

        base.Connect(parameters);
	}
}
#endregion
