/*
 * Event arguments holding a settable Action callback, exposed as OnGranted.
 */
using System;

namespace Android.Business
{
	public class RequestStoragePermissionsEventArgs : EventArgs
	{
		private Action _onGranted;

		public Action OnGranted { get => _onGranted; set => _onGranted = value; }
	}
}
