// Stand-in for the Android host (Mono.Android): android.view.Window, the window of an activity or
// dialog: its content view, the focused view and its flags.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Widget;

namespace Android.Views;

[Register ("android/view/Window", DoNotGenerateAcw = true)]
public class Window : Java.Lang.Object
{
	FrameLayout? decor;
	LayoutInflater? inflater;

	public Window (Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		Context = context;
	}

	public Context Context { get; }

	/// <summary>The window's root view; the content views are its children.</summary>
	public View DecorView => Decor;

	FrameLayout Decor {
		get {
			if (decor == null) {
				// The decor itself has the content id, so content views are its direct children;
				// in Android the content frame with that id lies inside the decor.
				decor = new FrameLayout (Context) { Id = global::Android.Resource.Id.Content };
				decor.AttachedWindow = this;
			}
			return decor;
		}
	}

	/// <summary>Stand-in: the view given to SetContentView (null before).</summary>
	public View? ContentView { get; private set; }

	public View? CurrentFocus { get; private set; }

	public WindowManagerFlags Flags { get; private set; }

	public int BackgroundDrawableResource { get; private set; }

	public ISet<WindowFeatures> Features { get; } = new HashSet<WindowFeatures> ();

	public LayoutInflater LayoutInflater => inflater ??= LayoutInflater.From (Context);

	public IWindowManager WindowManager => WindowManagerImpl.Default;

	public WindowManagerLayoutParams Attributes { get; } = new WindowManagerLayoutParams ();

	public void SetContentView (View? view)
	{
		Decor.RemoveAllViews ();
		SetFocus (null);
		ContentView = view;
		if (view != null)
			Decor.AddView (view);
		FocusFirst ();
	}

	public View? FindViewById (int id) => Decor.FindViewById (id);

	public T? FindViewById<T> (int id) where T : View => (T?) FindViewById (id);

	internal void SetFocus (View? view)
	{
		var old = CurrentFocus;
		if (old == view)
			return;
		CurrentFocus = view;
		old?.RaiseFocusChange (false);
		view?.RaiseFocusChange (true);
	}

	/// <summary>As Android: the first focusable view (an edit box) takes the focus when the content is set.</summary>
	void FocusFirst ()
	{
		var first = FirstFocusable (Decor);
		if (first != null)
			SetFocus (first);
	}

	static View? FirstFocusable (View view)
	{
		if (view.Visibility != ViewStates.Visible || !view.Enabled)
			return null;
		if (view.Focusable && view.FocusableInTouchMode)
			return view;
		if (view is ViewGroup group)
			foreach (var child in group.Children) {
				var found = FirstFocusable (child);
				if (found != null)
					return found;
			}
		return null;
	}

	/// <summary>
	/// Kept apart from Attributes.Flags, which stays unchanged; in Android these are the same
	/// window attributes.
	/// </summary>
	public void AddFlags ([GeneratedEnum] WindowManagerFlags flags) => Flags |= flags;

	public void SetFlags ([GeneratedEnum] WindowManagerFlags flags, [GeneratedEnum] WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);

	public bool RequestFeature ([GeneratedEnum] WindowFeatures featureId) => Features.Add (featureId);

	public void SetBackgroundDrawableResource (int resId) => BackgroundDrawableResource = resId;

	/// <summary>
	/// The drawable is dropped; Android sets it as the decor view's background.
	/// </summary>
	public void SetBackgroundDrawable (Drawable? drawable)
	{
	}

	public void SetTitle (string? title) => Attributes.Title = title;
}

[Register ("android/view/WindowManager$LayoutParams", DoNotGenerateAcw = true)]
public class WindowManagerLayoutParams : ViewGroup.LayoutParams
{
	public WindowManagerLayoutParams () : base (MatchParent, MatchParent)
	{
	}

	public WindowManagerFlags Flags { get; set; }

	public SoftInput SoftInputMode { get; set; }

	public string? Title { get; set; }

	public float ScreenBrightness { get; set; } = -1f;
}

[Flags]
public enum WindowManagerFlags
{
	AllowLockWhileScreenOn = 1,
	DimBehind = 2,
	NotFocusable = 8,
	NotTouchable = 16,
	KeepScreenOn = 128,
	LayoutInScreen = 256,
	Fullscreen = 1024,
	ForceNotFullscreen = 2048,
	Secure = 8192,
	ShowWhenLocked = 524288,
	TurnScreenOn = 2097152,
	DismissKeyguard = 4194304,
	TranslucentStatus = 67108864,
	TranslucentNavigation = 134217728,
}

public enum WindowFeatures
{
	OptionsPanel = 0,
	NoTitle = 1,
	Progress = 2,
	LeftIcon = 3,
	RightIcon = 4,
	IndeterminateProgress = 5,
	ContextMenu = 6,
	CustomTitle = 7,
	ActionBar = 8,
	ActionBarOverlay = 9,
	ActionModeOverlay = 10,
}

/// <summary>The soft keyboard mode of a window ([Activity (WindowSoftInputMode = …)]).</summary>
[Flags]
public enum SoftInput
{
	StateUnspecified = 0,
	StateUnchanged = 1,
	StateHidden = 2,
	StateAlwaysHidden = 3,
	StateVisible = 4,
	StateAlwaysVisible = 5,
	AdjustUnspecified = 0,
	AdjustResize = 16,
	AdjustPan = 32,
	AdjustNothing = 48,
}

/// <summary>android.view.WindowManager: the screen the windows are on.</summary>
public interface IWindowManager : Android.Runtime.IJavaObject
{
	Display DefaultDisplay { get; }
}

/// <summary>Stand-in: the one window manager (a phone screen of DisplayWidth x DisplayHeight pixels).</summary>
[Register ("android/view/WindowManagerImpl", DoNotGenerateAcw = true)]
public sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
{
	public static WindowManagerImpl Default { get; } = new WindowManagerImpl ();

	WindowManagerImpl () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
	}

	public Display DefaultDisplay { get; } = new Display ();
}

/// <summary>android.view.Display: the phone's screen.</summary>
[Register ("android/view/Display", DoNotGenerateAcw = true)]
public class Display : Java.Lang.Object
{
	public Display () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
	}

	/// <summary>Stand-in: the screen size in pixels (the portrait phone of Resources.DisplayMetrics).</summary>
	public static int DisplayWidth { get; set; } = 480;

	public static int DisplayHeight { get; set; } = 800;

	public int Width => DisplayWidth;

	public int Height => DisplayHeight;

	public void GetSize (Android.Graphics.Point? outSize)
	{
		if (outSize == null)
			return;
		outSize.X = DisplayWidth;
		outSize.Y = DisplayHeight;
	}
}

[Flags]
public enum GravityFlags
{
	NoGravity = 0,
	CenterHorizontal = 1,
	Left = 3,
	Right = 5,
	CenterVertical = 16,
	Center = 17,
	Top = 48,
	Bottom = 80,
	FillVertical = 112,
	FillHorizontal = 7,
	Fill = 119,
	Start = 8388611,
	End = 8388613,
}

/// <summary>android.view.ContextThemeWrapper: a context with a theme (the base of Activity).</summary>
[Register ("android/view/ContextThemeWrapper", DoNotGenerateAcw = true)]
public class ContextThemeWrapper : ContextWrapper
{
	public ContextThemeWrapper ()
	{
	}

	public ContextThemeWrapper (Context? @base, int themeResId) : base (@base)
	{
		ThemeResId = themeResId;
	}

	protected ContextThemeWrapper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public int ThemeResId { get; private set; }

	public virtual void SetTheme (int resid) => ThemeResId = resid;
}
