/*
 * Lets the user pick a Bluetooth device and returns its address to the calling activity.
 * BluetoothDiscoveryBase owns the device list, the title, the floating button and the result, and
 * leaves scanning to three hooks. BluetoothDiscovery fills those hooks using the default Bluetooth
 * adapter and a broadcast receiver. On create, the paired devices are listed, or a scan starts
 * when there are none. The floating button rescans, the receiver adds newly found unpaired devices
 * and restores the button when the scan ends, and a tap returns the chosen address with Ok;
 * leaving any other way keeps the Canceled result.
 */
using System.Collections.Generic;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using LanviTia.Adapters;
using Warehouse.Business;
using Warehouse.Data;
using System;
using static Android.Views.View;

namespace LanviTia.Activities
{
    internal abstract class BluetoothDiscoveryBase : BaseListActivity
    {
        protected BluetoothAdapter btAdapter;

        private BluetoothDevicesAdapter devices;
        protected BluetoothDevicesAdapter Devices => devices;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Title = Translator.GetString("Select a device");
            // Canceled is the default result and is replaced only when a device is tapped.
            SetResult(Result.Canceled);

            btnFab.SetImageResource(Resource.Drawable.ic_bluetooth_searching_white_24dp);
            btnFab.Visibility = ViewStates.Visible;

            devices = new BluetoothDevicesAdapter(this, new List<BluetoothDevice>());
            ListAdapter = devices;

            // Kept for the subclass hooks, which make every call to the adapter.
            btAdapter = BluetoothAdapter.DefaultAdapter;
        }

        protected override void OnBtnFabClicked(object sender, EventArgs e)
        {
            StartDiscovery();
        }

        protected void AddBluetoothDevice(BluetoothDevice device)
        {
            devices.Add(device);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Stops a running scan once the screen is destroyed.
            StopAdapterDiscovery();
        }

        /// <summary>
        /// Restarting follows a fixed order. It cancels any running scan, clears the list and lists
        /// paired devices first. It then hides the floating button so it cannot be pressed again
        /// mid-scan, and finally starts the scan; OnDiscoveryFinished shows the button again.
        /// </summary>
        protected void StartDiscovery()
        {
            SetProgressBarIndeterminateVisibility(true);
            Title = Translator.GetString("Scanning...");

            StopAdapterDiscovery();

            devices.Clear();

            AddAllPairedDevices();

            btnFab.Visibility = ViewStates.Gone;

            StartAdapterDiscovery();
        }

        protected virtual void StartAdapterDiscovery()
        { }

        protected virtual void AddAllPairedDevices()
        { }

        protected virtual void StopAdapterDiscovery()
        { }

        protected void OnDiscoveryFinished()
        {
            SetProgressBarIndeterminateVisibility(false);
            // For example, a scan that found nothing, with no paired devices, leaves a count of 0
            // and shows "No devices found".
            Title = devices.Count == 0 ? Translator.GetString("No devices found") : Translator.GetString("Select a device");

            btnFab.Visibility = ViewStates.Visible;
        }

        protected override void OnListItemClick(ListView l, View v, int position, long id)
        {
            // Cancels any scan before leaving, then returns the tapped device's address under the
            // "device_address" extra.
            StopAdapterDiscovery();
            var device = devices.GetItem(position);

            var result = new Intent();
            result.PutExtra("device_address", device.Address);

            SetResult(Result.Ok, result);
            Finish();
        }
    }

    /// <summary>
    /// Concrete picker that drives the default Bluetooth adapter and registers Receiver for
    /// found-device and discovery-finished broadcasts.
    /// </summary>
    [Activity(Icon = "@drawable/device")]
    internal class BluetoothDiscovery : BluetoothDiscoveryBase
    {
        private Receiver receiver;

        protected override string PageName => "Bluetooth Discovery";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // When auto-login takes over, no receiver is registered, so OnDestroy skips
            // unregistering it.
            if (AutoLoginUser()) return;

            // Created and registered only after the auto-login check; OnDestroy unregisters it
            // only when it exists.
            receiver = new Receiver(this);

            var filter = new IntentFilter(BluetoothDevice.ActionFound);
            filter.AddAction(BluetoothAdapter.ActionDiscoveryFinished);

            RegisterReceiver(receiver, filter);

            // get paired devices
            if (btAdapter.BondedDevices.Count > 0)
            {
                // With paired devices, only those are listed and no scan runs until the floating
                // button is pressed. With none, a scan starts at once.
                AddAllPairedDevices();
            }
            else
            {
                StartDiscovery();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (receiver != null)
                UnregisterReceiver(receiver);
        }

        protected override void StartAdapterDiscovery()
        {
            btAdapter.StartDiscovery();
        }

        protected override void AddAllPairedDevices()
        {
            foreach (var device in btAdapter.BondedDevices)
            {
                AddBluetoothDevice(device);
            }
        }

        protected override void StopAdapterDiscovery()
        {
            // Cancels only an active scan, so an idle adapter is left untouched.
            if (btAdapter.IsDiscovering)
            {
                btAdapter.CancelDiscovery();
            }
        }

        // The BroadcastReceiver that listens for discovered devices
        private class Receiver : BroadcastReceiver
        {
            /// <summary>
            /// Activity that the broadcasts report to; the receiver calls its list and finish
            /// methods.
            /// </summary>
            private readonly BluetoothDiscovery activity;

            public Receiver(BluetoothDiscovery activity)
            {
                this.activity = activity;
            }

            // When discovery finds a device
            public override void OnReceive(Context context, Intent intent)
            {
                // Get the BluetoothDevice object from the Intent
                switch (intent.Action)
                {
                    case BluetoothDevice.ActionFound:

                        var device = (BluetoothDevice)intent.GetParcelableExtra(BluetoothDevice.ExtraDevice);
                        // If it's already paired, skip it, because do not want the same pairred device to appear twice
                        if (device.BondState == Bond.Bonded)
                        {
                            return;
                        }
                        activity.AddBluetoothDevice(device);
                        break;
                    case BluetoothDevice.ActionNameChanged:
                        device = (BluetoothDevice)intent.GetParcelableExtra(BluetoothDevice.ExtraDevice);

                        // Finds the listed entry with the same address and replaces it with the
                        // new device object at the same index, so the list order is kept. A device
                        // that is not listed is ignored.
                        var found = activity.Devices.IndexOf((d) => d.Address == device.Address);
                        if (found >= 0)
                        {
                            var oldDevice = activity.Devices.GetItem(found);
                            activity.Devices.Remove(oldDevice);
                            activity.Devices.Insert(device, found);
                        }
                        else
                        {
                            return;
                        }
                        break;
                    // When discovery is finished, change the Activity title
                    case BluetoothAdapter.ActionDiscoveryFinished:
                        // Restores the title and the floating button once the scan ends.
                        activity.OnDiscoveryFinished();
                        break;
                }
            }
        }
    }
}
