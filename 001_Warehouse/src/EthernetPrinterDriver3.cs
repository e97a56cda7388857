/*
 * Implements a network fiscal printer driver, registered as an add-in extension, that advertises
 * USB and network support with default port 9100 and one device model. On connect it reads
 * address, port, password and encoding from the settings before handing off to the base driver.
 */
using Mono.Addins;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class EthernetPrinterDriver3 : IclPrinterBaseDriver<EthernetDeviceConnector>, IDeviceControllerDriver
{

	public override SerializableDictionary<string, object> GetAttributes()
	{
		return new SerializableDictionary<string, object>
		{

			{
				"SupportsUsb",
				true
			},
			{
				"SupportsNetwork",
				true
			},
			{
				"DefaultNetworkPort",
				9100
			},
			{
				"CanGetWeight",
				true
			},
			{
				"DefaultNetworkAddress",
				"192.168.1.200"
			},
			{
				"CanReadCross",
				true
			},
			{
				"CodePage",
				WINDOWS_CYR_CODE_PAGE
			},
			{
				"CanPrintText",
				true
			},
			{
				"CanCancelReceipt",
				true
			},
			{
				"UnknownCapability",
				true
			}
		};
	}


	public override DeviceInfo[] GetSupportedDevices()
	{
		return new DeviceInfo[]
		{
			new DeviceInfo("Касса-К Пегас", "Эквайринг")
		};
	}



	/// <summary>
	/// Unlike the other drivers here, the encoding comes from the settings, and the line widths (42
	/// for item names, 46 for text) are set in Connect. They are applied only while disconnected.
	/// The connector waits 200 before its first send and allows up to 5 receive retries.
	/// </summary>
	public override void Connect(ConnectParametersCollection settings)
	{
		if (!this.Connector.IsConnected)
		{
			this.Connector.SetNetworkAddress(settings);
			this.Connector.SetNetworkPort(settings);
			this.Connector.WaitBeforeFirstSend = 200U;
			this.Connector.MaxReceiveRetries = (ushort)5;
			this.SetPassword(settings);
			this.SetEncoding(settings);
			this.itemNameCharsPerLine = 42;
			this.fiscalTextCharsPerLine = 46;
			this.nonFiscalTextCharsPerLine = 46;
		}
		base.Connect(settings);
	}
}
