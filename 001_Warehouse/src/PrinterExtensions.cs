/*
 * Supplies a status-read extension for ICLPrinter that ignores every argument and always throws a
 * hardware error, so its out values never reach a caller.
 */
using System;
using System.Text;
using Warehouse.Business.Devices;
using Warehouse.Hardware.Drivers;

internal static class PrinterExtensions
{
    public static void ReadStatusUnsupported<TCon>(this ICLPrinter<TCon> printer, int first, int second, Encoding encoding, String text, out int resultCode, out int statusCode) where TCon : DeviceConnector, new()
    {
        throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981892928), HardwareErrorSeverity.Error));
    }
}
