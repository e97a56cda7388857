/*
 * A connected driver that refuses the USN fiscal operations: opening a USN sale, annulment or
 * return each throws NotSupportedException. It removes three "no double size" non-fiscal text
 * commands from the base command set. Initialize stops with a hardware error when the workflow
 * localization code matches one value.
 */
using System;
using System.Collections.Generic;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Operations;
using Warehouse.Data;

#pragma warning disable 0618


internal class UsnUnsupportedDriver<TDeviceConnector> : ConnectedDriverBase<TDeviceConnector>
	where TDeviceConnector : Warehouse.Business.Devices.DeviceConnector, new()
{
	/// <summary>
	/// Supported commands for server
	/// </summary>
	public override HashSet<DeviceCommands> SupportedCommands
	{
		get
		{
			// The set is built on first access and cached in the field for later calls.
			if (supportedCommands == null)
			{
				// A new set is built from the base commands so that removing entries leaves the
				// base set unchanged.
				supportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);
				supportedCommands.Remove(DeviceCommands.ilkkNonFiscalTextDoubleWideNone);
				supportedCommands.Remove(DeviceCommands.ilkkNonFiscalTextDoubleHighNone);
				supportedCommands.Remove(DeviceCommands.ilkkNonFiscalTextDoubleHighDoubleWideNone);
			}

			return supportedCommands;
		}
	}
	private HashSet<DeviceCommands> supportedCommands;


	public override void OpenFiscalUSNSale(string operatorCode)
	{
		throw new NotSupportedException();
	}

	public override void OpenFiscalUSNAnnul(string operatorCode, string receiptNumber, DateTime receiptDate, string receiptHashCode)
	{
		throw new NotSupportedException();
	}

	public override void OpenFiscalUSNReturn(string operatorCode, string reason, DateTime receiptDate, string receiptHashCode)
	{
		throw new NotSupportedException();
	}

	public override void Initialize()
	{
		// The check runs before base.Initialize, so nothing in the base driver is initialized when
		// this localization is active.
		if (BusinessDomain.WorkflowManager.LocalizationCode == StringTable.GetString2(-1981831692))
			throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981918948), HardwareErrorSeverity.Error));

		base.Initialize();
	}
}
