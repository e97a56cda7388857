/*
 * Event data through which a handler hands back a UsbManager; the property stays null unless set.
 */
using Android.Hardware.Usb;
using System;

namespace Android.Business.Hardware
{
	public class RequestUsbManagerEventArgs : EventArgs
	{
		#region Constructors
		public RequestUsbManagerEventArgs() { }
		#endregion

		private UsbManager usbManager;
		public UsbManager UsbManager
		{
			get
			{
				return usbManager;
			}
			set
			{
				usbManager = value;
			}
		}
	}
}
