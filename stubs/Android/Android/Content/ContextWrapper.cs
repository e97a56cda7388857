// Stand-in for the Android host (Mono.Android): android.content.ContextWrapper, the base of Activity,
// Application and Service. Everything a Context does comes from the stand-in Context itself (one
// app, one process), so the wrapper only keeps the base context it was given.
using System;
using Android.Runtime;

namespace Android.Content;

[Register ("android/content/ContextWrapper", DoNotGenerateAcw = true)]
public class ContextWrapper : Context
{
	Context? baseContext;

	public ContextWrapper ()
	{
	}

	public ContextWrapper (Context? @base)
	{
		baseContext = @base;
	}

	protected ContextWrapper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public virtual Context? BaseContext => baseContext;

	protected virtual void AttachBaseContext (Context? @base)
	{
		if (baseContext != null)
			throw new InvalidOperationException ("Base context already set");
		baseContext = @base;
	}
}
