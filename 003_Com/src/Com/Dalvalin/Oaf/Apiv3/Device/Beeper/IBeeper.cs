using System;
using Android.Runtime;

namespace Com.Dalvalin.Oaf.Apiv3.Device.Beeper
{
	/// <summary>
	/// Device beep sound hearing prompt interface .This interface is used to control the device internal buzzer.
	/// </summary>
	[global::Android.Runtime.Register ("com/dalvalin/oaf/apiv3/device/beeper/Beeper", "", "Com.Dalvalin.Oaf.Apiv3.Device.Beeper.IBeeperInvoker")]
	public interface IBeeper : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable, IDisposable {
		/// <summary>
		/// The two overloads differ only in their JNI signature: "(I)V" takes one int marked as a
		/// generated enum.
		/// </summary>
		[global::Android.Runtime.Register ("beep", "(I)V", "GetBeep_IHandler:Com.Dalvalin.Oaf.Apiv3.Device.Beeper.IBeeperInvoker, Android.Hardware.Dalvalin")]
		void Beep ([global::Android.Runtime.GeneratedEnum] int p0);

		/// <summary>
		/// "(SS)V" takes two Java shorts, so each value must fit in -32768 to 32767.
		/// </summary>
		[global::Android.Runtime.Register ("beep", "(SS)V", "GetBeep_SSHandler:Com.Dalvalin.Oaf.Apiv3.Device.Beeper.IBeeperInvoker, Android.Hardware.Dalvalin")]
		void Beep (short p0, short p1);
	}
}
