/*
 * Defines four printer drivers that adjust inherited behaviour. Two generic drivers refuse to
 * initialize unless the workflow localization code matches one of two string-table values; in that
 * case they throw HardwareErrorException before base initialization runs. Each caches a command
 * set copied from its base and edits it. IclUsnFiscalDriver's three document-opening methods send
 * the same OpenFiscal command code with a different text, reset the running balance and item
 * count, and set a reversal flag that later changes how Payment behaves. The USB framed driver and
 * the serial generic driver register as add-ins and set connector parameters and line widths
 * before delegating to their bases.
 */
using Android.Hardware.Usb;
using Mono.Addins;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using Warehouse.Data;
using static Warehouse.Business.BusinessDomain;
using Warehouse.Business.Devices;
using Warehouse.Hardware;
using Warehouse.Hardware.Drivers;

/// <summary>
/// OpenFiscal is overridden to always throw NotSupportedException, whatever SupportedCommands
/// reports; callers must use other opening paths.
/// </summary>
internal class IclPrinterBaseDriver<TConnector> : IclPrinterBase<TConnector> where TConnector : Warehouse.Business.Devices.DeviceConnector, new()
{
    public override HashSet<DeviceCommands> SupportedCommands
    {
        get
        {
            // Built once and cached; Remove does nothing if the base set lacks CutPaper.
            bool flag = this.supportedCommands == null;
            if (flag)
            {
                this.supportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);
                this.supportedCommands.Remove(DeviceCommands.CutPaper);
            }
            return this.supportedCommands;
        }
    }

    public override void OpenFiscal()
    {
        throw new NotSupportedException();
    }

    public override void Initialize()
    {
        // The localization check runs before base.Initialize, so for any other code the base never
        // initializes.
        bool flag = !WorkflowManager.LocalizationCode.IsIn(StringTable.GetString2(-1981831692), StringTable.GetString2(-1982028316));
        if (flag)
        {
            throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981918948), HardwareErrorSeverity.Error), null);
        }
        base.Initialize();
    }

    private HashSet<DeviceCommands> supportedCommands;
}


internal class IclUsnFiscalDriver<TConnector> : ClPrinterDriverBase<TConnector> where TConnector : Warehouse.Business.Devices.DeviceConnector, new()
{
    public override HashSet<DeviceCommands> SupportedCommands
    {
        get
        {
            bool flag = this.supportedCommands == null;
            if (flag)
            {
                // Both cut commands are removed, and the three USN opening commands plus
                // PrintJobFiguresByFormat are added, on top of a copy of the base set.
                this.supportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);
                this.supportedCommands.Remove(DeviceCommands.CutPaper);
                this.supportedCommands.Remove(DeviceCommands.UrgentCutPaper);
                this.supportedCommands.Add(DeviceCommands.OpenFiscalUSNSale);
                this.supportedCommands.Add(DeviceCommands.OpenFiscalUSNAnnul);
                this.supportedCommands.Add(DeviceCommands.OpenFiscalUSNReturn);
                this.supportedCommands.Add(DeviceCommands.PrintJobFiguresByFormat);
            }
            return this.supportedCommands;
        }
    }

    public override void Initialize()
    {
        bool flag = !WorkflowManager.LocalizationCode.IsIn(StringTable.GetString2(-1981831692), StringTable.GetString2(-1982028316));
        if (flag)
        {
            throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981918948), HardwareErrorSeverity.Error), null);
        }
        base.Initialize();
    }

    public override void OpenFiscalUSNSale(string documentHeader)
    {
        // Data logging starts before the open command is sent. Balance, item count and the
        // reversal flag are reset only after SendMessage returns, so a send that throws leaves the
        // previous document's values in place.
        this.Connector.StartDataLogging();
        // The caller's header is placed between two fixed string-table pieces before encoding with
        // defaultEnc.
        this.SendMessage(ICLPrinter<TConnector>.CommandCodes.OpenFiscal, DeviceCommands.OpenFiscalUSNSale, this.defaultEnc.GetBytes(StringTable.GetString2(-1982025717) + documentHeader + StringTable.GetString2(-1982037367)));
        this.balance = 0.0;
        this.itemsCount = 0;
        this.isReversal = false;
    }


    public override void OpenFiscalUSNAnnul(string documentHeader, string originalNumber, DateTime originalDate, string originalFiscalSign)
    {
        this.Connector.StartDataLogging();
        // Arguments fill placeholders 0 to 3 in the order shown. string.Format here has no format
        // provider, so originalDate is formatted with the current culture unless the format string
        // gives its own pattern.
        this.SendMessage(ICLPrinter<TConnector>.CommandCodes.OpenFiscal, DeviceCommands.OpenFiscalUSNAnnul, this.defaultEnc.GetBytes(string.Format(StringTable.GetString2(-1982037360), new object[]
        {
            documentHeader,
            originalNumber,
            originalDate,
            originalFiscalSign
        })));
        this.balance = 0.0;
        this.itemsCount = 0;
        // Annul and return both set isReversal, so Payment will not reach base.Payment until a
        // sale is opened.
        this.isReversal = true;
    }

    public override void OpenFiscalUSNReturn(string documentHeader, string originalNumber, DateTime originalDate, string originalFiscalSign)
    {
        this.Connector.StartDataLogging();
        // Same steps as the annul opening; only the format string taken from the table differs.
        this.SendMessage(ICLPrinter<TConnector>.CommandCodes.OpenFiscal, DeviceCommands.OpenFiscalUSNReturn, this.defaultEnc.GetBytes(string.Format(StringTable.GetString2(-1982037438), new object[]
        {
            documentHeader,
            originalNumber,
            originalDate,
            originalFiscalSign
        })));
        this.balance = 0.0;
        this.itemsCount = 0;
        this.isReversal = true;
    }

    public override void Payment(double amount, BasePaymentType paymentType, long paymentReference = 0L)
    {
        // In reversal mode, amount, paymentType and paymentReference are ignored. One fixed text
        // is sent under the Payment code only if the balance is non-zero, and the balance is then
        // zeroed. Example: with a balance of 12.5, the first call sends once and sets 0; a second
        // call sends nothing.
        bool flag = this.isReversal;
        if (flag)
        {
            bool flag2 = Number.IsZero(this.balance);
            if (!flag2)
            {
                this.SendMessage(ICLPrinter<TConnector>.CommandCodes.Payment, DeviceCommands.PrintFiscalText, this.defaultEnc.GetBytes(StringTable.GetString2(-1982024375)));
                this.balance = 0.0;
            }
        }
        else
        {
            base.Payment(amount, paymentType, paymentReference);
        }
    }

    /// <summary>
    /// Starts false, so Payment uses the base path until OpenFiscalUSNAnnul or OpenFiscalUSNReturn
    /// runs; OpenFiscalUSNSale clears it again.
    /// </summary>
    private bool isReversal;

    private HashSet<DeviceCommands> supportedCommands;
}


[Extension("/Warehouse/Business/Drivers")]
internal sealed class FramedUsbSerialPrinterDriver : FramedPrinterDriverBase<PrinterConnector>
{
    public FramedUsbSerialPrinterDriver()
    {
    }

    public override SerializableDictionary<string, object> GetAttributes()
    {
        SerializableDictionary<string, object> attributes = new SerializableDictionary<string, object>();
        attributes.Add(StringTable.GetString2(-1981897311), true);
        attributes.Add(StringTable.GetString2(-1981893801), true);
        attributes.Add(StringTable.GetString2(-1981897578), true);
        return attributes;
    }

    public override DeviceInfo[] GetSupportedDevices()
    {
        return (new List<DeviceInfo>
        {
                new DeviceInfo(StringTable.GetString2(-1981893844), StringTable.GetString2(-1981893877))
        }).ToArray();
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        bool flag = !this.Connector.IsConnected;
        if (flag)
        {
            // USB identity, connect parameters, encoding and 46-character widths are applied only
            // while disconnected. The encoding is always WINDOWS_CYR_CODE_PAGE, regardless of the
            // parameters.
            this.Connector.SetDeviceClass(UsbClass.PerInterface);
            this.Connector.SetVendorId(1027);
            this.Connector.SetProductId(24577);
            this.Connector.SetInterfaceClass(UsbClass.VendorSpec);
            this.LoadConnectParameters(parameters);
            this.SetEncoding(WINDOWS_CYR_CODE_PAGE);
            this.fiscalTextCharsPerLine = 46;
            this.nonFiscalTextCharsPerLine = 46;
        }
        // Connection state is captured before base.Connect, so the 9600 baud, 8 data bits, one
        // stop bit, no parity settings are applied only when this call was the one that connected.
        bool flag2 = !this.Connector.IsConnected;
        base.Connect(parameters);
        if (flag2)
        {
            this.Connector.SetSerialParameters(9600, 8, StopBits.One, Parity.None);
        }
        // The response event is reset on every Connect, even when the link was already up.
        this.Connector.GetResponseEvent().Reset();
    }

    protected override void SendCommandFrame(byte command, DeviceCommands deviceCommand, params byte[] data)
    {
        try
        {
            base.SendCommandFrame(command, deviceCommand, data);
        }
        finally
        {
            // The finally block clears the connector's response event after every frame, whether
            // the base send completed or threw.
            this.Connector.GetResponseEvent().Reset();
        }
    }
}


[Extension("/Warehouse/Business/Drivers")]
internal sealed class SerialGenericPrinterDriver : GenericConnectorDriver<SerialDeviceConnector>, ISerialPortDevice
{
    public SerialGenericPrinterDriver()
    {
    }

    public override SerializableDictionary<string, object> GetAttributes()
    {
        SerializableDictionary<string, object> attributes = new SerializableDictionary<string, object>();
        attributes.Add(StringTable.GetString2(-1981898282), true);
        attributes.Add(StringTable.GetString2(-1981897484), true);
        attributes.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981896157));
        attributes.Add(StringTable.GetString2(-1982025570), true);
        attributes.Add(StringTable.GetString2(-1982025623), 115200);
        attributes.Add(StringTable.GetString2(-1981897567), true);
        attributes.Add(StringTable.GetString2(-1981897539), WINDOWS_CYR_CODE_PAGE);
        attributes.Add(StringTable.GetString2(-1981897578), true);
        attributes.Add(StringTable.GetString2(-1981897715), true);
        attributes.Add(StringTable.GetString2(-1981897676), true);
        return attributes;
    }

    public override DeviceInfo[] GetSupportedDevices()
    {
        return (new List<DeviceInfo>
        {
            new DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1982023855)),
            new DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1981896602))
        }).ToArray();
    }

    public override void Initialize()
    {
        // The widths and the 432 × 96 logo size are set before base.Initialize, so the base
        // initialization sees these values.
        this.fiscalTextCharsPerLine = 46;
        this.nonFiscalTextCharsPerLine = 46;
        this.itemNameCharsPerLine = 72;
        this.graphicalLogoWidth = 432;
        this.graphicalLogoHeight = 96;
        base.Initialize();
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        // Port, baud rate, password and encoding come from the parameters and are applied only
        // while disconnected; base.Connect always runs.
        bool flag = !this.Connector.IsConnected;
        if (flag)
        {
            this.Connector.SetPortName(parameters);
            this.Connector.SetBaudRate(parameters);
            this.SetPassword(parameters);
            this.SetEncoding(parameters);
        }
        base.Connect(parameters);
    }
}
