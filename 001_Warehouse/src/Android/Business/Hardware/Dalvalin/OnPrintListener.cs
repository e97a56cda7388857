using Com.Dalvalin.Oaf.Apiv3.Device.Printer;
using Java.Lang;
using System;

namespace Android.Business.Hardware.Dalvalin
{
	/// <summary>
	/// Adapts the Dalvalin print callback to a .NET Action.
	/// </summary>
	public class OnPrintListener : Java.Lang.Object, IOnPrintListener
	{
		private readonly Action<int> m_handler;

		public OnPrintListener(Action<int> handler)
		{
			m_handler = handler;
		}

		/// <summary>
		/// The print result code is passed through unchanged. A null handler throws here.
		/// </summary>
		public void OnPrintResult(int p0) => m_handler(p0);
	}
}
