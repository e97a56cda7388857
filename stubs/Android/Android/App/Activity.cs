// Stand-in for the Android host (Mono.Android): android.app.Activity, one screen. ActivityThread
// creates it from an Intent and drives its lifecycle on the UI thread; SetContentView builds the
// view tree through LayoutInflater's layout hook; the options menu is built from OnCreateOptionsMenu.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App;

[Register ("android/app/Activity", DoNotGenerateAcw = true)]
public class Activity : ContextThemeWrapper
{
	Window? window;
	MenuInflater? menuInflater;
	OptionsMenu? optionsMenu;
	string? title;
	bool finishing;

	public Activity ()
	{
		ActivityThread.Install ();
	}

	protected Activity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	/// <summary>The intent that started this activity (a later one given to OnNewIntent replaces it only if the app sets it).</summary>
	public virtual Intent? Intent { get; set; }

	public Application? Application { get; private set; }

	/// <summary>Stand-in: the activity that started this one for a result, if any.</summary>
	public Activity? Caller { get; private set; }

	/// <summary>Stand-in: the request code this activity was started with (-1 when no result is wanted).</summary>
	public int RequestCode { get; private set; } = -1;

	/// <summary>The component of the activity waiting for this one's result (null when started without StartActivityForResult).</summary>
	public ComponentName? CallingActivity => Caller == null ? null : new ComponentName (Caller.PackageName ?? string.Empty, Caller.GetType ().FullName!);

	public Result ResultCode { get; private set; } = Result.Canceled;

	public Intent? ResultData { get; private set; }

	public virtual bool IsFinishing => finishing;

	/// <summary>Stand-in: started with [Activity (NoHistory = true)]: it is finished when another activity covers it.</summary>
	public bool NoHistory => GetType ().GetCustomAttribute<ActivityAttribute> ()?.NoHistory == true;

	/// <summary>Stand-in: where the activity is in its lifecycle.</summary>
	public ActivityState State { get; private set; }

	public virtual Window Window => window ??= new Window (this);

	/// <summary>Stand-in: whether the title-bar spinner (SetProgressBarIndeterminateVisibility) is shown.</summary>
	public bool ProgressBarIndeterminateVisible { get; private set; }

	public void SetProgressBarIndeterminateVisibility (bool visible)
	{
		ProgressBarIndeterminateVisible = visible;
	}

	public virtual IWindowManager WindowManager => Window.WindowManager;

	public virtual MenuInflater MenuInflater => menuInflater ??= new MenuInflater (this);

	public virtual LayoutInflater LayoutInflater => Window.LayoutInflater;

	/// <summary>Stand-in: the options menu as last built (null before the first build).</summary>
	public IMenu? OptionsMenu => optionsMenu;

	public virtual View? CurrentFocus => Window.CurrentFocus;

	public virtual string? Title {
		get => title ?? GetType ().GetCustomAttribute<ActivityAttribute> ()?.Label;
		set {
			title = value;
			OnTitleChanged (value);
		}
	}

	public void SetTitle (int titleId)
	{
		Title = Resources?.GetString (titleId);
	}

	protected virtual void OnTitleChanged (string? title)
	{
	}

	internal void Attach (Application? application, Intent intent, Activity? caller, int requestCode)
	{
		Application = application;
		Intent = intent;
		Caller = caller;
		RequestCode = caller == null ? -1 : requestCode;
	}

	// Lifecycle callbacks (called by ActivityThread on the UI thread).

	protected virtual void OnCreate (Bundle? savedInstanceState)
	{
	}

	protected virtual void OnPostCreate (Bundle? savedInstanceState)
	{
	}

	protected virtual void OnStart ()
	{
	}

	protected virtual void OnRestart ()
	{
	}

	protected virtual void OnResume ()
	{
	}

	protected virtual void OnPostResume ()
	{
	}

	protected virtual void OnPause ()
	{
	}

	protected virtual void OnStop ()
	{
	}

	protected virtual void OnDestroy ()
	{
	}

	protected internal virtual void OnNewIntent (Intent? intent)
	{
	}

	protected virtual void OnSaveInstanceState (Bundle outState)
	{
	}

	protected virtual void OnRestoreInstanceState (Bundle savedInstanceState)
	{
	}

	protected virtual void OnActivityResult (int requestCode, [GeneratedEnum] Result resultCode, Intent? data)
	{
	}

	public virtual bool OnCreateOptionsMenu (IMenu menu)
	{
		return true;
	}

	public virtual bool OnPrepareOptionsMenu (IMenu menu)
	{
		return true;
	}

	public virtual bool OnOptionsItemSelected (IMenuItem item)
	{
		return false;
	}

	public virtual void OnBackPressed ()
	{
		Finish ();
	}

	public virtual bool OnKeyDown ([GeneratedEnum] Keycode keyCode, KeyEvent? e)
	{
		return false;
	}

	public virtual bool OnKeyUp ([GeneratedEnum] Keycode keyCode, KeyEvent? e)
	{
		if (keyCode == Keycode.Back) {
			OnBackPressed ();
			return true;
		}
		return false;
	}

	/// <summary>A key goes first to the focused view's KeyPress handlers, then to OnKeyDown/OnKeyUp.</summary>
	public virtual bool DispatchKeyEvent (KeyEvent? e)
	{
		if (e == null)
			return false;
		if (CurrentFocus is { } focused && focused.DispatchKeyEvent (e))
			return true;
		return e.Action == KeyEventActions.Down ? OnKeyDown (e.KeyCode, e) : OnKeyUp (e.KeyCode, e);
	}

	// Content.

	/// <summary>Builds the layout's view tree (LayoutInflater.InflateLayout) and shows it.</summary>
	public virtual void SetContentView (int layoutResID)
	{
		Window.SetContentView (LayoutInflater.InflateLayout (this, layoutResID));
	}

	public virtual void SetContentView (View? view)
	{
		Window.SetContentView (view);
	}

	public virtual void SetContentView (View? view, ViewGroup.LayoutParams? @params)
	{
		if (view != null && @params != null)
			view.LayoutParameters = @params;
		Window.SetContentView (view);
	}

	public virtual View? FindViewById (int id)
	{
		return Window.FindViewById (id);
	}

	public T? FindViewById<T> (int id) where T : View
	{
		return (T?) FindViewById (id);
	}

	// Threads.

	/// <summary>Runs the action on the UI thread: at once when called on it, else queued.</summary>
	public void RunOnUiThread (Action action)
	{
		if (ActivityThread.IsUiThread)
			action ();
		else
			ActivityThread.Post (action);
	}

	// Other activities.

	public override void StartActivity (Intent intent)
	{
		StartActivityForResult (intent, -1);
	}

	public override void StartActivity (Intent intent, Bundle? options)
	{
		StartActivityForResult (intent, -1);
	}

	public void StartActivity (Type type)
	{
		StartActivity (new Intent (this, type));
	}

	public virtual void StartActivityForResult (Intent? intent, int requestCode)
	{
		if (intent != null)
			ActivityThread.StartActivity (this, intent, requestCode);
	}

	public virtual void StartActivityForResult (Type activityType, int requestCode)
	{
		StartActivityForResult (new Intent (this, activityType), requestCode);
	}

	public void SetResult ([GeneratedEnum] Result resultCode)
	{
		ResultCode = resultCode;
		ResultData = null;
	}

	public void SetResult ([GeneratedEnum] Result resultCode, Intent? data)
	{
		ResultCode = resultCode;
		ResultData = data;
	}

	/// <summary>Closes this activity (after the current UI-thread work); the caller gets the result set by SetResult.</summary>
	public virtual void Finish ()
	{
		if (finishing)
			return;
		finishing = true;
		ActivityThread.Finish (this);
	}

	public bool IsDestroyed => State == ActivityState.Destroyed;

	/// <summary>Asks for permissions: the stand-in phone grants them all (answered on the UI thread, after the current work).</summary>
	public void RequestPermissions (string[] permissions, int requestCode)
	{
		var results = Array.ConvertAll (permissions, p => Android.Content.PM.Permission.Granted);
		ActivityThread.Post (() => OnRequestPermissionsResult (requestCode, permissions, results));
	}

	public virtual void OnRequestPermissionsResult (int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
	{
	}

	public void InvalidateOptionsMenu ()
	{
		if (optionsMenu != null)
			RunOnUiThread (BuildOptionsMenu);
	}

	// Driven by ActivityThread.

	internal void MarkFinishing () => finishing = true;

	internal void PerformCreate (Bundle? savedInstanceState)
	{
		State = ActivityState.Created;
		OnCreate (savedInstanceState);
		if (!finishing)
			OnPostCreate (savedInstanceState);
	}

	internal void PerformStart ()
	{
		State = ActivityState.Started;
		OnStart ();
		FragmentsStarted ();
	}

	internal void PerformRestart ()
	{
		if (State != ActivityState.Stopped)
			return;
		OnRestart ();
		PerformStart ();
	}

	internal void PerformResume (bool restart)
	{
		if (restart)
			PerformRestart ();
		State = ActivityState.Resumed;
		OnResume ();
		FragmentsResumed ();
		OnPostResume ();
		if (optionsMenu == null && !finishing)
			BuildOptionsMenu ();
	}

	internal void PerformPause ()
	{
		if (State != ActivityState.Resumed)
			return;
		State = ActivityState.Paused;
		OnPause ();
	}

	internal void PerformStop ()
	{
		if (State == ActivityState.Resumed)
			PerformPause ();
		if (State != ActivityState.Paused && State != ActivityState.Started)
			return;
		State = ActivityState.Stopped;
		OnStop ();
	}

	internal void PerformDestroy ()
	{
		PerformStop ();
		State = ActivityState.Destroyed;
		OnDestroy ();
		Dialog.CloseAllOf (this);
	}

	internal void DeliverResult (int requestCode, Result resultCode, Intent? data)
	{
		if (!DeliverResultToFragment (requestCode, resultCode, data))
			OnActivityResult (requestCode, resultCode, data);
	}

	/// <summary>Fragments (support library) hook in here: they get their own results and menu items.</summary>
	private protected virtual bool DeliverResultToFragment (int requestCode, Result resultCode, Intent? data) => false;

	private protected virtual void FragmentsStarted ()
	{
	}

	private protected virtual void FragmentsResumed ()
	{
	}

	private protected virtual void FragmentsCreateOptionsMenu (IMenu menu)
	{
	}

	private protected virtual bool FragmentsOptionsItemSelected (IMenuItem item) => false;

	void BuildOptionsMenu ()
	{
		var menu = optionsMenu ??= new OptionsMenu (this);
		menu.Clear ();
		var show = OnCreateOptionsMenu (menu);
		FragmentsCreateOptionsMenu (menu);
		if (show)
			OnPrepareOptionsMenu (menu);
		else
			menu.Clear ();
	}

	/// <summary>A tap on a menu item: the activity first, then its fragments.</summary>
	internal bool PerformOptionsItemSelected (IMenuItem item)
	{
		if (!item.IsEnabled || !item.IsVisible)
			return false;
		if (item is OptionsMenuItem stand && stand.RaiseClick ())
			return true;
		return OnOptionsItemSelected (item) || FragmentsOptionsItemSelected (item);
	}
}

/// <summary>Stand-in: the lifecycle states of an activity.</summary>
public enum ActivityState
{
	Initialized,
	Created,
	Started,
	Resumed,
	Paused,
	Stopped,
	Destroyed,
}
