// Stand-in for the Android host (Mono.Android): android.view.View, a thing on screen. It keeps what
// the app sets (id, visibility, enabled, tag, layout params, background) so the host can show it,
// and raises Click/LongClick/Touch/FocusChange/KeyPress when the host acts on it (PerformClick …).
// Nothing is measured or drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;

namespace Android.Views;

[Register ("android/view/View", DoNotGenerateAcw = true)]
public partial class View : Java.Lang.Object
{
	public const int NoId = -1;

	Dictionary<int, Java.Lang.Object?>? keyedTags;
	bool enabled = true;

	public View (Context? context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		Context = context!;
	}

	protected View (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
		Context = Android.App.Application.Context;
	}

	public Context Context { get; }

	public virtual int Id { get; set; } = NoId;

	public IViewParent? Parent { get; internal set; }

	/// <summary>The topmost view of the tree this view is in.</summary>
	public View RootView {
		get {
			View view = this;
			while (view.Parent is View parent)
				view = parent;
			return view;
		}
	}

	/// <summary>Stand-in: the window whose content this view is in, if any.</summary>
	internal Window? AttachedWindow { get; set; }

	internal Window? FindWindow () => RootView.AttachedWindow;

	public virtual ViewStates Visibility { get; set; } = ViewStates.Visible;

	/// <summary>Visible, and so are all its parents.</summary>
	public bool IsShown {
		get {
			for (View? v = this; v != null; v = v.Parent as View)
				if (v.Visibility != ViewStates.Visible)
					return false;
			return true;
		}
	}

	public virtual bool Enabled {
		get => enabled;
		set => enabled = value;
	}

	public bool Clickable { get; set; }

	public virtual bool Focusable { get; set; }

	public bool FocusableInTouchMode { get; set; }

	public virtual bool Selected { get; set; }

	public virtual bool Activated { get; set; }

	public float Alpha { get; set; } = 1f;

	public string? ContentDescription { get; set; }

	public Java.Lang.Object? Tag { get; set; }

	public virtual ViewGroup.LayoutParams? LayoutParameters { get; set; }

	public virtual Drawable? Background { get; set; }

	/// <summary>Stand-in: the background colour last set (Color.ToArgb), or null.</summary>
	public int? BackgroundColorArgb { get; private set; }

	/// <summary>Stand-in: the drawable resource last set as background, or 0.</summary>
	public int BackgroundResource { get; private set; }
	public int Left { get; set; }
	public int Top { get; set; }
	public int Right { get; set; }
	public int Bottom { get; set; }
	public int Width => Right - Left;
	public int Height => Bottom - Top;
	public float TranslationX { get; set; }
	public float TranslationY { get; set; }
	public float GetX () => Left + TranslationX;
	public float GetY () => Top + TranslationY;

	public Java.Lang.Object? GetTag (int key)
	{
		return keyedTags != null && keyedTags.TryGetValue (key, out var value) ? value : null;
	}

	public void SetTag (int key, Java.Lang.Object? tag)
	{
		(keyedTags ??= new Dictionary<int, Java.Lang.Object?> ()) [key] = tag;
	}

	public void SetBackgroundColor (Color color)
	{
		BackgroundColorArgb = color.ToArgb ();
		BackgroundResource = 0;
	}

	public void SetBackgroundDrawable (Drawable? background)
	{
		Background = background;
	}

	// Finding views.

	public View? FindViewById (int id)
	{
		return id == NoId ? null : FindViewTraversal (id);
	}

	public T? FindViewById<T> (int id) where T : View
	{
		return (T?) FindViewById (id);
	}

	protected internal virtual View? FindViewTraversal (int id)
	{
		return Id == id ? this : null;
	}

	protected internal virtual View? FindViewWithTagTraversal (Java.Lang.Object? tag)
	{
		return tag != null && Equals (tag, Tag) ? this : null;
	}

	// UI thread.

	public bool Post (Action action)
	{
		Android.App.ActivityThread.Post (action);
		return true;
	}

	// Clicks.

	public event EventHandler? Click;

	public event EventHandler<LongClickEventArgs>? LongClick;

	public event EventHandler<TouchEventArgs>? Touch;

	public event EventHandler<FocusChangeEventArgs>? FocusChange;

	public event EventHandler<KeyEventArgs>? KeyPress;

	/// <summary>Stand-in: what a click does when the app set no click handler (a widget's own behaviour).</summary>
	internal Action? DefaultClick { get; set; }

	/// <summary>A tap: the click handlers (or the widget's own behaviour). False when nothing handles clicks.</summary>
	public virtual bool PerformClick ()
	{
		if (!Enabled)
			return false;
		OnPerformClick ();
		if (Click != null) {
			Click (this, EventArgs.Empty);
			return true;
		}
		if (DefaultClick != null) {
			DefaultClick ();
			return true;
		}
		return false;
	}

	/// <summary>Stand-in: the view's own reaction to a tap before the handlers (a check box toggles).</summary>
	private protected virtual void OnPerformClick ()
	{
	}

	/// <summary>A long press: the LongClick handlers; true when one handled it.</summary>
	public virtual bool PerformLongClick ()
	{
		if (!Enabled || LongClick == null)
			return false;
		var args = new LongClickEventArgs (true);
		LongClick (this, args);
		return args.Handled;
	}

	// Focus and keys.

	public bool IsFocused => FindWindow ()?.CurrentFocus == this;

	public virtual bool HasFocus {
		get {
			for (View? v = FindWindow ()?.CurrentFocus; v != null; v = v.Parent as View)
				if (v == this)
					return true;
			return false;
		}
	}

	/// <summary>Gives this view the input focus in its window (FocusChange is raised on the old and the new one).</summary>
	public bool RequestFocus ()
	{
		if (!Enabled || Visibility != ViewStates.Visible)
			return false;
		var window = FindWindow ();
		if (window == null)
			return false;
		window.SetFocus (this);
		return true;
	}

	public bool RequestFocus (FocusSearchDirection direction) => RequestFocus ();

	internal void RaiseFocusChange (bool hasFocus)
	{
		OnFocusChanged (hasFocus);
		FocusChange?.Invoke (this, new FocusChangeEventArgs (hasFocus));
	}

	private protected virtual void OnFocusChanged (bool gainFocus)
	{
	}

	/// <summary>A key for this view: its KeyPress handlers, then its own OnKeyDown/OnKeyUp.</summary>
	public virtual bool DispatchKeyEvent (KeyEvent e)
	{
		if (KeyPress != null) {
			var args = new KeyEventArgs (true, e.KeyCode, e);
			KeyPress (this, args);
			if (args.Handled)
				return true;
		}
		return e.Action == KeyEventActions.Down ? OnKeyDown (e.KeyCode, e) : OnKeyUp (e.KeyCode, e);
	}

	public virtual bool OnKeyDown ([GeneratedEnum] Keycode keyCode, KeyEvent? e) => false;

	public virtual bool OnKeyUp ([GeneratedEnum] Keycode keyCode, KeyEvent? e) => false;

	public override string ToString () => GetType ().Name + "{" + (Id == NoId ? "" : "#" + Id) + "}";

	public class LongClickEventArgs : EventArgs
	{
		public LongClickEventArgs (bool handled)
		{
			Handled = handled;
		}

		public bool Handled { get; set; }
	}

	public class TouchEventArgs : EventArgs
	{
		public TouchEventArgs (bool handled, MotionEvent e)
		{
			Handled = handled;
			Event = e;
		}

		public bool Handled { get; set; }

		public MotionEvent Event { get; }
	}

	public class FocusChangeEventArgs : EventArgs
	{
		public FocusChangeEventArgs (bool hasFocus)
		{
			HasFocus = hasFocus;
		}

		public bool HasFocus { get; }
	}

	public class KeyEventArgs : EventArgs
	{
		public KeyEventArgs (bool handled, Keycode keyCode, KeyEvent e)
		{
			Handled = handled;
			KeyCode = keyCode;
			Event = e;
		}

		public bool Handled { get; set; }

		public Keycode KeyCode { get; }

		public KeyEvent Event { get; }
	}
}

public enum ViewStates
{
	Visible = 0,
	Invisible = 4,
	Gone = 8,
}

public enum FocusSearchDirection
{
	Backward = 1,
	Forward = 2,
	Left = 17,
	Up = 33,
	Right = 66,
	Down = 130,
}

/// <summary>The parent of a view in the tree (a ViewGroup).</summary>
public interface IViewParent
{
	IViewParent? Parent { get; }
}

public interface IViewManager
{
	void AddView (View? view, ViewGroup.LayoutParams? @params);

	void RemoveView (View? view);
}
