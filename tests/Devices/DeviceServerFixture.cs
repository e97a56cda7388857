using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android.Content;
using Android.Hardware.Usb;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;

namespace Tests.Devices
{
    /// <summary>
    /// The device stand-in server (stubs/Devices) as a child process on free ports, its devices also attached as USB
    /// devices /dev/bus/usb/001/002 (icl), 003 (escpos), 004 (scale) of a CDC serial chip and 005 (display) of a CP210x
    /// chip and 006 (display) of another maker, the icl device also as Bluetooth device
    /// <see cref="BluetoothPrinter"/>, and the host's USB handlers as ApplicationDomain sets them. The server's log is what the devices received.
    /// </summary>
    public class DeviceServerFixture : IDisposable
    {
        private static readonly string[] kinds = { "icl", "escpos", "scale", "display" };
        private readonly Process server;
        private readonly StringBuilder log = new StringBuilder();
        public Dictionary<string, int> Ports { get; } = new Dictionary<string, int>();
        /// <summary>A Bluetooth device on the icl port.</summary>
        public const string BluetoothPrinter = "00:11:22:33:44:66";
        /// <summary>All the stand-ins logged during the last <see cref="Received"/>.</summary>
        public string LastLog { get; private set; }

        public DeviceServerFixture()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/Devices/bin/Debug/net48/DeviceStandIn.exe");
            server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" --icl 0 --escpos 0 --scale 0 --display 0") { UseShellExecute = false, RedirectStandardOutput = true });
            new Thread(ReadLog) { IsBackground = true }.Start();
            lock (log)
                while (Ports.Count < kinds.Length)
                    if (!Monitor.Wait(log, 20000))
                        throw new InvalidOperationException("The device stand-in did not start: build stubs/Devices.");

            // The stand-in reads LANVITIA_USB_DEVICES when Mono.Android loads, which may have happened already.
            Environment.SetEnvironmentVariable("LANVITIA_USB_DEVICES", string.Join(";", kinds.Select(k => (k == "display" ? "4292:60000" : "1155:22336") + "=127.0.0.1:" + Ports[k])) + ";3386:544=127.0.0.1:" + Ports["display"]);
            typeof(Context).Assembly.GetType("Android.Hardware.Usb.UsbLoopback").GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            Environment.SetEnvironmentVariable("LANVITIA_BT_DEVICES", BluetoothPrinter + "/Printer=127.0.0.1:" + Ports["icl"]);
            typeof(Context).Assembly.GetType("Android.Bluetooth.BluetoothLoopback").GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            // Apps the other tests start must not inherit these devices.
            Environment.SetEnvironmentVariable("LANVITIA_USB_DEVICES", null);
            Environment.SetEnvironmentVariable("LANVITIA_BT_DEVICES", null);
            BusinessDomain.RequestUsbManager += (s, e) => e.UsbManager = (UsbManager)new Context().GetSystemService(Context.UsbService);
            BusinessDomain.UsbDeviceConnectRequested += (s, e) => e.Success = true;
        }

        private void ReadLog()
        {
            string line;
            while ((line = server.StandardOutput.ReadLine()) != null)
                lock (log)
                {
                    log.AppendLine(line);
                    Match m = Regex.Match(line, @"(\w+) listening on 127\.0\.0\.1:(\d+)");
                    if (m.Success)
                        Ports[m.Groups[1].Value] = int.Parse(m.Groups[2].Value);
                    Monitor.PulseAll(log);
                }
        }

        /// <summary>Saves the device as the settings screen does (make and model of the driver's first supported device) and
        /// returns it as read back from the database.</summary>
        public Device Save(string driverType, Action<Device> settings)
        {
            DriverInfo info = BusinessDomain.DeviceManager.AllDrivers.First(d => d.DriverTypeName.StartsWith(driverType + ","));
            var device = new Device { Name = driverType, DeviceMake = info.SupportedDevices[0].Make, DeviceModel = info.SupportedDevices[0].Model, Enabled = true };
            settings(device);
            return Device.GetById(device.CommitChanges().Id);
        }

        /// <summary>Runs the job on the device connected through the device manager, deletes the device and returns the hex the stand-ins received.</summary>
        public string Run<T>(Device device, Action<T> job)
        {
            return Received(() =>
            {
                IConnectableDevice connectable = BusinessDomain.DeviceManager.ConnectDevice(device);
                try
                {
                    job((T)connectable);
                }
                finally
                {
                    BusinessDomain.DeviceManager.DisconnectDevice(connectable);
                    // Other tests of the database must not find this device as their default printer.
                    device.Delete();
                }
            });
        }

        /// <summary>Runs the job and returns the hex the stand-ins received meanwhile.</summary>
        public string Received(Action job)
        {
            lock (log)
                log.Clear();
            job();
            Thread.Sleep(300);
            lock (log)
                return (LastLog = log.ToString()) == null ? null : string.Join(" ", Regex.Matches(log.ToString(), @"<< ((?:[0-9A-F]{2} )+)").Cast<Match>().Select(m => m.Groups[1].Value.Trim()));
        }

        public static string Hex(string text)
        {
            return BitConverter.ToString(Encoding.ASCII.GetBytes(text)).Replace('-', ' ');
        }

        public void Dispose()
        {
            if (!server.HasExited)
                server.Kill();
        }
    }
}
