using System;
using System.Globalization;
using Warehouse.Business.Devices;

namespace Warehouse.Data
{
    /// <summary>
    /// The ICL fiscal printer base of the POS printers: the driver settings (passwords, operator)
    /// and the print settings (line width) come from the device settings.
    /// </summary>
    public abstract class PosPrinterDriverBase<TCon> : IclPrinterBase<TCon> where TCon : DeviceConnector, new()
    {
        protected void ApplyDriverSettings(ConnectParametersCollection parameters)
        {
            SetConnectParameters(parameters);
        }

        protected void ApplyPrintSettings(ConnectParametersCollection parameters)
        {
            object value;
            if (parameters != null && parameters.TryGetValue(ConnectParameters.CharactersInLine, out value) && value != null)
            {
                int width = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                if (width > 0)
                    textCharsPerLine = nonFiscalTextCharsPerLine = fiscalTextCharsPerLine = width;
            }
        }
    }
}
