/*
 * Binds a Java engine interface with two read-only getters, one for device information and one for
 * the printer, each mapped to its Java getter.
 */
using System;
using Android.Runtime;

namespace Com.Dalvalin.Oaf.Apiv3
{
	/// <summary>
	/// Java instances that arrive without a managed peer are wrapped by the named invoker type.
	/// </summary>
	[global::Android.Runtime.Register ("com/dalvalin/oaf/apiv3/DeviceEngine", "", "Com.Dalvalin.Oaf.Apiv3.IDeviceEngineInvoker")]
	public interface IDeviceEngine : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable, IDisposable {
		global::Com.Dalvalin.Oaf.Apiv3.DeviceInfo? DeviceInfo {
			[global::Android.Runtime.Register ("getDeviceInfo", "()Lcom/dalvalin/oaf/apiv3/DeviceInfo;", "GetGetDeviceInfoHandler:Com.Dalvalin.Oaf.Apiv3.IDeviceEngineInvoker, Android.Hardware.Dalvalin")]
			get;
		}

		global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter? Printer {
			[global::Android.Runtime.Register ("getPrinter", "()Lcom/dalvalin/oaf/apiv3/device/printer/Printer;", "GetGetPrinterHandler:Com.Dalvalin.Oaf.Apiv3.IDeviceEngineInvoker, Android.Hardware.Dalvalin")]
			get;
		}
	}
}
