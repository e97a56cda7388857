// Stand-in for the Android host (Mono.Android): android.view.inputmethod.InputMethodManager (the soft
// keyboard) and the editor action codes. There is no keyboard on screen: show/hide requests are
// answered and remembered in IsSoftInputShown.
using System;
using Android.OS;
using Android.Runtime;

namespace Android.Views.InputMethods;

[Register ("android/view/inputmethod/InputMethodManager", DoNotGenerateAcw = true)]
public sealed class InputMethodManager : Java.Lang.Object
{
	public static InputMethodManager Instance { get; } = new InputMethodManager ();

	InputMethodManager () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
	}

	public bool IsSoftInputShown { get; private set; }

	public bool IsActive => true;

	public bool ShowSoftInput (View? view, [GeneratedEnum] ShowFlags flags)
	{
		IsSoftInputShown = true;
		return true;
	}

	public bool HideSoftInputFromWindow (IBinder? windowToken, [GeneratedEnum] HideSoftInputFlags flags)
	{
		IsSoftInputShown = false;
		return true;
	}

	public void ToggleSoftInput ([GeneratedEnum] ShowFlags showFlags, [GeneratedEnum] HideSoftInputFlags hideFlags)
	{
		IsSoftInputShown = !IsSoftInputShown;
	}
}

[Flags]
public enum ShowFlags
{
	None = 0,
	Implicit = 1,
	Forced = 2,
}

[Flags]
public enum HideSoftInputFlags
{
	None = 0,
	ImplicitOnly = 1,
	NotAlways = 2,
}
