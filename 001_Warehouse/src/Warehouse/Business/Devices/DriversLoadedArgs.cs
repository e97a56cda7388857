using System;
using System.Collections.Generic;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// Raised when the device manager lists the drivers; a handler sets Processed once it has
    /// taken the list.
    /// </summary>
    public class DriversLoadedArgs : EventArgs
    {
        public List<DriverInfo> AllDrivers { get; set; }

        public bool Processed { get; set; }
    }
}
