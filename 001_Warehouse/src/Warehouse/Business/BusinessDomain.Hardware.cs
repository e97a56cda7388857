using System;
using Warehouse.Business.Entities;

namespace Warehouse.Business
{
    /// <summary>
    /// Hand-offs to the device manager.
    /// </summary>
    public static partial class BusinessDomain
    {
        /// <summary>
        /// Created on first access under deviceManagerLock, and disposed and cleared on
        /// deinitialize so the next access builds a new one.
        /// </summary>
        private static DeviceManagerBase deviceManager;
        private static readonly object deviceManagerLock = new object();

        public static event EventHandler WorkstationInitialized;

        public static DeviceManagerBase DeviceManager
        {
            get
            {
                // The lock keeps two threads from each creating a manager.
                lock (deviceManagerLock)
                    return deviceManager ?? (deviceManager = new X509DeviceManager());
            }
        }

        static partial void OnDeinitializing()
        {
            lock (deviceManagerLock)
            {
                // Disposing and clearing under the same lock means a getter either gets the old
                // manager before this runs or builds a new one after.
                deviceManager?.Dispose();
                deviceManager = null;
            }
        }

        public static void InitBasicHardware()
        {
            // Reading DeviceManager creates the manager if there is none.
            DeviceManager.InitBasicHardware();
        }

        public static void ReinitializeHardware(Device oldItem, Device newItem,
            Action onCashReceiptPrinterError, Action onCustomerOrderPrinterError, Action onDisplayError,
            Action onCashDrawerError, Action onCardReaderError, Action onScaleError, Action onSDCError,
            Action onKitchenPrinterError, Action onBarcodeScannerError)
        {
            DeviceManager.ReinitializeHardware(oldItem, newItem, onCashReceiptPrinterError, onCustomerOrderPrinterError,
                onDisplayError, onCashDrawerError, onCardReaderError, onScaleError, onSDCError, onKitchenPrinterError,
                onBarcodeScannerError);
        }

        /// <summary>
        /// Called by the host once the workstation is chosen and its devices are set up.
        /// </summary>
        public static void OnWorkstationInitialized()
        {
            WorkstationInitialized?.Invoke(null, EventArgs.Empty);
        }
    }
}
