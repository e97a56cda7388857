/*
 * Event data whose Success flag, false by default, a handler sets to report a Bluetooth-enable
 * request.
 */
using System;

namespace Android.Business.Hardware
{
	public class RequestBluetoothEnableEventArgs : EventArgs
	{
		#region Constructors

		public RequestBluetoothEnableEventArgs() { }

		#endregion

		private bool success;

		public bool Success
		{
			get { return success; }
			set
			{
				success = value;
			}
		}
	}
}
