/*
 * Registers built-in device drivers as add-in extensions: a serial fiscal printer that is also an
 * external display controller, a serial electronic scale, a USB fiscal printer, two Bluetooth
 * fiscal printers and an Ethernet fiscal printer. Each driver reports its capabilities through
 * GetAttributes, a dictionary whose keys and some values are fetched from StringTable by integer
 * id. Each driver lists its models through GetSupportedDevices. Connect sets connector and layout
 * settings only while the connector is not yet connected; the printers then always call the base
 * Connect, while the scale opens the port itself. The scale's GetWeight polls the device and
 * parses the text that ReadResponse assembles byte by byte.
 */
using Android.Content;
using System;
using System.Collections.Generic;

/// <summary>
/// The Mono.Addins Extension attribute registers the class under the drivers extension path, the
/// same path every driver here uses.
/// </summary>
[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
sealed class SerialFiscalPrinter2 :
    FiscalPrinterDriverBase<Warehouse.Hardware.SerialDeviceConnector>,
    IBuiltInDriver,
    Warehouse.Business.Devices.IExternalDisplayController
{
    public SerialFiscalPrinter2()
    {
    }

    /// <summary>
    /// A new dictionary is built on each call, so a caller that edits the result does not affect
    /// later calls.
    /// </summary>
    public override Warehouse.Data.SerializableDictionary<string, object> GetAttributes()
    {
        var attributes = new Warehouse.Data.SerializableDictionary<string, object>();

        // Values mix booleans, integers and strings, so a reader must cast each one according to
        // its key.
        attributes.Add(StringTable.GetString2(-1981898282), true);
        attributes.Add(StringTable.GetString2(-1982025570), true);
        attributes.Add(StringTable.GetString2(-1982025623), 115200);
        attributes.Add(StringTable.GetString2(-1981897484), true);
        // This value uses the same string-table entry that PaymentTypeToCode returns for Money and
        // for unmatched payment types.
        attributes.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981894576));
        attributes.Add(StringTable.GetString2(-1981893430), true);
        attributes.Add(StringTable.GetString2(-1981893472), StringTable.GetString2(-1981894576));
        attributes.Add(StringTable.GetString2(-1981897578), true);
        attributes.Add(StringTable.GetString2(-1981897715), true);
        attributes.Add(StringTable.GetString2(-1981897676), true);
        attributes.Add(StringTable.GetString2(-1981894595), 2);

        return attributes;
    }

    public override Warehouse.Business.Devices.DeviceInfo[] GetSupportedDevices()
    {
        return new Warehouse.Business.Devices.DeviceInfo[]
                {
                    new Warehouse.Business.Devices.DeviceInfo(StringTable.GetString2(-1981893501), StringTable.GetString2(-1981893133))
                };
    }

    /// <summary>
    /// The port, baud rate, defaults, password, encoding and line widths are set only on the first
    /// connect. A later call on an open connector skips straight to base.Connect.
    /// </summary>
    public override void Connect(Warehouse.Business.Devices.ConnectParametersCollection parameters)
    {
        if (!Connector.IsConnected)
        {
            Connector.SetPortName(parameters);
            Connector.SetBaudRate(parameters);

            // Setam setarile default
            ApplyDefaults(parameters);

            // Direct cast: a non-string value under the admin password key throws
            // InvalidCastException, while a null value passes through.
            adminPassword = (string)parameters[Warehouse.Business.Devices.ConnectParameters.AdminPassword];

            // The encoding is fixed to the Cyrillic code page constant. The Bluetooth and Ethernet
            // drivers instead call SetEncoding with the parameters.
            this.SetEncoding(WINDOWS_CYR_CODE_PAGE);

            // Receipt width and the two text widths are fixed here rather than read from
            // parameters.
            receiptWidth = 32;

            // Determinam setarile minime de functionare
            minResponseTimeout = 500;
            // Sets the connector's send retry limit to 20.
            Connector.MaxSendRetries = 20;
            nonFiscalTextCharsPerLine = 30;
            fiscalTextCharsPerLine = 30;
        }

        base.Connect(parameters);
    }

    /// <summary>
    /// CashIn and CashOut share one code. Money and any unlisted payment type fall through to the
    /// same default entry.
    /// </summary>
    protected override string PaymentTypeToCode(Warehouse.Data.BasePaymentType paymentType)
    {
        switch (paymentType)
        {
            case Warehouse.Data.BasePaymentType.CashIn:
            case Warehouse.Data.BasePaymentType.CashOut:
                return StringTable.GetString2(-1981893172);
            case Warehouse.Data.BasePaymentType.BasicPayment1:
                return StringTable.GetString2(-1981893180);
            case Warehouse.Data.BasePaymentType.BasicPayment2:
                return StringTable.GetString2(-1981897511);
            case Warehouse.Data.BasePaymentType.Money:
            default:
                return StringTable.GetString2(-1981894576);
        }
    }
}


[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
sealed class SerialElectronicScale :
    Warehouse.Hardware.Drivers.ElectronicScaleBase<Warehouse.Hardware.SerialDeviceConnector>,
    IBuiltInDriver
{
    public SerialElectronicScale()
    {
    }

    /// <summary>
    /// Cached set, created on first read of SupportedCommands and reused afterwards.
    /// </summary>
    HashSet<Warehouse.Data.DeviceCommands> supportedCommands;

    /// <summary>
    /// Comenzile suportate de dispozitiv 
    /// </summary>
    public override HashSet<Warehouse.Data.DeviceCommands> SupportedCommands
    {
        get
        {
            // The ?? assignment builds the set once, and it contains only GetWeight. Callers get
            // the same instance each time, so changes they make persist.
            return supportedCommands ?? (supportedCommands = new HashSet<Warehouse.Data.DeviceCommands>()
                                                                            {
                                                                                Warehouse.Data.DeviceCommands.GetWeight
                                                                            });
        }
    }

    public override Warehouse.Data.SerializableDictionary<string, object> GetAttributes()
    {
        var attributes = new Warehouse.Data.SerializableDictionary<string, object>();

        // The scale reports a single attribute, using the same key as the first attribute of
        // SerialFiscalPrinter2.
        attributes.Add(StringTable.GetString2(-1981898282), true);

        return attributes;
    }

    public override Warehouse.Business.Devices.DeviceInfo[] GetSupportedDevices()
    {
        // All three entries share the first string-table entry and differ only in the second.
        return new Warehouse.Business.Devices.DeviceInfo[]
                {
                    new Warehouse.Business.Devices.DeviceInfo(StringTable.GetString2(-1981897623), StringTable.GetString2(-1982025684)),
                    new Warehouse.Business.Devices.DeviceInfo(StringTable.GetString2(-1981897623), StringTable.GetString2(-1982025679)),
                    new Warehouse.Business.Devices.DeviceInfo(StringTable.GetString2(-1981897623), StringTable.GetString2(-1982025722))
                };
    }

    /// <summary>
    /// Unlike the printer drivers, this Connect opens the connector directly and does not call
    /// base.Connect.
    /// </summary>
    public override void Connect(Warehouse.Business.Devices.ConnectParametersCollection parameters)
    {

        if (!Connector.IsConnected)
        {
            Connector.SetPortName(parameters);
            // Baud rate is fixed at 9600 and read timeout at 1000, whatever the parameters say;
            // only the port name comes from parameters.
            Connector.BaudRate = 9600;
            Connector.ReadTimeout = 1000;

            try
            {
                try
                {
                    // IOException and UnauthorizedAccessException are wrapped as
                    // HardwareErrorException with severity Error.
                    Connector.Connect();
                }
                catch (System.IO.IOException ex)
                {
                    throw new Warehouse.Business.Devices.HardwareErrorException(new Warehouse.Business.Devices.ErrorState(StringTable.GetString2(-1981895957), Warehouse.Business.Devices.HardwareErrorSeverity.Error), ex);
                }
                catch (UnauthorizedAccessException ex)
                {
                    throw new Warehouse.Business.Devices.HardwareErrorException(new Warehouse.Business.Devices.ErrorState(StringTable.GetString2(-1981895957), Warehouse.Business.Devices.HardwareErrorSeverity.Error), ex);
                }
            }
            catch (Exception)
            {
                // The outer catch also sees the wrapped exceptions, so any failure during Connect
                // disconnects first. The bare throw then rethrows with the original stack.
                this.Disconnect();
                throw;
            }
        }
    }

    /// <summary>
    /// Repeats request-and-read until a valid reply arrives or 5000 ms pass. Because a ReadResponse
    /// call may start just before the deadline, the total time can exceed 5 s. On timeout the
    /// weight is 0.
    /// </summary>
    public override void GetWeight(out double weight)
    {
        var timeout = DateTime.Now.AddMilliseconds(5000);
        while (DateTime.Now < timeout)
        {
            //send request
            Connector.SendMessage(new byte[] { 0x05, (byte)'\r', (byte)'\n' });

            //read packet
            var response = ReadResponse();

            // A reply shorter than 5 characters or not starting with 'S' is discarded; the loop
            // waits 100 ms and sends the request again.
            if (response.Length < 5 || response[0] != 'S')
            {
                System.Threading.Thread.Sleep(100);
                continue;
            }
            else
            {
                //get weight
                response = response.Substring(1, response.Length - 4).Trim();
                // The first character and the last three are cut before trimming. Example: "S 1.25
                // kg" (length 9) gives Substring(1, 5) = " 1.25", then "1.25", then 1.25. If
                // parsing fails, TryParse sets weight to 0 and the method still returns.
                double.TryParse(response, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out weight);
                return;
            }
        }

        //read timeout
        weight = 0;
    }

    /// <summary>
    /// Collects bytes until a 0x03 byte is followed by 0x04, or until MaxReceiveRetries timeouts
    /// occur in a row. Each stored byte resets the retry count, so a steady stream can keep the
    /// loop running indefinitely.
    /// </summary>
    string ReadResponse()
    {
        var msgBytes = new List<byte>();

        byte lastByte = 0;
        byte receivedByte;
        // Deadline for the ignored-byte rule below: bytes 1, 2, 6 or 96 are skipped during the
        // first second, but one that arrives later ends the read with whatever has been collected.
        var waitStartFlag = DateTime.Now.AddMilliseconds(1000);
        int attempt = 0;
        while (attempt < Connector.MaxReceiveRetries)
        {
            try
            {
                receivedByte = Connector.ReceiveByte();

                // Ignored bytes do not update lastByte, so they do not break up a 0x03 0x04 pair.
                if (receivedByte == 1 || receivedByte == 2 || receivedByte == 6 || receivedByte == 96)
                {
                    if (DateTime.Now > waitStartFlag)
                        break;
                    continue;
                }

                var prevByte = lastByte;

                lastByte = receivedByte;

                // 0x03 is never stored, but it becomes lastByte. A following 0x04 ends the
                // message, while any other byte is stored normally.
                if (lastByte == '\x03')
                    continue;
                else if (prevByte == '\x03' && lastByte == '\x04')
                    break;
                else
                {
                    msgBytes.Add(lastByte);
                    attempt = 0;
                }
            }
            catch (TimeoutException)
            {
                System.Threading.Thread.Sleep(5);
                // TimeoutException and UnauthorizedAccessException are handled the same way: a 5
                // ms pause, then one more failed attempt.
                attempt++;
            }
            catch (UnauthorizedAccessException)
            {
                System.Threading.Thread.Sleep(5);
                attempt++;
            }
        }

        // Bytes are decoded as ASCII and leading NUL characters are removed. If no bytes arrived,
        // the result is an empty string, which GetWeight rejects by its length check.
        return System.Text.Encoding.ASCII.GetString(msgBytes.ToArray()).TrimStart('\x00');
    }
}


[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
sealed class UsbIclFiscalPrinter :
    Warehouse.Hardware.Drivers.ICLPrinter<UsbDeviceConnector>
{
    /// <summary>
    /// Cache for the adjusted command set, built on the first read of SupportedCommands.
    /// </summary>
    HashSet<Warehouse.Data.DeviceCommands> supportedCommands;

    public UsbIclFiscalPrinter()
    {
    }

    /// <summary>
    /// Comenzile suportate de dispozitiv 
    /// </summary>
    public override HashSet<Warehouse.Data.DeviceCommands> SupportedCommands
    {
        get
        {
            if (supportedCommands == null)
            {
                // Starts from a copy of the base set, so the changes below do not alter the base
                // collection. GetFWVersion and OpenSlip are added; PrintSlipText and PunchTicket
                // are removed. HashSet ignores adding an item already present and removing an
                // absent one.
                supportedCommands = new HashSet<Warehouse.Data.DeviceCommands>(base.SupportedCommands);
                supportedCommands.Add(Warehouse.Data.DeviceCommands.GetFWVersion);
                supportedCommands.Add(Warehouse.Data.DeviceCommands.OpenSlip);
                supportedCommands.Remove(Warehouse.Data.DeviceCommands.PrintSlipText);
                supportedCommands.Remove(Warehouse.Data.DeviceCommands.PunchTicket);
            }

            return supportedCommands;
        }
    }

    /// <summary>
    /// Both models share the first string-table entry.
    /// </summary>
    public override Warehouse.Business.Devices.DeviceInfo[] GetSupportedDevices()
    {
        return new Warehouse.Business.Devices.DeviceInfo[]
                {
                    new Warehouse.Business.Devices.DeviceInfo(StringTable.GetString2(-1981894413), StringTable.GetString2(-1981894165)),
                    new Warehouse.Business.Devices.DeviceInfo(StringTable.GetString2(-1981894413), StringTable.GetString2(-1981894201))
                };
    }

    public override Warehouse.Data.SerializableDictionary<string, object> GetAttributes()
    {
        var attributes = new Warehouse.Data.SerializableDictionary<string, object>();

        attributes.Add(StringTable.GetString2(-1981897311), true);
        attributes.Add(StringTable.GetString2(-1981897484), true);
        attributes.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981894614));
        attributes.Add(StringTable.GetString2(-1981897578), true);
        attributes.Add(StringTable.GetString2(-1981894595), 60);

        return attributes;
    }

    /// <summary>
    /// The widths and limits are assigned before base.Initialize runs, so the base sees these
    /// values. The price limit is thirteen nines and the quantity limit is nine nines.
    /// </summary>
    public override void Initialize()
    {
        fiscalTextCharsPerLine = 28;
        nonFiscalTextCharsPerLine = 28;
        itemNameCharsPerLine = 25;
        maxItemPrice = 9999999999999.0;
        maxItemQuantity = 999999999.0;

        base.Initialize();
    }

    /// <summary>
    /// Before the first connect, the USB connector is filtered to the communications class, the
    /// vendor id 0x483, the product id 0x5740 and bulk endpoints. Only a matching device is used.
    /// </summary>
    public override void Connect(Warehouse.Business.Devices.ConnectParametersCollection parameters)
    {
        if (!Connector.IsConnected)
        {
            //Setari ale canalului dalvalin
            Connector.SetClassFilter(Android.Hardware.Usb.UsbClass.Comm);
            Connector.SetVendorIdFilter(0x483);
            Connector.SetProductIdFilter(0x5740);
            Connector.SetEndpointTypeFilter(Android.Hardware.Usb.UsbAddressing.XferBulk);

            SetPassword(parameters);

            this.SetEncoding(WINDOWS_CEE_CODE_PAGE);
        }

        // base.Connect runs on every call. After it, the transfer gate is reset so that no event
        // signalled during connection is still set for the next transfer.
        base.Connect(parameters);

        //resetam event-urile
        Connector.GetTransferGate().Reset();
    }

    /// <summary>
    /// Unlisted tax groups fall back to the Group1 entry.
    /// </summary>
    protected override string TaxGroupToString(Warehouse.Data.FiscalPrinterTaxGroup taxGroup)
    {
        switch (taxGroup)
        {
            case Warehouse.Data.FiscalPrinterTaxGroup.Group1:
                return StringTable.GetString2(-1981894637);
            case Warehouse.Data.FiscalPrinterTaxGroup.Group2:
                return StringTable.GetString2(-1981894629);
            case Warehouse.Data.FiscalPrinterTaxGroup.Group3:
                return StringTable.GetString2(-1981897636);
            case Warehouse.Data.FiscalPrinterTaxGroup.Group4:
                return StringTable.GetString2(-1981897644);
            case Warehouse.Data.FiscalPrinterTaxGroup.NotTaxed:
                return StringTable.GetString2(-1981894173);
            default:
                return StringTable.GetString2(-1981894637);
        }
    }

    /// <summary>
    /// CashIn, BasicPayment1 and CashOut map to the same string-table entry that TaxGroupToString
    /// returns for Group3. Custom0 and any unlisted type share the default.
    /// </summary>
    protected override string PaymentTypeToString(Warehouse.Data.BasePaymentType paymentType)
    {
        switch (paymentType)
        {
            case Warehouse.Data.BasePaymentType.CashIn:
            case Warehouse.Data.BasePaymentType.BasicPayment1:
            case Warehouse.Data.BasePaymentType.CashOut:
                return StringTable.GetString2(-1981897636);
            case Warehouse.Data.BasePaymentType.BasicPayment2:
                return StringTable.GetString2(-1981897692);
            case Warehouse.Data.BasePaymentType.Custom0:
            default:
                return StringTable.GetString2(-1981897684);
        }
    }

    /// <summary>
    /// Metoda pentru trimiterea mesajelor catre dispozitiv
    /// </summary>
    protected override void SendMessage(byte command, Warehouse.Data.DeviceCommands deviceCommand, params byte[] data)
    {
        try
        {
            // The finally block resets the transfer gate even when the base send throws, so a
            // failed command does not leave events set for the next one.
            base.SendMessage(command, deviceCommand, data);
        }
        finally
        {
            //resetam event-urile
            Connector.GetTransferGate().Reset();
        }
    }
}


[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
sealed class BluetoothFiscalPrinter :
    RestrictedPrinterDriver<BluetoothPrinterConnector>,
    IBuiltInDriver
{
    public BluetoothFiscalPrinter()
    {
    }

    /// <summary>
    /// BluetoothFiscalPrinter2 builds the same attribute set. Unlike SerialFiscalPrinter2, the code
    /// page is published as an attribute value.
    /// </summary>
    public override Warehouse.Data.SerializableDictionary<string, object> GetAttributes()
    {
        var attributes = new Warehouse.Data.SerializableDictionary<string, object>();

        attributes.Add(StringTable.GetString2(-1981896935), true);
        attributes.Add(StringTable.GetString2(-1981897484), true);
        attributes.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981897511));
        attributes.Add(StringTable.GetString2(-1981897567), true);
        attributes.Add(StringTable.GetString2(-1981897539), WINDOWS_CYR_CODE_PAGE);
        attributes.Add(StringTable.GetString2(-1981897578), true);
        attributes.Add(StringTable.GetString2(-1981897676), true);

        return attributes;
    }

    public override Warehouse.Business.Devices.DeviceInfo[] GetSupportedDevices()
    {
        return new Warehouse.Business.Devices.DeviceInfo[]
                {
                    new Warehouse.Business.Devices.DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1981895832)),
                    new Warehouse.Business.Devices.DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1981895812)),
                    new Warehouse.Business.Devices.DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1981895857))
                };
    }

    /// <summary>
    /// The connector takes its settings from the parameters. The password and encoding also come
    /// from the parameters, and the three widths are fixed. All of this happens only when not yet
    /// connected; base.Connect always runs.
    /// </summary>
    public override void Connect(Warehouse.Business.Devices.ConnectParametersCollection parameters)
    {
        if (!Connector.IsConnected)
        {
            Connector.ConfigureFromParameters(parameters);

            SetPassword(parameters);

            SetEncoding(parameters);

            itemNameCharsPerLine = 22;
            fiscalTextCharsPerLine = 36;
            nonFiscalTextCharsPerLine = 36;
        }

        base.Connect(parameters);
    }
}


/// <summary>
/// Matches BluetoothFiscalPrinter in its attributes and Connect, and differs only in the three
/// device entries it reports.
/// </summary>
[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
sealed class BluetoothFiscalPrinter2 :
    RestrictedPrinterDriver<BluetoothPrinterConnector>,
    IBuiltInDriver
{
    public BluetoothFiscalPrinter2()
    {
    }

    public override Warehouse.Data.SerializableDictionary<string, object> GetAttributes()
    {
        var attributes = new Warehouse.Data.SerializableDictionary<string, object>();

        attributes.Add(StringTable.GetString2(-1981896935), true);
        attributes.Add(StringTable.GetString2(-1981897484), true);
        attributes.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981897511));
        attributes.Add(StringTable.GetString2(-1981897567), true);
        attributes.Add(StringTable.GetString2(-1981897539), WINDOWS_CYR_CODE_PAGE);
        attributes.Add(StringTable.GetString2(-1981897578), true);
        attributes.Add(StringTable.GetString2(-1981897676), true);

        return attributes;
    }

    public override Warehouse.Business.Devices.DeviceInfo[] GetSupportedDevices()
    {
        return new Warehouse.Business.Devices.DeviceInfo[]
                {
                    new Warehouse.Business.Devices.DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1981895853)),
                    new Warehouse.Business.Devices.DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1981895882)),
                    new Warehouse.Business.Devices.DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1981895913))
                };
    }

    /// <summary>
    /// The connector, password, encoding and widths are set the same way as in
    /// BluetoothFiscalPrinter, on the first connect only.
    /// </summary>
    public override void Connect(Warehouse.Business.Devices.ConnectParametersCollection parameters)
    {
        if (!Connector.IsConnected)
        {
            Connector.ConfigureFromParameters(parameters);

            SetPassword(parameters);

            SetEncoding(parameters);

            itemNameCharsPerLine = 22;
            fiscalTextCharsPerLine = 36;
            nonFiscalTextCharsPerLine = 36;
        }

        base.Connect(parameters);
    }
}


[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
sealed class EthernetFiscalPrinter :
    UsnFiscalDriver<Warehouse.Hardware.EthernetDeviceConnector>,
    IBuiltInDriver
{
    public EthernetFiscalPrinter()
    {
    }

    /// <summary>
    /// Unlike the serial printer's 115200, the integer value here is 4999.
    /// </summary>
    public override Warehouse.Data.SerializableDictionary<string, object> GetAttributes()
    {
        var attributes = new Warehouse.Data.SerializableDictionary<string, object>();

        attributes.Add(StringTable.GetString2(-1981895408), true);
        attributes.Add(StringTable.GetString2(-1981893899), true);
        attributes.Add(StringTable.GetString2(-1981893939), 4999);
        attributes.Add(StringTable.GetString2(-1981897484), true);
        attributes.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981896157));
        attributes.Add(StringTable.GetString2(-1981897567), true);
        attributes.Add(StringTable.GetString2(-1981897539), WINDOWS_CYR_CODE_PAGE);
        attributes.Add(StringTable.GetString2(-1981897578), true);
        attributes.Add(StringTable.GetString2(-1981897715), true);
        attributes.Add(StringTable.GetString2(-1981897676), true);

        return attributes;
    }

    public override Warehouse.Business.Devices.DeviceInfo[] GetSupportedDevices()
    {
        return new Warehouse.Business.Devices.DeviceInfo[]
                {
                    new Warehouse.Business.Devices.DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1982023780))
                };
    }

    /// <summary>
    /// Sets the text widths, an item-name width of 72 and a logo area of 432 by 96 before
    /// base.Initialize, so the base sees them.
    /// </summary>
    public override void Initialize()
    {
        fiscalTextCharsPerLine = 46;
        nonFiscalTextCharsPerLine = 46;
        itemNameCharsPerLine = 72;
        graphicalLogoWidth = 432;
        graphicalLogoHeight = 96;

        base.Initialize();
    }

    /// <summary>
    /// The network address and port come from the parameters. The connector waits 200 before the
    /// first send and allows up to 5 receive retries.
    /// </summary>
    public override void Connect(Warehouse.Business.Devices.ConnectParametersCollection parameters)
    {
        if (!Connector.IsConnected)
        {
            Connector.SetNetworkAddress(parameters);
            Connector.SetNetworkPort(parameters);
            Connector.WaitBeforeFirstSend = 200;
            Connector.MaxReceiveRetries = 5;

            SetPassword(parameters);

            SetEncoding(parameters);
        }

        base.Connect(parameters);
    }
}
