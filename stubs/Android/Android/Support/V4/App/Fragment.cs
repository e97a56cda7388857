// Stand-in for the Android host (Mono.Android + support library v4): android.support.v4.app.Fragment,
// a part of a screen with its own view and lifecycle, hosted by a FragmentActivity through its
// FragmentManager. A fragment's StartActivityForResult result comes back to its OnActivityResult.
using System;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.App;

[Register ("android/support/v4/app/Fragment", DoNotGenerateAcw = true)]
public class Fragment : Java.Lang.Object
{
	bool hasOptionsMenu;

	public Fragment () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
	}

	protected Fragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public FragmentActivity? Activity { get; private set; }

	public Context? Context => Activity;

	/// <summary>
	/// An unattached fragment gets the application's Resources in this stub. The support library
	/// throws IllegalStateException instead.
	/// </summary>
	public Resources Resources => (Activity ?? Android.App.Application.Context).Resources;

	public FragmentManager? FragmentManager { get; internal set; }

	public Bundle? Arguments { get; set; }

	/// <summary>The view OnCreateView made (null before or without one).</summary>
	public Android.Views.View? View { get; private set; }

	public int Id { get; internal set; }

	public string? Tag { get; internal set; }

	public bool IsAdded => Activity != null && !IsRemoving;

	public bool IsRemoving { get; private set; }

	public bool IsVisible => IsAdded && View != null && View.Visibility == ViewStates.Visible;

	/// <summary>Stand-in: where the fragment is in its lifecycle.</summary>
	public FragmentState State { get; private set; }

	public bool HasOptionsMenu {
		get => hasOptionsMenu;
		set => SetHasOptionsMenu (value);
	}

	public void SetHasOptionsMenu (bool hasMenu)
	{
		if (hasOptionsMenu == hasMenu)
			return;
		hasOptionsMenu = hasMenu;
		if (IsAdded)
			Activity!.InvalidateOptionsMenu ();
	}

	public LayoutInflater LayoutInflater => LayoutInflater.From (Activity!);

	public string GetString (int resId) => Resources.GetString (resId);

	public FragmentActivity RequireActivity () => Activity ?? throw new InvalidOperationException ($"Fragment {this} not attached to an activity.");

	// Lifecycle callbacks.

	public virtual void OnAttach (Context context)
	{
	}

	public virtual void OnCreate (Bundle? savedInstanceState)
	{
	}

	public virtual Android.Views.View? OnCreateView (LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
	{
		return null;
	}

	public virtual void OnViewCreated (Android.Views.View view, Bundle? savedInstanceState)
	{
	}

	public virtual void OnActivityCreated (Bundle? savedInstanceState)
	{
	}

	public virtual void OnViewStateRestored (Bundle? savedInstanceState)
	{
	}

	public virtual void OnStart ()
	{
	}

	public virtual void OnResume ()
	{
	}

	public virtual void OnPause ()
	{
	}

	public virtual void OnStop ()
	{
	}

	public virtual void OnDestroyView ()
	{
	}

	public virtual void OnDestroy ()
	{
	}

	public virtual void OnDetach ()
	{
	}

	public virtual void OnSaveInstanceState (Bundle outState)
	{
	}

	public virtual void OnActivityResult (int requestCode, int resultCode, Intent? data)
	{
	}

	public virtual void OnCreateOptionsMenu (IMenu menu, MenuInflater inflater)
	{
	}

	public virtual void OnPrepareOptionsMenu (IMenu menu)
	{
	}

	public virtual bool OnOptionsItemSelected (IMenuItem item)
	{
		return false;
	}

	// Other activities.

	public void StartActivity (Intent? intent)
	{
		RequireActivity ().StartActivity (intent!);
	}

	/// <summary>Starts the activity; its result comes back to this fragment's OnActivityResult.</summary>
	public void StartActivityForResult (Intent? intent, int requestCode)
	{
		RequireActivity ().StartActivityFromFragment (this, intent, requestCode);
	}

	// Driven by the FragmentManager.

	internal void PerformAttach (FragmentActivity activity, FragmentManager manager)
	{
		Activity = activity;
		FragmentManager = manager;
		IsRemoving = false;
		OnAttach (activity);
	}

	internal void PerformCreate (ViewGroup? container)
	{
		State = FragmentState.Created;
		// savedInstanceState is always null in this stub. Android passes the saved Bundle when it
		// re-creates a fragment.
		OnCreate (null);
		var view = OnCreateView (LayoutInflater, container, null);
		View = view;
		if (view != null) {
			if (container != null && view.Parent == null)
				container.AddView (view);
			OnViewCreated (view, null);
		}
		OnActivityCreated (null);
		OnViewStateRestored (null);
		State = FragmentState.ActivityCreated;
	}

	internal void PerformStart ()
	{
		if (State != FragmentState.ActivityCreated && State != FragmentState.Stopped)
			return;
		State = FragmentState.Started;
		OnStart ();
	}

	internal void PerformResume ()
	{
		if (State != FragmentState.Started && State != FragmentState.Paused)
			return;
		State = FragmentState.Resumed;
		OnResume ();
	}

	internal void PerformPause ()
	{
		if (State != FragmentState.Resumed)
			return;
		State = FragmentState.Paused;
		OnPause ();
	}

	internal void PerformStop ()
	{
		PerformPause ();
		if (State != FragmentState.Started && State != FragmentState.Paused)
			return;
		State = FragmentState.Stopped;
		OnStop ();
	}

	internal void PerformRemove ()
	{
		IsRemoving = true;
		PerformStop ();
		if (View != null) {
			OnDestroyView ();
			(View.Parent as ViewGroup)?.RemoveView (View);
			View = null;
		}
		State = FragmentState.Destroyed;
		OnDestroy ();
		OnDetach ();
		Activity = null;
	}
}

/// <summary>Stand-in: the lifecycle states of a fragment.</summary>
public enum FragmentState
{
	Initialized,
	Created,
	ActivityCreated,
	Started,
	Resumed,
	Paused,
	Stopped,
	Destroyed,
}
