/*
 * Defines three printer drivers registered as add-in extensions under one drivers path, a generic
 * driver base that refuses fiscal opening and initializes only in two locales, and a serial
 * connector built on a device SDK. Each driver builds its command set once from its base's set and
 * caches it, reports fixed device info and attributes, sets line widths before delegating
 * Initialize, and on Connect configures the connector, password and encoding only while
 * disconnected, then always calls the base Connect. Per-driver mapping methods turn tax groups and
 * payment types into the short codes sent to the device. The connector's open port is its only
 * connection state: Connect opens it, Disconnect and Dispose close and clear it, and reads poll it
 * until a timeout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Mono.Addins;

using Warehouse.Hardware;
using Warehouse.Hardware.Drivers;
using Data = Warehouse.Data;
using Business = Warehouse.Business;

/// <summary>
/// Mono.Addins finds this class through the extension path; the parameterless constructor lets it
/// be created without arguments.
/// </summary>
[Extension("/Warehouse/Business/Drivers")]
internal sealed class MicroSTAR2301 : ICLPrinter<UsbDeviceConnector>
{
    /// <summary>
    /// Cache for SupportedCommands; null until the getter first runs.
    /// </summary>
    private HashSet<Data.DeviceCommands> commandsSupported;
    public MicroSTAR2301()
    { }

    public override HashSet<Data.DeviceCommands> SupportedCommands
    {
        get
        {
            // Built once from the base set, then the same set instance is returned on every later
            // call, so changes to the base set after the first read are not seen here.
            if (commandsSupported == null)
            {
                commandsSupported = new HashSet<Data.DeviceCommands>(base.SupportedCommands);
                commandsSupported.Add(Data.DeviceCommands.ADD_PAYMENT_CUSTOM);
                commandsSupported.Add(Data.DeviceCommands.PURCHASE_PRINT);
                // HashSet.Remove does nothing when the item is absent, so these lines hold even if
                // the base never listed the commands.
                commandsSupported.Remove(Data.DeviceCommands.REFUND_OFF);
                commandsSupported.Remove(Data.DeviceCommands.RETURN_ON);
            }

            return commandsSupported;
        }
    }

    public override Business.Devices.DeviceInfo[] GetSupportedDevices()
    {
        return new Business.Devices.DeviceInfo[] { new Business.Devices.DeviceInfo("NSP", "NP0004015NSPEP") };
    }

    public override Data.SerializableDictionary<string, object> GetAttributes()
    {
        Data.SerializableDictionary<string, object> attrsDic = new Data.SerializableDictionary<string, object>();
        attrsDic.Add("BaseTaxParamsExists", true);
        attrsDic.Add("CutNeedsParameters", true);
        attrsDic.Add("DefaultPrinterEncoding", "CP866");
        attrsDic.Add("DeviceConnectable", true);
        attrsDic.Add("DeviceDefaultTimeout", 60);

        return attrsDic;
    }

    public override void Initialize()
    {
        // All three widths are 44 characters, and they are assigned before base.Initialize so they
        // already hold these values while it runs; maxItemPrice allows 13 digits and
        // maxItemQuantity 9.
        fiscalTextCharsPerLine = 44;
        nonFiscalTextCharsPerLine = 44;
        itemNameCharsPerLine = 44;
        maxItemPrice = 9999999999999D;
        maxItemQuantity = 999999999D;
        base.Initialize();
    }

    public override void Connect(Business.Devices.ConnectParametersCollection parameters)
    {
        // Filters and credentials are applied only while disconnected, so a repeated Connect on a
        // live connection goes straight to the base call.
        if (!Connector.IsConnected)
        {
            Connector.SetClassFilter(Android.Hardware.Usb.UsbClass.Comm);
            // The USB device must match the communication class, this vendor and product id, and
            // bulk-transfer endpoints.
            Connector.SetVendorIdFilter(1155);
            Connector.SetProductIdFilter(22336);
            Connector.SetEndpointTypeFilter(Android.Hardware.Usb.UsbAddressing.XferBulk);
            SetPassword(parameters);
            // The encoding passed here is code page 866, matching the "CP866" default encoding
            // advertised by the attributes below.
            SetEncoding(DOS_RUS_CODE_PAGE);
        }

        base.Connect(parameters);
        // The transfer gate is reset after every Connect, whether or not the connector was already
        // connected.
        Connector.GetTransferGate().Reset();
    }

    public override void CancelFiscalOperation(out bool receiptFound)
    {
        // Compares the device's last document number with the cached one. If they differ,
        // receiptFound is false and the cache is updated without sending anything; if they match,
        // command 0x82 is sent and the cache is re-read afterwards.
        string lastReceipt;
        GetLastDocumentNumber(out lastReceipt);
        if (lastReceipt != lastFiscalReceiptNumber)
        {
            receiptFound = false;
            lastFiscalReceiptNumber = lastReceipt;
            return;
        }
        SendMessage(0x82, Data.DeviceCommands.PURCHASE_CANCEL);
        receiptFound = true;
        GetLastDocumentNumber(out lastFiscalReceiptNumber);
    }

    protected override string TaxGroupToString(Data.FiscalPrinterTaxGroup value)
    {
        // Group A and any unlisted group both map to "А".
        switch (value)
        {
            case Data.FiscalPrinterTaxGroup.A: return "А";
            case Data.FiscalPrinterTaxGroup.B: return "Б";
            case Data.FiscalPrinterTaxGroup.C: return "В";
            case Data.FiscalPrinterTaxGroup.D: return "Г";
            case Data.FiscalPrinterTaxGroup.Tax4: return "T4";
            default: return "А";
        }
    }

    protected override string PaymentTypeToString(Data.BasePaymentType paymentType)
    {
        // The same payment type gets different codes in each driver: Cash is "В" here and in
        // NetworkPrinterDriver but "БН1" in ANDROID4, so mappings cannot be copied between
        // drivers.
        switch (paymentType)
        {
            case Data.BasePaymentType.Cash:
            case Data.BasePaymentType.Bank2:
            case Data.BasePaymentType.Bank4: return "В";
            case Data.BasePaymentType.Cashless: return "БН1";
            default: return "Б";
        }
    }

    protected override void SendMessage(byte command, Data.DeviceCommands furCmd, params byte[] data)
    {
        // The finally block resets the transfer gate whether the base send succeeds or throws, and
        // any exception still propagates to the caller.
        try
        {
            base.SendMessage(command, furCmd, data);
        }
        finally
        {
            Connector.GetTransferGate().Reset();
        }
    }
}

/// <summary>
/// Driver that talks through a Bluetooth connector whose settings come from the connect parameters.
/// </summary>
[Extension("/Warehouse/Business/Drivers")]
internal sealed class NetworkPrinterDriver : IclPrinterBaseDriver<BluetoothPrinterConnector>
{
    private HashSet<Data.DeviceCommands> commandsSupported;

    public NetworkPrinterDriver()
    { }

    public override HashSet<Data.DeviceCommands> SupportedCommands
    {
        get
        {
            if (commandsSupported == null)
            {
                // Same once-built cache as MicroSTAR2301, with SUBTOTAL also added.
                commandsSupported = new HashSet<Data.DeviceCommands>(base.SupportedCommands);
                commandsSupported.Add(Data.DeviceCommands.ADD_PAYMENT_CUSTOM);
                commandsSupported.Add(Data.DeviceCommands.PURCHASE_PRINT);
                commandsSupported.Add(Data.DeviceCommands.SUBTOTAL);
                commandsSupported.Remove(Data.DeviceCommands.REFUND_OFF);
                commandsSupported.Remove(Data.DeviceCommands.RETURN_ON);
            }

            return commandsSupported;
        }
    }

    public override Business.Devices.DeviceInfo[] GetSupportedDevices()
    {
        return new Business.Devices.DeviceInfo[] { new Business.Devices.DeviceInfo("NSP", "NP0004015NSPEP") };
    }

    public override Data.SerializableDictionary<string, object> GetAttributes()
    {
        Data.SerializableDictionary<string, object> attrsDic = new Data.SerializableDictionary<string, object>();
        attrsDic.Add("BaseTaxParamsExists", true);
        attrsDic.Add("CutNeedsParameters", true);
        attrsDic.Add("DefaultPrinterEncoding", "CP1251");
        attrsDic.Add("BluetoothParamsExist", true);
        attrsDic.Add("DefaultCodePage", WINDOWS_CYR_CODE_PAGE);
        attrsDic.Add("DeviceConnectable", true);
        return attrsDic;
    }

    public override void Initialize()
    {
        // Item names get 25 characters of the 30-character line.
        fiscalTextCharsPerLine = 30;
        nonFiscalTextCharsPerLine = 30;
        itemNameCharsPerLine = 25;
        base.Initialize();
    }

    public override void Connect(Business.Devices.ConnectParametersCollection parameters)
    {
        // Unlike the other two drivers, the encoding is read from the connect parameters rather
        // than fixed, and the connector configures itself from the same parameters.
        if (!Connector.IsConnected)
        {
            Connector.ConfigureFromParameters(parameters);
            SetPassword(parameters);
            SetEncoding(parameters);
        }

        base.Connect(parameters);
    }

    protected override string PaymentTypeToString(Data.BasePaymentType value)
    {
        // Unlike MicroSTAR2301, Bank2 has its own code here instead of sharing Cash's.
        switch (value)
        {
            case Data.BasePaymentType.Cash:
            case Data.BasePaymentType.Bank4: return "В";
            case Data.BasePaymentType.Bank2: return "БН2";
            case Data.BasePaymentType.Cashless: return "Г";
            default: return "Б";
        }
    }
}

/// <summary>
/// Serial-port driver with a fixed Windows Cyrillic encoding; it keeps the whole base command set
/// and only adds PURCHASE_PRINT.
/// </summary>
[Extension("/Warehouse/Business/Drivers")]
internal sealed class ANDROID4 : DriverBase2<SerialDeviceConnector>, IFiscalPrinterDriver
{
    private HashSet<Data.DeviceCommands> commandSupported;

    public ANDROID4()
    { }

    public override HashSet<Data.DeviceCommands> SupportedCommands
    {
        get
        {
            if (commandSupported == null)
            {
                commandSupported = new HashSet<Data.DeviceCommands>(base.SupportedCommands);
                commandSupported.Add(Data.DeviceCommands.PURCHASE_PRINT);
            }

            return commandSupported;
        }
    }

    public override Data.SerializableDictionary<string, object> GetAttributes()
    {
        Data.SerializableDictionary<string, object> attrsDic = new Data.SerializableDictionary<string, object>();
        attrsDic.Add("BaseTaxParamsExists", true);
        attrsDic.Add("CutNeedsParameters", true);
        attrsDic.Add("DefaultPrinterEncoding", "CP1251");
        attrsDic.Add("SerialPortParamsExist", true);
        attrsDic.Add("DefaultBaudRate", 115200);
        attrsDic.Add("DeviceConnectable", true);
        attrsDic.Add("ControlCodesParamsExist", true);
        return attrsDic;
    }

    public override Business.Devices.DeviceInfo[] GetSupportedDevices()
    {
        return new Business.Devices.DeviceInfo[] { new Business.Devices.DeviceInfo("POSBANK", "SeleneH5") };
    }

    public override void Initialize()
    {
        // Item names take 19 of the 28 characters per line.
        fiscalTextCharsPerLine = 28;
        nonFiscalTextCharsPerLine = 28;
        itemNameCharsPerLine = 19;
        base.Initialize();
    }

    public override void Connect(Business.Devices.ConnectParametersCollection settings)
    {
        if (!Connector.IsConnected)
        {
            // Port name and baud rate are read from the settings, while the encoding is fixed.
            Connector.SetPortName(settings);
            Connector.SetBaudRate(settings);
            SetPassword(settings);
            SetEncoding(WINDOWS_CYR_CODE_PAGE);
        }

        base.Connect(settings);
    }

    /// <summary>
    /// Same last-document comparison as in MicroSTAR2301: a mismatch reports no receipt and only
    /// refreshes the cache.
    /// </summary>
    public override void CancelFiscalOperation(out bool receiptFound)
    {
        string lastReceipt;
        GetLastDocumentNumber(out lastReceipt);
        if (lastReceipt != lastFiscalReceiptNumber)
        {
            receiptFound = false;
            lastFiscalReceiptNumber = lastReceipt;
            return;
        }
        SendMessage(0x82, Data.DeviceCommands.PURCHASE_CANCEL);
        receiptFound = true;
        GetLastDocumentNumber(out lastFiscalReceiptNumber);
    }

    public override void Payment(double amount, Data.BasePaymentType paymentType, long barcode = 0)
    {
        // The message is a tab, the payment code, then the amount with two decimals, the price
        // decimal separator and no grouping; for example 1234.5 in cash with separator "." gives a
        // tab followed by "БН11234.50", encoded with defaultEnc.
        StringBuilder sbPayment = new StringBuilder();
        sbPayment.Append('\t');
        sbPayment.Append(PaymentTypeToString(paymentType));
        System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo() { NumberDecimalSeparator = priceDecimalSeparator, NumberGroupSeparator = string.Empty };
        sbPayment.Append(amount.ToString("0.00", nfi));
        SendMessage(ICLPrinter<SerialDeviceConnector>.CommandCodes.Payment, Data.DeviceCommands.PAYMENT, defaultEnc.GetBytes(sbPayment.ToString()));
        // balance is reduced only after SendMessage returns, so a send that throws leaves it
        // unchanged.
        balance -= amount;
    }

    protected override string PaymentTypeToString(Data.BasePaymentType paymentType)
    {
        switch (paymentType)
        {
            case Data.BasePaymentType.Cash:
            case Data.BasePaymentType.Bank4: return "БН1";
            case Data.BasePaymentType.Bank2: return "Г";
            case Data.BasePaymentType.Cashless: return "В";
            default: return "Б";
        }
    }
}

/// <summary>
/// Removes OPEN_FISCAL from the advertised commands and makes OpenFiscal throw
/// NotSupportedException, so the command is both hidden and refused.
/// </summary>
internal class RestrictedPrinterDriver<TConnector> : ConnectedDriverBase<TConnector> where TConnector : Business.Devices.DeviceConnector, new()
{
    public RestrictedPrinterDriver()
    { }

    private HashSet<Data.DeviceCommands> commandsSupported;
    public override HashSet<Data.DeviceCommands> SupportedCommands
    {
        get
        {
            if (commandsSupported == null)
            {
                commandsSupported = new HashSet<Data.DeviceCommands>(base.SupportedCommands);
                commandsSupported.Remove(Data.DeviceCommands.OPEN_FISCAL);

            }

            return commandsSupported;
        }
    }

    public override void OpenFiscal()
    {
        throw new NotSupportedException();
    }

    public override void Initialize()
    {
        // Initialization stops with a hardware error unless the workflow localization code is "ru"
        // or "kk"; base.Initialize runs only after that check passes.
        if (!Data.ArrayExtensions.IsIn(Business.BusinessDomain.WorkflowManager.LocalizationCode, new[] { "ru", "kk" }))
            throw new Business.Devices.HardwareErrorException(new Business.Devices.ErrorState("Работа с принтером BELLETO A9 доступна только из локалей: RU, KK", Business.Devices.HardwareErrorSeverity.Error), null);
        base.Initialize();
    }
}

/// <summary>
/// Connector over a serial port opened through a device SDK. IsConnected and BytesToRead both
/// depend only on the port field being non-null.
/// </summary>
internal sealed class BelletoSerialConnector : Business.Devices.DeviceConnector
{
    private Com.Belleto.Device.SerialPort serialPort;
    private string portName;
    /// <summary>
    /// portName and baudRate start as null and 0 because InitializeDefaults sets nothing; they must
    /// be set before Connect, which copies them into the port configuration.
    /// </summary>
    private int baudRate;
    /// <summary>
    /// Read timeout in milliseconds, used as the deadline in ReceiveByte.
    /// </summary>
    private int tmout = 1000;
    private int wrTmout = 1000;

    public BelletoSerialConnector()
    {
        InitializeDefaults();
    }

    #region Свойства

    public string GetPortName()
    {
        return portName;
    }

    public void SetPortName(string value)
    {
        portName = value;
    }

    public int GetBaudRate()
    {
        return baudRate;
    }

    public void SetBaudRate(int value)
    {
        baudRate = value;
    }

    public override bool IsConnected
    {
        get
        {
            return serialPort != null;
        }
    }

    public override int BytesToRead
    {
        get
        {
            if (serialPort == null)
                return 0;
            else
                return serialPort.ReceiveLength;
        }
    }

    public override int ReadTimeout
    {
        get { return tmout; }
        set { tmout = value; }
    }

    public override int WriteTimeout
    {
        get { return wrTmout; }
        set { wrTmout = value; }
    }

    #endregion

    public void InitializeDefaults()
    { }

    public override void Connect()
    {
        // The SDK is initialized with the application context on every Connect, before the port is
        // configured and opened.
        Com.Belleto.Device.SDK.Init(Android.App.Application.Context);

        var config = new Com
           .Belleto
           .Device
           .SerialPortConfiguration();

        config.Port = GetPortName();
        config.Baudrate = GetBaudRate();
        // Frame settings are fixed here; only the port and baud rate vary between connections.
        config.Databits = 8;
        config.Parity = 0;
        config.Stopbits = 1;
        config.FlowControl = 0;

        serialPort = Com
           .Belleto
           .Device
           .SerialPort
           .Open(config, true);
    }

    public override void Disconnect()
    {
        // Clearing the field makes IsConnected false, and a second call finds null and does
        // nothing.
        if (serialPort != null)
        {
            serialPort.Close();
            serialPort = null;
        }
    }

    public override bool SendMessage(params byte[] bytes)
    {
        serialPort.Write(bytes);
        return true;
    }

    public override byte ReceiveByte()
    {
        // Polls every 10 ms until a byte is waiting or ReadTimeout milliseconds have passed, then
        // throws TimeoutException. With the default 1000 ms that is about 100 polls, and the port
        // is checked at least once even with a zero timeout, because the deadline test sits at the
        // loop's end.
        var readBytes = new byte[1];

        DateTime tmr = DateTime.Now.AddMilliseconds(ReadTimeout);
        do
        {
            if (serialPort.ReceiveLength > 0)
            {
                serialPort.Read(readBytes);
                return readBytes[0];
            }

            System.Threading.Thread.Sleep(10);
        } while (DateTime.Now < tmr);

        throw new TimeoutException();
    }

    public override void Dispose()
    {
        // Dispose only closes the port, leaving portName and baudRate set.
        Disconnect();
    }
}
