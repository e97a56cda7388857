using Warehouse.Business.Devices;
using Warehouse.Data;

/// <summary>
/// The ICL fiscal printer base of the built-in serial fiscal printers; payments are sent with the
/// code of <see cref="PaymentTypeToCode"/>.
/// </summary>
internal abstract class FiscalPrinterDriverBase<TCon> : IclPrinterBase<TCon> where TCon : DeviceConnector, new()
{
    /// <summary>
    /// The shortest time in milliseconds the device is given to answer a command.
    /// </summary>
    protected int minResponseTimeout = 500;

    /// <summary>
    /// The defaults of the built-in printers: passwords and operator from the device settings,
    /// the line widths of the paper roll and the Cyrillic code page.
    /// </summary>
    protected void ApplyDefaults(ConnectParametersCollection parameters)
    {
        SetConnectParameters(parameters);
        SetEncoding(WINDOWS_CYR_CODE_PAGE);
        fiscalTextCharsPerLine = nonFiscalTextCharsPerLine = textCharsPerLine = 32;
        itemNameCharsPerLine = 22;
    }

    protected override void SendCommand(byte command, DeviceCommands deviceCommand, params byte[] data)
    {
        if (responseTimeout < minResponseTimeout)
            responseTimeout = minResponseTimeout;

        base.SendCommand(command, deviceCommand, data);
    }

    protected override string PaymentTypeToString(BasePaymentType paymentType)
    {
        return PaymentTypeToCode(paymentType);
    }

    protected virtual string PaymentTypeToCode(BasePaymentType paymentType)
    {
        return base.PaymentTypeToString(paymentType);
    }
}
