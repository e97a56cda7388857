/*
 * Network printer driver add-in on the licensed printer base. It advertises a fixed command set
 * and fiscal attributes, connects by network address and port, and feeds paper twice before each
 * cut.
 */
using System.Collections.Generic;
using Warehouse.Data;
using Warehouse.Business.Devices;
using Warehouse.Hardware;
using Warehouse.Hardware.Drivers;

[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal sealed class EthernetReceiptPrinterDriver : LicensedPrinterDriver<EthernetDeviceConnector>
{
	/// <summary>
	/// Built on the first read of SupportedCommands and reused afterwards, so every caller gets the
	/// same set instance.
	/// </summary>
	HashSet<DeviceCommands> _supportedCommands;
	public override HashSet<DeviceCommands> SupportedCommands
	{
		get
		{
			return _supportedCommands ?? (_supportedCommands = new HashSet<DeviceCommands> {
				DeviceCommands.CutPaper,
				DeviceCommands.DailyPrice,
				DeviceCommands.ExtDisplayOpen,
			});
		}
	}

	public EthernetReceiptPrinterDriver()
	{
	}

	/// <summary>
	/// Attributes that driver will return.
	/// </summary>
	/// <returns>The attributes.</returns>
	public override SerializableDictionary<string, object> GetAttributes()
	{
		var attributes = new SerializableDictionary<string, object>();
		attributes.Add(FiscalDeviceAttributes.HasCollectiveInvoice, true);
		attributes.Add(FiscalDeviceAttributes.HasDepartmentsM, true);
		// Limits reported to callers: 23 departments and 32 paid-change entries.
		attributes.Add(FiscalDeviceAttributes.MaxDepartmentCount, 23);
		attributes.Add(FiscalDeviceAttributes.HasPaidChange, true);
		attributes.Add(FiscalDeviceAttributes.MaxPaidChangeCount, 32);
		attributes.Add(FiscalDeviceAttributes.CanCutPaper, true);
		return attributes;
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return new DeviceInfo[] {
			new DeviceInfo(StringTable.GetString2(-1981893844), Strings.FDrvSybedorEthernet),
		};
	}

	public override void Connect(ConnectParametersCollection parameters)
	{
		if (!Connector.IsConnected)
		{
			Connector.SetNetworkAddress(parameters);
			Connector.SetNetworkPort(parameters);

			// The cast is an unboxing, so the parameter must hold a boxed int; null or another
			// numeric type throws here, before the encoding is set.
			textCharsPerLine = ((int)parameters[ConnectParameters.CharactersInLine]);
			SetEncoding(WINDOWS_CYR_CODE_PAGE);
		}

		base.Connect(parameters);

		// Sent after base.Connect so the connection is open; it goes out on every Connect call,
		// including when the link was already up.
		Connector.SendMessage(new byte[] { 17, 0x30 });
	}

	public override void PaperCut()
	{
		// Two feeds advance the paper before the base class performs the cut.
		PaperFeed();
		PaperFeed();
		base.PaperCut();
	}
}
