// Stand-in for the Android host (Mono.Android): android.hardware.usb.UsbManager, the USB host. This
// phone has no USB devices attached: DeviceList is empty unless a device stand-in adds one through
// UsbManager.Attach (the hook for a loopback stand-in device).
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Hardware.Usb;

[Register ("android/hardware/usb/UsbManager", DoNotGenerateAcw = true)]
public class UsbManager : Java.Lang.Object
{
	public const string ExtraDevice = "device";

	static readonly Dictionary<string, (UsbDevice device, Func<UsbDevice, UsbDeviceConnection?> open)> attached = new Dictionary<string, (UsbDevice, Func<UsbDevice, UsbDeviceConnection?>)> ();

	internal UsbManager ()
	{
	}

	/// <summary>
	/// Stand-in: attaches a device (a loopback stand-in); open makes the connection OpenDevice
	/// returns for it.
	/// </summary>
	public static void Attach (UsbDevice device, Func<UsbDevice, UsbDeviceConnection?> open)
	{
		lock (attached)
			attached [device.DeviceName] = (device, open);
	}

	/// <summary>The attached devices by device name ("/dev/bus/usb/001/002").</summary>
	public IDictionary<string, UsbDevice> DeviceList {
		get {
			var list = new Dictionary<string, UsbDevice> ();
			lock (attached)
				foreach (var pair in attached)
					list [pair.Key] = pair.Value.device;
			return list;
		}
	}

	/// <summary>A connection to an attached device; null for a device that is not attached (as on Android when opening fails).</summary>
	public UsbDeviceConnection? OpenDevice (UsbDevice? device)
	{
		Func<UsbDevice, UsbDeviceConnection?>? open = null;
		lock (attached)
			if (device != null && attached.TryGetValue (device.DeviceName, out var entry))
				open = entry.open;
		return open?.Invoke (device!);
	}
}
