/*
 * Binds a Java operation-result callback, so that managed code can implement it and receive an
 * integer result code.
 */
using System;
using Android.Runtime;

namespace Com.Dalvalin.Oaf.Apiv3
{
	/// <summary>
	/// Callback interface for operating the result.
	/// </summary>
	[global::Android.Runtime.Register ("com/dalvalin/oaf/apiv3/OnAppOperatListener", "", "Com.Dalvalin.Oaf.Apiv3.IOnAppOperatListenerInvoker")]
	public interface IOnAppOperatListener : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable, IDisposable {
		/// <summary>
		/// GeneratedEnum marks p0 as an int that the binding kept in place of an enum type.
		/// </summary>
		[global::Android.Runtime.Register ("onOperatResult", "(I)V", "GetOnOperatResult_IHandler:Com.Dalvalin.Oaf.Apiv3.IOnAppOperatListenerInvoker, Android.Hardware.Dalvalin")]
		void OnOperatResult ([global::Android.Runtime.GeneratedEnum] int p0);
	}
}
