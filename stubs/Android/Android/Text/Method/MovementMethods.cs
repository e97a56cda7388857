// Stand-in for the Android host (Mono.Android): android.text.method, how a TextView moves through and
// shows its text (scrolling, links, password dots). Kept as set; nothing is drawn.
using System;
using Android.Runtime;

namespace Android.Text.Method;

public interface IMovementMethod
{
}

public interface ITransformationMethod
{
}

[Register ("android/text/method/ScrollingMovementMethod", DoNotGenerateAcw = true)]
public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
{
	public ScrollingMovementMethod () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
	}

	public static IMovementMethod Instance { get; } = new ScrollingMovementMethod ();
}

[Register ("android/text/method/LinkMovementMethod", DoNotGenerateAcw = true)]
public class LinkMovementMethod : ScrollingMovementMethod
{
	public static new IMovementMethod Instance { get; } = new LinkMovementMethod ();
}

[Register ("android/text/method/PasswordTransformationMethod", DoNotGenerateAcw = true)]
public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
{
	public PasswordTransformationMethod () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
	}

	public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod ();
}
