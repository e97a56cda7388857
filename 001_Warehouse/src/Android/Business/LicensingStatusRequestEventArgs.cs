/*
 * Event data whose HasLicense flag, false until a handler sets it, answers a licensing-status
 * request.
 */
using System;

namespace Android.Business
{
	public class LicensingStatusRequestEventArgs : EventArgs
	{
		#region Constructors
		public LicensingStatusRequestEventArgs() { }
		#endregion


		private bool hasLicense;
		public bool HasLicense { get { return hasLicense; } set { hasLicense = value; } }
	}
}
