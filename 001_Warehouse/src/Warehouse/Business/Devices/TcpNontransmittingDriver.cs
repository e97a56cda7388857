using System;
using System.Globalization;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The base of the network printers that only receive (nothing is read back). Long documents
    /// are cut into pages of <see cref="itemsPerPage"/> items.
    /// </summary>
    public abstract class TcpNontransmittingDriver<TCon> : Warehouse.Hardware.Drivers.EscPOSPrinter<TCon> where TCon : DeviceConnector, new()
    {
        protected int itemsPerPage;

        /// <summary>
        /// The items per page from the driver's "items_per_page" attribute.
        /// </summary>
        protected void SetPage(ConnectParametersCollection parameters)
        {
            object value;
            if (GetAttributes().TryGetValue("items_per_page", out value) && value != null)
                itemsPerPage = Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The printer sends no status back, so there is nothing to ask.
        /// </summary>
        public override void GetStatus()
        {
        }
    }
}
