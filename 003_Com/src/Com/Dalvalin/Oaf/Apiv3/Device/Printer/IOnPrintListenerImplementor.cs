/*
 * Adapts a C# event handler to the Java listener interface. The constructor creates the matching
 * Java object, and each Java callback to OnPrintResult raises Handler with the stored sender and
 * the int result wrapped in PrintEventArgs.
 */
using System;
using Android.Runtime;

namespace Com.Dalvalin.Oaf.Apiv3.Device.Printer
{
	public class PrintEventArgs : global::System.EventArgs
	{
		public PrintEventArgs (int p0)
		{
			this.p0 = p0;
		}

		int p0;
		public int P0 {
			get { return p0; }
		}
	}

	[global::Android.Runtime.Register ("mono/com/dalvalin/oaf/apiv3/device/printer/OnPrintListenerImplementor")]
	internal sealed class IOnPrintListenerImplementor : global::Java.Lang.Object, IOnPrintListener {

		object sender;

		public IOnPrintListenerImplementor (object sender) :
			base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/dalvalin/oaf/apiv3/device/printer/OnPrintListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		public EventHandler<PrintEventArgs> Handler;

		public void OnPrintResult (int p0)
		{
			// Copied to a local so that a handler removed between the null check and the call
			// cannot cause a null dereference.
			var __h = Handler;
			if (__h != null)
				__h (sender, new PrintEventArgs (p0));
		}
		internal static bool __IsEmpty (IOnPrintListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
