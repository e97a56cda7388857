/*
 * Implements a serial-port fiscal printer driver that also implements IExternalDisplayController;
 * it takes port name and baud rate from the settings and uses the Windows Cyrillic code page.
 */
using Warehouse.Business.Devices;
using Mono.Addins;
using Warehouse.Hardware;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class PPU01 : BaseICLPrinter<SerialDeviceConnector>, IExternalDisplayController
{

	public override DeviceInfo[] GetSupportedDevices()
	{
		return new DeviceInfo[]
		{
			new DeviceInfo("Фискальный регистратор Пион (ПРИВЯЗКИ)", "Внешний информационный дисплей-дисконтная карта")
		};
	}


	/// <summary>
	/// The 52-character widths are set after base.Initialize, so they replace any widths the base
	/// assigns.
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();
		this.nonFiscalTextCharsPerLine = 52;
		this.fiscalTextCharsPerLine = 52;
		this.itemNameCharsPerLine = 52;
	}


	public override void Connect(ConnectParametersCollection settings)
	{
		if (!this.Connector.IsConnected)
		{
			this.Connector.SetPortName(settings);
			this.Connector.SetBaudRate(settings);
			this.SetPassword(settings);
			this.SetEncoding(WINDOWS_CYR_CODE_PAGE);
		}
		base.Connect(settings);
	}
}
