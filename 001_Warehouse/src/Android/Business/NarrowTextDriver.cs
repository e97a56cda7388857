using Android.Util;
using Mono.Addins;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;

namespace Android.Business;

/// <summary>
/// Sybedor TFT 420 reuses the DOS code page driver and changes only the text width.
/// </summary>
[Extension("/Warehouse/Business/Drivers")]
internal sealed class NarrowTextDriver : DosCodePageDriver
{
    public NarrowTextDriver()
    {
    }

    public override DeviceInfo[] GetSupportedDevices()
    {
        return new[]
        {
            new DeviceInfo("Sybedor", "TFT 420")
        };
    }

    public override void Connect(ConnectParametersCollection connectParameters)
    {
        // Width is set after base.Connect, because the base connect sets textCharsPerLine to 48
        // when the link was closed and would overwrite 32.
        base.Connect(connectParameters);
        textCharsPerLine = 32;
    }
}
