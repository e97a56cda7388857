using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// Lookups the device settings screen needs: the text encodings a device may use and a driver's description.
    /// </summary>
    public static class DriverHelper
    {
        /// <summary>
        /// The encodings this runtime knows, as (display name, code page) pairs ordered by name.
        /// </summary>
        public static List<KeyValuePair<string, int>> GetAllEncodings()
        {
            return Encoding.GetEncodings()
                .Select(e => new KeyValuePair<string, int>(e.DisplayName, e.CodePage))
                .OrderBy(p => p.Key, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// The description of the driver with this type name (see <see cref="DriverInfo.FromTypeName"/>); null when unknown.
        /// </summary>
        public static DriverInfo GetDriverInfoByTypeName(string driverTypeName)
        {
            return DriverInfo.FromTypeName(driverTypeName);
        }
    }
}
