// Stand-in for the Android host (Mono.Android): JavaCast, which views a Java object as another
// binding type. The object itself if it already is one; else the object behind the same handle
// wrapped in that type (its Invoker for an interface).
using Java.Interop;

namespace Android.Runtime;

public static class Extensions
{
	public static TResult? JavaCast<TResult> (this IJavaObject? instance) where TResult : class, IJavaObject
	{
		if (instance == null)
			return null;
		if (instance is TResult result)
			return result;
		if (instance.Handle == System.IntPtr.Zero || !(JniHandles.Get (instance.Handle) is JavaStandIn))
			throw new System.InvalidCastException ($"Unable to convert instance of type '{instance.GetType ().FullName}' to type '{typeof (TResult).FullName}'.");
		return Java.Lang.Object.GetObject<TResult> (instance.Handle, JniHandleOwnership.DoNotTransfer);
	}
}
