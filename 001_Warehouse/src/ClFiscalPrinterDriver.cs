/*
 * Fiscal variant of the CL printer driver that works with any connector type having a
 * parameterless constructor. It adds opening a fiscal shift and a localization check that runs
 * before initialization.
 */
using Warehouse.Hardware.Drivers;
using Warehouse.Business.Devices;
using Warehouse.Data;

internal class ClFiscalPrinterDriver<TConnector> : ClPrinterDriverBase<TConnector> where TConnector : Warehouse.Business.Devices.DeviceConnector, new()
{
	
	/// <summary>
	/// Открыть фискальную смену
	/// </summary>
	public override void OpenFiscal()
	{
		Connector.StartDataLogging();
		string firmareNumber, eklzNumber;
		// The firmware number, followed by a period, is appended to a fixed prefix to form the
		// OpenFiscal payload, which is encoded with defaultEnc.
		GetSerialNumbers(out firmareNumber, out eklzNumber);
		SendMessage(ICLPrinter<TConnector>.CommandCodes.OpenFiscal, DeviceCommands.OpenFiscal, defaultEnc.GetBytes(StringTable.GetString2(-1982025717) + firmareNumber + "."));
		// The running balance is reset only after SendMessage returns.
		balance = 0;
	}
	public override void Initialize()
	{
		// For one localization code the driver refuses to start, throwing before base.Initialize
		// runs.
		if (Warehouse.Business.BusinessDomain.WorkflowManager.LocalizationCode == StringTable.GetString2(-1981831692))
			throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981918948), HardwareErrorSeverity.Error), null);
		base.Initialize();
	}
}
