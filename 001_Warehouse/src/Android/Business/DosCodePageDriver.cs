/*
 * Implements a printer driver over a Bluetooth connector that reports three device models, a DOS
 * code page attribute set, and the base command set minus the test command. Connect configures the
 * connector, sets a 48-character line width and the encoding, then opens the link before handing
 * over to the base driver. NarrowTextDriver calls this Connect and then narrows the width to 32
 * once it returns.
 */
using System.Collections.Generic;
using System;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;

namespace Android.Business;

/// <summary>
/// Base driver for Sybedor NS models using the DOS code page. Other drivers derive from it and
/// adjust the width after connecting.
/// </summary>
[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal class DosCodePageDriver : FiscalPrinterDriver3<BluetoothPrinterConnector>
{
    private HashSet<DeviceCommands> supportedCommands;

    public DosCodePageDriver()
    {
    }

    public override DeviceInfo[] GetSupportedDevices()
    {
        return new[]
        {
            new DeviceInfo("Sybedor", "NS - V12"),
            new DeviceInfo("Sybedor", "NS - V13"),
            new DeviceInfo("Sybedor", "NS - V2X"),
        };
    }

    public override HashSet<DeviceCommands> SupportedCommands
    {
        get
        {
            // The set is built on the first read, copied from the base set, and cached. Later
            // reads return the same instance, so a caller that changes it changes what this driver
            // reports.
            if (supportedCommands == null)
            {
                supportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);
                supportedCommands.Remove(DeviceCommands.Test);
            }
            return supportedCommands;
        }
    }

    public override SerializableDictionary<string, object> GetAttributes()
    {
        // A new dictionary is built on every call, so a caller can modify its copy without
        // affecting later calls.
        SerializableDictionary<string, object> attributes = new SerializableDictionary<string, object>();
        attributes.Add("Cyrilic", true);
        attributes.Add("CodePage", DOS_MIK_CODE_PAGE);
        attributes.Add("InternalBarcodePrintingSupported", true);
        attributes.Add("EAN128Supported", false);
        attributes.Add("CustomBarcodeStyleSupported", true);
        attributes.Add("GraphicalLogoSupported", true);
        attributes.Add("ExecuteCommandsFromFiles", true);
        attributes.Add("SplitPrintLineTextIntoColumns", true);
        attributes.Add("NumberOfLineFeedsAfterText", true);
        return attributes;
    }

    public override void Connect(ConnectParametersCollection connectParameters)
    {
        // Configuration, width and encoding are applied only when the connector is not yet open.
        // An already-open connection goes straight to base.Connect and keeps its current settings.
        if (!Connector.IsConnected)
        {
            Connector.ConfigureFromParameters(connectParameters);
            textCharsPerLine = 48;
            SetEncoding(connectParameters);
            try
            {
                try
                {
                    Connector.Connect();
                }
                catch (System.IO.IOException e)
                {
                    // I/O and access errors both become a HardwareErrorException with the
                    // not-connected message, and the original error is kept as the inner
                    // exception.
                    throw new HardwareErrorException(new ErrorState(CommonResources.ErrorMessage_PrintingDeviceIsNotConnected, HardwareErrorSeverity.Error), e);
                }
                catch (UnauthorizedAccessException e)
                {
                    throw new HardwareErrorException(new ErrorState(CommonResources.ErrorMessage_PrintingDeviceIsNotConnected, HardwareErrorSeverity.Error), e);
                }
            }
            catch (Exception)
            {
                // Any failure, including the wrapped ones above, closes the connector before the
                // exception is rethrown, so no half-open link is left. The bare throw keeps the
                // stack trace.
                Disconnect();
                throw;
            }
        }
        
        base.Connect(connectParameters);
    }
}
