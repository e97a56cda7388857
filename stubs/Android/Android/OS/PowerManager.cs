// Stand-in for the Android host (Mono.Android): android.os.PowerManager and its wake locks. There is
// no screen or CPU sleep to prevent; a wake lock counts its acquisitions, and releasing one that
// is not held throws, as on Android.
using System;
using Android.Runtime;

namespace Android.OS;

[Register ("android/os/PowerManager", DoNotGenerateAcw = true)]
public sealed class PowerManager : Java.Lang.Object
{
	internal PowerManager ()
	{
	}

	public WakeLock NewWakeLock (WakeLockFlags levelAndFlags, string? tag) => new WakeLock (levelAndFlags, tag);

	[Register ("android/os/PowerManager$WakeLock", DoNotGenerateAcw = true)]
	public sealed class WakeLock : Java.Lang.Object
	{
		int count;

		internal WakeLock (WakeLockFlags flags, string? tag)
		{
			Flags = flags;
			Tag = tag;
		}

		public WakeLockFlags Flags { get; }

		public string? Tag { get; }

		public void Acquire ()
		{
			lock (this)
				count++;
		}

		public void Acquire (long timeout) => Acquire ();

		public void Release ()
		{
			lock (this) {
				if (count == 0)
					throw new Java.Lang.RuntimeException ("WakeLock under-locked " + Tag);
				count--;
			}
		}
	}
}

[Flags]
public enum WakeLockFlags
{
	Partial = 1,
	ScreenDim = 6,
	ScreenBright = 10,
	Full = 26,
	ProximityScreenOff = 32,
	AcquireCausesWakeup = 0x10000000,
	OnAfterRelease = 0x20000000,
}
