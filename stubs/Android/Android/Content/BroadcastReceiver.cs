// Stand-in for the Android host (Mono.Android): android.content.BroadcastReceiver, the managed
// receiver Context.SendBroadcast delivers matching intents to.
using System;
using Android.Runtime;

namespace Android.Content;

[Register ("android/content/BroadcastReceiver", DoNotGenerateAcw = true)]
public abstract class BroadcastReceiver : Java.Lang.Object
{
	protected BroadcastReceiver ()
	{
	}

	protected BroadcastReceiver (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public abstract void OnReceive (Context? context, Intent? intent);
}
