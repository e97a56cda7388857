/*
 * Binds a Java print-result callback interface, so that managed code can implement it and receive
 * an integer result from the Java side.
 */
using System;
using Android.Runtime;

namespace Com.Dalvalin.Oaf.Apiv3.Device.Printer
{
	/// <summary>
	/// Callback interface for printer typography.
	/// </summary>
	[global::Android.Runtime.Register ("com/dalvalin/oaf/apiv3/device/printer/OnPrintListener", "", "Com.Dalvalin.Oaf.Apiv3.Device.Printer.IOnPrintListenerInvoker")]
	public interface IOnPrintListener : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable, IDisposable {
		/// <summary>
		/// The JNI signature (I)V means one int argument and a void return.
		/// </summary>
		[global::Android.Runtime.Register ("onPrintResult", "(I)V", "GetOnPrintResult_IHandler:Com.Dalvalin.Oaf.Apiv3.Device.Printer.IOnPrintListenerInvoker, Android.Hardware.Dalvalin")]
		void OnPrintResult ([global::Android.Runtime.GeneratedEnum] int p0);
	}
}
