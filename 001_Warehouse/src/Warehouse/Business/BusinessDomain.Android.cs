using System;
using Android.Business;
using Android.Business.Hardware;
using Android.Content;
using Android.Hardware.Usb;

namespace Warehouse.Business
{
    /// <summary>
    /// Requests the business layer makes to the Android host; the host answers through the events.
    /// </summary>
    public static partial class BusinessDomain
    {
        public static event EventHandler<RequestContextEventArgs> ContextRequested;

        public static event EventHandler<RequestCurrentActivityEventArgs> CurrentActivityRequested;

        public static event EventHandler<RequestBluetoothEnableEventArgs> BluetoothEnableRequested;

        public static event EventHandler<RequestUsbManagerEventArgs> RequestUsbManager;

        public static event EventHandler<RequestUsbDeviceConnectEventArgs> UsbDeviceConnectRequested;

        /// <summary>
        /// The current activity if the host has one, else the context the configuration was made with.
        /// </summary>
        public static Context ContextRequest()
        {
            var args = new RequestContextEventArgs();
            ContextRequested?.Invoke(null, args);
            if (args.Context != null)
                return args.Context;

            var activityArgs = new RequestCurrentActivityEventArgs();
            CurrentActivityRequested?.Invoke(null, activityArgs);
            if (activityArgs.Activity != null)
                return activityArgs.Activity;

            return appConfiguration?.Context;
        }

        /// <summary>
        /// Asks the host to switch Bluetooth on; true when it is on.
        /// </summary>
        public static bool EnableBluetooth()
        {
            var args = new RequestBluetoothEnableEventArgs();
            BluetoothEnableRequested?.Invoke(null, args);
            return args.Success;
        }

        public static UsbManager GetUsbManager()
        {
            var args = new RequestUsbManagerEventArgs();
            RequestUsbManager?.Invoke(null, args);
            return args.UsbManager;
        }

        /// <summary>
        /// Asks the host for permission to use the USB device; true when granted.
        /// </summary>
        public static bool UsbDeviceConnectRequest(UsbDevice device)
        {
            var args = new RequestUsbDeviceConnectEventArgs { UsbDevice = device };
            UsbDeviceConnectRequested?.Invoke(null, args);
            return args.Success;
        }
    }
}
