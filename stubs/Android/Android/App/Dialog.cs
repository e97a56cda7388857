// Stand-in for the Android host (Mono.Android): android.app.Dialog, a small window over an activity.
// Show/Dismiss run on the UI thread; the dialogs on screen are kept in Dialog.OpenDialogs (the last
// one is on top) for the host to show and press.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App;

[Register ("android/app/Dialog", DoNotGenerateAcw = true)]
public class Dialog : Java.Lang.Object, IDialogInterface
{
	static readonly object gate = new object ();
	static readonly List<Dialog> open = new List<Dialog> ();
	Window? window;
	bool created;

	public Dialog (Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		Context = context;
	}

	public Dialog (Context context, int themeResId) : this (context)
	{
	}

	protected Dialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
		Context = Application.Context;
	}

	/// <summary>Stand-in: the dialogs on screen, oldest first.</summary>
	public static IReadOnlyList<Dialog> OpenDialogs {
		get {
			lock (gate)
				return open.ToArray ();
		}
	}

	public Context Context { get; }

	/// <summary>The activity the dialog belongs to (its context), if it is one.</summary>
	public Activity? OwnerActivity { get; set; }

	public virtual Window? Window => window ??= new Window (Context);

	public LayoutInflater LayoutInflater => Window!.LayoutInflater;

	public bool IsShowing { get; private set; }

	public bool Cancelable { get; private set; } = true;

	public bool CanceledOnTouchOutside { get; private set; } = true;

	public virtual string? Title { get; private set; }

	public event EventHandler? ShowEvent;

	public event EventHandler? DismissEvent;

	public event EventHandler? CancelEvent;

	public event EventHandler<DialogKeyEventArgs>? KeyPress;

	public virtual void SetTitle (string? title)
	{
		Title = title;
	}

	public virtual void SetTitle (int titleId)
	{
		SetTitle (Context.GetString (titleId));
	}

	public void SetCancelable (bool flag)
	{
		Cancelable = flag;
	}

	public void SetCanceledOnTouchOutside (bool cancel)
	{
		CanceledOnTouchOutside = cancel;
	}

	public void SetContentView (int layoutResID)
	{
		Window!.SetContentView (LayoutInflater.InflateLayout (Context, layoutResID));
	}

	public void SetContentView (View? view)
	{
		Window!.SetContentView (view);
	}

	public View? FindViewById (int id) => Window!.FindViewById (id);

	public T? FindViewById<T> (int id) where T : View => (T?) FindViewById (id);

	protected virtual void OnCreate (Bundle? savedInstanceState)
	{
	}

	protected virtual void OnStart ()
	{
	}

	protected virtual void OnStop ()
	{
	}

	/// <summary>Puts the dialog on screen (on the UI thread).</summary>
	public virtual void Show ()
	{
		OnUiThread (() => {
			if (IsShowing)
				return;
			if (!created) {
				created = true;
				OnCreate (null);
			}
			OwnerActivity ??= Context as Activity;
			IsShowing = true;
			lock (gate)
				open.Add (this);
			OnStart ();
			ShowEvent?.Invoke (this, EventArgs.Empty);
		});
	}

	/// <summary>Takes the dialog off screen (on the UI thread).</summary>
	public virtual void Dismiss ()
	{
		OnUiThread (() => {
			if (!IsShowing)
				return;
			IsShowing = false;
			lock (gate)
				open.Remove (this);
			OnStop ();
			DismissEvent?.Invoke (this, EventArgs.Empty);
		});
	}

	public void Hide ()
	{
		Dismiss ();
	}

	/// <summary>As the back key or a tap outside: the cancel handlers, then Dismiss.</summary>
	public virtual void Cancel ()
	{
		OnUiThread (() => {
			if (!IsShowing)
				return;
			CancelEvent?.Invoke (this, EventArgs.Empty);
			Dismiss ();
		});
	}

	/// <summary>Stand-in: a key sent to the dialog (its KeyPress handlers; Back cancels it).</summary>
	public bool DispatchKeyEvent (KeyEvent e)
	{
		var args = new DialogKeyEventArgs (false, e.KeyCode, e);
		KeyPress?.Invoke (this, args);
		if (!args.Handled && e.KeyCode == Keycode.Back && e.Action == KeyEventActions.Up && Cancelable) {
			Cancel ();
			return true;
		}
		return args.Handled;
	}

	internal static void CloseAllOf (Activity activity)
	{
		foreach (var dialog in OpenDialogs.Where (d => d.OwnerActivity == activity || d.Context == activity))
			dialog.Dismiss ();
	}

	internal static void OnUiThread (Action action)
	{
		if (ActivityThread.IsUiThread)
			action ();
		else
			ActivityThread.Post (action);
	}
}

/// <summary>A key pressed while a dialog is on screen.</summary>
public class DialogKeyEventArgs : EventArgs
{
	public DialogKeyEventArgs (bool handled, Keycode keyCode, KeyEvent e)
	{
		Handled = handled;
		KeyCode = keyCode;
		Event = e;
	}

	public bool Handled { get; set; }

	public Keycode KeyCode { get; }

	public KeyEvent Event { get; }
}
