// Stand-in for the Android host (Mono.Android): android.app.Application, the app's process-wide
// context. ActivityThread.CreateApplication makes the [Application] class and calls OnCreate on the
// UI thread; Application.Context is that object.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.App;

[Register ("android/app/Application", DoNotGenerateAcw = true)]
public class Application : ContextWrapper
{
	static Application? current;

	public Application ()
	{
		Attach ();
	}

	protected Application (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
		Attach ();
	}

	void Attach ()
	{
		ActivityThread.Install ();
		current = this;
		Context.HostApplication ??= this;
	}

	/// <summary>The application's context (Xamarin's Application.Context): the application object.</summary>
	public static Context Context => Content.Context.HostApplication ?? current ?? new Application ();

	public virtual void OnCreate ()
	{
	}
}
