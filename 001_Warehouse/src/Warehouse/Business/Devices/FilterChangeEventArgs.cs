using System;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// FilterValue has no default and stays null until a handler or raiser sets it.
    /// </summary>
    public class FilterChangeEventArgs : EventArgs
    {
        public string FilterValue { get; set; }
    }
}
