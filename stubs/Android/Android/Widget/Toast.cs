// Stand-in for the Android host (Mono.Android): android.widget.Toast, a short message. Shown toasts
// are recorded in Toast.Shown (oldest first) for the host to print.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget;

[Register ("android/widget/Toast", DoNotGenerateAcw = true)]
public class Toast : Java.Lang.Object
{
	static readonly object gate = new object ();
	static readonly List<Toast> shown = new List<Toast> ();

	public Toast (Context? context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		Context = context;
	}

	public Context? Context { get; }

	public string? Text { get; private set; }

	public ToastLength Duration { get; set; }

	public View? View { get; set; }

	public DateTime ShownAt { get; private set; }

	/// <summary>Stand-in: every toast shown so far, oldest first.</summary>
	public static IReadOnlyList<Toast> Shown {
		get {
			lock (gate)
				return shown.ToArray ();
		}
	}

	public static Toast MakeText (Context? context, string? text, [GeneratedEnum] ToastLength duration)
	{
		return new Toast (context) { Text = text, Duration = duration };
	}

	public static Toast MakeText (Context? context, int resId, [GeneratedEnum] ToastLength duration)
	{
		return MakeText (context, context?.GetString (resId), duration);
	}

	public static Toast MakeText (Context? context, Java.Lang.ICharSequence? text, [GeneratedEnum] ToastLength duration)
	{
		return MakeText (context, text?.ToString (), duration);
	}

	public void SetText (string? text) => Text = text;

	public void SetText (int resId) => Text = Context?.GetString (resId);

	public void Show ()
	{
		ShownAt = DateTime.Now;
		lock (gate)
			shown.Add (this);
	}

	/// <summary>
	/// Does nothing here; on Android, Cancel hides a toast being shown or drops one still queued.
	/// </summary>
	public void Cancel ()
	{
	}

	public override string ToString () => Text ?? string.Empty;
}

public enum ToastLength
{
	Short = 0,
	Long = 1,
}
