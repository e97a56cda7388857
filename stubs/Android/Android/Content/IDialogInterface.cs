// Stand-in for the Android host (Mono.Android): android.content.DialogInterface and its listeners and
// click arguments, as the dialogs (Android.App.Dialog, AlertDialog) use them. Written by the UI
// stand-in, since only dialogs use them.
using System;

namespace Android.Content;

public interface IDialogInterface
{
	void Cancel ();

	void Dismiss ();
}

public interface IDialogInterfaceOnClickListener
{
	void OnClick (IDialogInterface? dialog, int which);
}

/// <summary>The button values of DialogInterface (BUTTON_POSITIVE …); a list row is its position.</summary>
public enum DialogButtonType
{
	Positive = -1,
	Negative = -2,
	Neutral = -3,
}

/// <summary>A dialog button or list row was tapped: Which is a DialogButtonType value or the row.</summary>
public class DialogClickEventArgs : EventArgs
{
	public DialogClickEventArgs (int which)
	{
		Which = which;
	}

	public int Which { get; }
}
