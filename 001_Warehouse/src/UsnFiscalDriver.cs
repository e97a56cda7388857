/*
 * Generic fiscal printer driver layered on IclFiscalPrinterDriver. It removes the POS fiscal
 * receipt commands from the advertised set and rejects the USN sale, annul and return openings.
 * Initialize refuses to run under the HR localization.
 */
using System;
using System.Collections.Generic;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;

internal class UsnFiscalDriver<TConnector> : IclFiscalPrinterDriver<TConnector>
	where TConnector : DeviceConnector, new()
{
	private HashSet<DeviceCommands> m_SupportedCommands;
	public override HashSet<DeviceCommands> SupportedCommands
	{
		get
		{
			// Built once from a copy of the base set, so the removals leave the base's own set
			// untouched, and later changes to the base set are not reflected here.
			if (m_SupportedCommands == null)
			{
				m_SupportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);
				m_SupportedCommands.Remove(DeviceCommands.PrintPOSFiscalReceipt);
				m_SupportedCommands.Remove(DeviceCommands.PrintPOSFiscalReceiptDuplicate);
				m_SupportedCommands.Remove(DeviceCommands.CancelPOSFiscalReceipt);
			}
			return m_SupportedCommands;
		}
	}

	public override void OpenFiscalUSNSale(string storeCode)
	{
		// Each USN opening throws NotSupportedException regardless of its arguments.
		throw new NotSupportedException();
	}

	public override void OpenFiscalUSNAnnul(string storeCode, string originalReceiptNumber, DateTime originalReceiptIssueDate, string originalReceiptOSD)
	{
		throw new NotSupportedException();
	}

	public override void OpenFiscalUSNReturn(string storeCode, string originalReceiptNumber, DateTime originalReceiptIssueDate, string originalReceiptOSD)
	{
		throw new NotSupportedException();
	}

	public override void Initialize()
	{
		// The check runs before base.Initialize, so under HR the base is never initialized and a
		// hardware error is raised instead.
		if (BusinessDomain.WorkflowManager.LocalizationCode == "HR")
		{
			string errMessage = StringTable.GetString2(-1981918948);
			throw new Warehouse.Business.Devices.HardwareErrorException(new ErrorState(errMessage, HardwareErrorSeverity.Error), null);
		}
		base.Initialize();
	}
}
