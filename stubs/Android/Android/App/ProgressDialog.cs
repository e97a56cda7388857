// Stand-in for the Android host (Mono.Android): android.app.ProgressDialog, a "please wait" dialog
// with a message and a spinner or a bar.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.App;

[Register ("android/app/ProgressDialog", DoNotGenerateAcw = true)]
public class ProgressDialog : AlertDialog
{
	public ProgressDialog (Context context) : base (context)
	{
	}

	public ProgressDialog (Context context, int theme) : base (context, theme)
	{
	}

	protected ProgressDialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	/// <summary>
	/// The style is only stored; no spinner or bar is drawn, unlike Android's dialog.
	/// </summary>
	public ProgressDialogStyle Style { get; private set; }

	public bool Indeterminate { get; set; } = true;

	public int Max { get; set; } = 100;

	public int Progress { get; set; }

	public void SetProgressStyle (ProgressDialogStyle style)
	{
		Style = style;
	}

	public static ProgressDialog Show (Context context, string? title, string? message)
	{
		return Show (context, title, message, true, false);
	}

	public static ProgressDialog Show (Context context, string? title, string? message, bool indeterminate, bool cancelable)
	{
		var dialog = new ProgressDialog (context);
		dialog.SetTitle (title);
		dialog.SetMessage (message);
		dialog.Indeterminate = indeterminate;
		dialog.SetCancelable (cancelable);
		dialog.Show ();
		return dialog;
	}
}

public enum ProgressDialogStyle
{
	Spinner = 0,
	Horizontal = 1,
}
