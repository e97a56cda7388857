using System;
using Warehouse.Business.Devices;
using Warehouse.Data;

namespace Warehouse.Hardware.Drivers
{
    /// <summary>
    /// The ICL fiscal printer base of the drivers in Warehouse.Hardware.Drivers.
    /// </summary>
    public abstract class ICLPrinter<TCon> : IclPrinterBase<TCon> where TCon : DeviceConnector, new()
    {
        /// <summary>
        /// Adds a sold line to the running balance: quantity times price with the percentage
        /// surcharge (positive) or discount (negative), rounded to cents.
        /// </summary>
        public static void IncrementBalance(double quantity, double price, double percent, ref double balance)
        {
            balance += Math.Round(quantity * price * (100 + percent) / 100, 2, MidpointRounding.AwayFromZero);
        }
    }
}
