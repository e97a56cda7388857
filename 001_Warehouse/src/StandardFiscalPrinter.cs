/*
 * Adapts the fiscal printer base for printers that open ordinary fiscal receipts. Its command set
 * adds OpenFiscal and drops the three USN open commands, and its localization check rejects only
 * one code. OpenFiscal sends a fixed open-receipt command with the same timeout handling as the
 * base open methods.
 */
using System.Collections.Generic;
using System.Threading;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;

class StandardFiscalPrinter<TConnector> : FiscalPrinterBase<TConnector> where TConnector : Warehouse.Business.Devices.DeviceConnector, new() {
    HashSet<DeviceCommands> supportedCommands;
    public override HashSet<DeviceCommands> SupportedCommands {
        get {
            // Built once from the base set; the removals after the initializer take out the USN
            // open commands that the base added.
            if (supportedCommands == null) {
                supportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands) {
                    DeviceCommands.OpenFiscal,
                    DeviceCommands.OpenNonFiscal,
                    DeviceCommands.PrintTextNonFiscal,
                    DeviceCommands.PrintBarcode
                };
                supportedCommands.Remove(DeviceCommands.OpenFiscalUSNSale);
                supportedCommands.Remove(DeviceCommands.OpenFiscalUSNAnnul);
                supportedCommands.Remove(DeviceCommands.OpenFiscalUSNReturn);
            }
            return supportedCommands;
        }
    }
    protected override void CheckLocalization() {
        // Reverses part of the base rule: any localization passes except the first code the base
        // accepts, which throws.
        if (BusinessDomain.WorkflowManager.LocalizationCode != StringTable.GetString2(-1981831692)) return;
        throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981918948), HardwareErrorSeverity.Error));
    }
    public override void OpenFiscal() {
        var readTimeout = Connector.ReadTimeout;
        try {
            Connector.ReadTimeout = 2000;
            Connector.StartDataLogging();
            // Same payload shape as the base sale open, with a fixed string-table suffix in place
            // of extraData.
            SendCommand(CommandCode.OpenReceipt, DeviceCommands.OpenFiscal, GetTextBytes(StringTable.GetString2(-1982032429) + operatorCode + StringTable.GetString2(-1982032422), null));
            itemCount = 0;
        }
        finally {
            Connector.ReadTimeout = readTimeout;
            Thread.Sleep(300);
        }
    }
}
