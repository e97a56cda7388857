/*
 * Event arguments holding an Android Activity that can be read and set.
 */
using System;
using Android.App;

namespace Android.Business
{
	public class RequestCurrentActivityEventArgs : EventArgs
	{
		private Activity _activity;

		public Activity Activity { get => _activity; set => _activity = value; }
	}
}
