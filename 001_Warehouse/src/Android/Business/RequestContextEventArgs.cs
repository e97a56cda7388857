/*
 * Event arguments holding an Android Context that can be read and set.
 */
using System;
using Android.Content;

namespace Android.Business
{
	public class RequestContextEventArgs : EventArgs
	{
		private Context _context;

		public Context Context { get => _context; set => _context = value; }
	}
}
