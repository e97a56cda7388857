/*
 * Adds a network fiscal printer driver that runs on IclPrinterBaseDriver over an Ethernet
 * connector. GetAttributes advertises a network connection on port 9100, manual option input, a
 * Windows Cyrillic code page and a password. Connect copies the address, port, timing, password
 * and encoding from the chosen parameters into the connector, then hands over to the base Connect.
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
sealed class ElvistiPP50Tcp_Driver : IclPrinterBaseDriver<EthernetDeviceConnector>, IDeviceDriver
{
	public override SerializableDictionary<string, object> GetAttributes()
	{
		SerializableDictionary<string, object> attributes = new SerializableDictionary<string, object>();

		attributes.Add(ConnectParameters.SupportsNetworkConnection, true);
		attributes.Add(ConnectParameters.ShowRemoteMachineName, true);
		attributes.Add(ConnectParameters.PortNetworkPort, 9100);
		attributes.Add(ConnectParameters.APIRequireManualInputOfOptions, true);
		attributes.Add(ConnectParameters.ManualInputOptionsFormat, StringTable.GetString2(-1981896157));
		attributes.Add(ConnectParameters.UsesCustomEncoding, true);
		attributes.Add(ConnectParameters.EncodingCodePage, WINDOWS_CYR_CODE_PAGE);
		attributes.Add(ConnectParameters.UsesPassword, true);
		attributes.Add(ConnectParameters.HasFiscalPaymentSubtotalResult, true);
		attributes.Add(ConnectParameters.HasFiscalCloseSubtotalResult, true);

		return attributes;
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return new DeviceInfo[] { new DeviceInfo("Элвисти", "PP50 Ethernet") };
	}

	/// <summary>
	/// Settings are applied only while the connector is closed. Calling Connect on a live
	/// connection leaves them unchanged and goes straight to base.Connect.
	/// </summary>
	public override void Connect(ConnectParametersCollection parameters)
	{
		if (!Connector.IsConnected)
		{
			Connector.SetNetworkAddress(parameters);
			Connector.SetNetworkPort(parameters);
			// The wait before the first send is 200 and receives are retried up to 5 times; the
			// units are those the connector defines.
			Connector.WaitBeforeFirstSend = 200;
			Connector.MaxReceiveRetries = 5;
			SetPassword(parameters);
			SetEncoding(parameters);

			// The line widths are set here rather than in Initialize, so they are assigned only
			// when a connection is being opened.
			itemNameCharsPerLine = 42;
			fiscalTextCharsPerLine = 46;
			nonFiscalTextCharsPerLine = 46;
		}

		base.Connect(parameters);
	}
}
#endregion
