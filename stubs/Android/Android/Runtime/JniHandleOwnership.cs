// Stand-in for the Android host (Mono.Android): who releases a JNI handle passed to a call.
namespace Android.Runtime;

public enum JniHandleOwnership
{
	/// <summary>The caller keeps the handle; the callee takes its own reference if it needs one.</summary>
	DoNotTransfer = 0,
	/// <summary>The callee takes over (and releases) the local reference.</summary>
	TransferLocalRef = 1,
	/// <summary>The callee takes over (and releases) the global reference.</summary>
	TransferGlobalRef = 2,
}
