// Stand-in for the Android host (Mono.Android + support library v4): ContextCompat, the version-safe
// helpers for colours, drawables, permissions and foreground services.
using System;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;

namespace Android.Support.V4.Content;

public class ContextCompat : Java.Lang.Object
{
	protected ContextCompat () : base (IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer)
	{
	}

	/// <summary>The colour resource as an ARGB int.</summary>
	public static int GetColor (Context context, int id) => context.Resources.GetColor (id);

	public static Drawable? GetDrawable (Context context, int id) => context.Resources.GetDrawable (id);

	public static Permission CheckSelfPermission (Context context, string permission) => context.CheckSelfPermission (permission);

	public static void StartForegroundService (Context context, Intent intent) => context.StartForegroundService (intent);
}
