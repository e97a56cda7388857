/*
 * Event data for a USB device connect request: a handler fills Success, false by default, and
 * UsbDevice, null until set.
 */
using Android.Hardware.Usb;
using System;

namespace Android.Business.Hardware
{
	public class RequestUsbDeviceConnectEventArgs : EventArgs
	{
		#region Constructors
		public RequestUsbDeviceConnectEventArgs() { }
		#endregion

		private bool success;

		public bool Success
		{
			get { return success; }
			set { success = value; }
		}

		private UsbDevice usbDevice;
		public UsbDevice UsbDevice
		{
			get
			{
				return usbDevice;
			}
			set
			{
				usbDevice = value;
			}
		}
	}
}
