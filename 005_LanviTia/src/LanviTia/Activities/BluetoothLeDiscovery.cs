using System;
using System.Threading;
using Android.App;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.OS;
using Android.Runtime;
using Warehouse.Business;
using Warehouse.Data;

namespace LanviTia.Activities
{
    /// <summary>
    /// Finds Bluetooth Low Energy devices (e.g. BLE printers) for a device's MAC address: a scan of
    /// ScanSeconds, restarted with the scan button; a tap returns the address as "device_address".
    /// </summary>
    [Activity(Icon = "@drawable/device")]
    internal class BluetoothLeDiscovery : BluetoothDiscoveryBase
    {
        /// <summary>
        /// A single scan lasts 10 s (ScanSeconds * 1000 = 10000 ms); the scan button starts a new
        /// one.
        /// </summary>
        private const int ScanSeconds = 10;

        private LeScanCallback scanCallback;
        private Timer scanTimer;
        private bool scanning;

        protected override string PageName => "Bluetooth LE Discovery";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            if (AutoLoginUser())
                return;

            scanCallback = new LeScanCallback(this);
            StartDiscovery();
        }

        protected override void StartAdapterDiscovery()
        {
            // With no LE scanner, or the adapter off, the scan never starts, so discovery is
            // finished at once rather than left waiting for a timer.
            var scanner = btAdapter?.BluetoothLeScanner;
            if (scanner == null || !btAdapter.IsEnabled)
            {
                OnDiscoveryFinished();
                return;
            }

            scanning = true;
            scanner.StartScan(scanCallback);
            // One-shot timer: due after ScanSeconds, period Infinite. It fires on a pool thread,
            // so the stop is posted to the UI thread.
            scanTimer = new Timer(state => RunOnUiThread(() =>
            {
                // A stop or scan failure posted before this one has already cleared scanning;
                // returning avoids finishing discovery twice.
                if (!scanning)
                    return;

                StopAdapterDiscovery();
                OnDiscoveryFinished();
            }), null, ScanSeconds * 1000, Timeout.Infinite);
        }

        protected override void StopAdapterDiscovery()
        {
            // The timer is dropped even when no scan is running, so a late tick from an old scan
            // cannot cut short a new one.
            scanTimer?.Dispose();
            scanTimer = null;

            if (!scanning)
                return;

            scanning = false;
            btAdapter?.BluetoothLeScanner?.StopScan(scanCallback);
        }

        private void OnDeviceFound(BluetoothDevice device)
        {
            // Scan results repeat for every advertisement, so a device is added only once per
            // address.
            if (device == null || Devices.IndexOf(d => d.Address == device.Address) >= 0)
                return;

            AddBluetoothDevice(device);
        }

        private void OnScanFailed()
        {
            // A failed scan is not running, so StopScan is skipped; disposing the timer keeps it
            // from finishing discovery a second time.
            scanning = false;
            scanTimer?.Dispose();
            scanTimer = null;
            OnDiscoveryFinished();
        }

        private class LeScanCallback : ScanCallback
        {
            private readonly BluetoothLeDiscovery activity;

            public LeScanCallback(BluetoothLeDiscovery activity)
            {
                this.activity = activity;
            }

            public override void OnScanResult([GeneratedEnum] ScanCallbackType callbackType, ScanResult result)
            {
                var device = result?.Device;
                // The list and Devices are only touched on the UI thread; a null result gives a
                // null device, which OnDeviceFound ignores.
                activity.RunOnUiThread(() => activity.OnDeviceFound(device));
            }

            public override void OnScanFailed([GeneratedEnum] ScanFailure errorCode)
            {
                activity.RunOnUiThread(activity.OnScanFailed);
            }
        }
    }
}
