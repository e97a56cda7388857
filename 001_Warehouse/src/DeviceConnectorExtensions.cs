/*
 * Extension on ConnectorHost that ignores all three arguments and always throws a
 * HardwareErrorException with a table-defined error message and no inner exception.
 */
using Warehouse.Business.Devices;
using Warehouse.Data;

internal static class DeviceConnectorExtensions {
    internal static void FailUnsupported<TCon>(
        this ConnectorHost<TCon> printer,
        int paramM,
        int paramN,
        string paramName) where TCon : DeviceConnector, new() {
        throw new HardwareErrorException(
            new ErrorState(StringTable.GetString2(-1981892928), HardwareErrorSeverity.Error), null
        );
    }
}
