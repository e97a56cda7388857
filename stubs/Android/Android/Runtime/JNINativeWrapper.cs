// Stand-in for the Android host (Mono.Android): wraps the delegates Java calls back into managed
// code through. Without a Java VM nothing calls them, so the delegate is returned as it is.
using System;

namespace Android.Runtime;

public static class JNINativeWrapper
{
	public static Delegate CreateDelegate (Delegate dlg)
	{
		return dlg;
	}
}
