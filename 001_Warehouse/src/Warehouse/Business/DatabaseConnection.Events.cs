using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;
using System.Data.Common;

namespace Warehouse.Business
{
	/// <summary>
	/// Event args for a Database Connection event
	/// </summary>
	public class DatabaseConnectedArgs : EventArgs
	{
		/// <summary>
		/// Starts false; a handler sets it true to ask that the connection be cancelled, and the
		/// raiser must check it after the handlers run.
		/// </summary>
		private bool cancelled;

		/// <summary>
		/// Constructor
		/// </summary>
		public DatabaseConnectedArgs()
		{
		}

		/// <summary>
		/// Allows cancellation of the connection event
		/// </summary>
		public bool Cancelled
		{
			get { return cancelled; }
			set { cancelled = value; }
		}
	}
}
