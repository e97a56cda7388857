using Warehouse.Data;

namespace Warehouse.Business
{
    /// <summary>
    /// The platform and device the application runs on, as set by the host at start.
    /// </summary>
    public static class PlatformHelper
    {
        public static PlatformTypes Platform { get; set; }

        public static string PlatformVersionString { get; set; }

        public static string DeviceMake { get; set; }

        public static string DeviceModel { get; set; }
    }
}
