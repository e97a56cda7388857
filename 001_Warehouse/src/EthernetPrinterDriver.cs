/*
 * Defines a thermal printer driver that talks through an Ethernet connector and is registered as
 * an add-in extension under the drivers path. It lists three supported device id pairs and
 * publishes default attribute values. On Connect it sets up the connector and printer options,
 * then hands off to the base Connect.
 */
using System.Net.Sockets;

[Mono.Addins.Extension ("/Warehouse/Business/Drivers")] 
sealed class EthernetPrinterDriver : ThermalPrinterDriver<Warehouse.Hardware.EthernetDeviceConnector>, IWarehouseDriver
{
	/// <summary>
	/// All three entries share the first id and differ only in the second.
	/// </summary>
	public override Warehouse.Business.Devices.DeviceInfo[] GetSupportedDevices ()
	{
		return new[]{
			new Warehouse.Business.Devices.DeviceInfo ("0x1012","0x3219"),
			new Warehouse.Business.Devices.DeviceInfo ("0x1012","0xFF00"),
			new Warehouse.Business.Devices.DeviceInfo ("0x1012","0x7219")
		};
	}

	public override Warehouse.Data.SerializableDictionary<string, object> GetAttributes ()
	{
		var ret = new Warehouse.Data.SerializableDictionary<string, object> ();
		ret.Add ("LineFeedBeforePrint",true);
		ret.Add ("LineFeedAfterPrint",true);
		// The numeric defaults, such as port 9100, are stored as boxed ints in the object-valued
		// dictionary.
		ret.Add ("ConnectionPort",9100);
		ret.Add ("CutterEnabled",true);
		ret.Add ("DefaultCodePage",DOS_MIK_CODE_PAGE);
		ret.Add ("ProvideLoadDictionaryTable",true);
		ret.Add ("TextFormat_AutoLineBreakMaxChars",36);
		ret.Add ("TextFormat_SwitchSymbol",true);
		ret.Add ("DefaultFeedToCutDots",0);
		ret.Add ("ProvideFeedLinePages",true);
		ret.Add ("ProvideFeedDots",true);
		ret.Add ("ProvideFeedLineSpacingDots",true);
		ret.Add ("ProvideSelectLineSpacing",false);
		ret.Add ("ProvideLineSpacingDots",true);
		ret.Add ("ProvideEnableCounterFunction",true);
		ret.Add ("ProvideSelectSmallPrintMode",true);
		ret.Add ("ProvideBarcode",true);
		ret.Add ("ProvideBarcodeCode128",true);
		ret.Add ("TextFormat_MaxCopies",8);
		return ret;
	}

	public override void Connect (Warehouse.Business.Devices.ConnectParametersCollection configuration)
	{
		// Setup runs only while the connector is not connected, so a repeated Connect keeps the
		// current settings, yet the base Connect still runs every time.
		if (!Connector.IsConnected) {
			Connector.SetNetworkAddress (configuration);
			Connector.SetNetworkPort (configuration);
			SetPrinterModelType (configuration);
			SetEncoding (configuration);
			SetLineFeedOptions (configuration);
		}
		base.Connect (configuration);
	}
}
