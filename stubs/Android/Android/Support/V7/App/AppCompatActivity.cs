// Stand-in for the Android host (Mono.Android + support library v7): AppCompatActivity (an activity with
// an action bar: title, subtitle, up button, shown/hidden) and ActionBar.
using System;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;

namespace Android.Support.V7.App;

[Register ("android/support/v7/app/AppCompatActivity", DoNotGenerateAcw = true)]
public class AppCompatActivity : FragmentActivity
{
	ActionBar? actionBar;

	public AppCompatActivity ()
	{
	}

	protected AppCompatActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public ActionBar SupportActionBar => actionBar ??= new ActionBar (this);

	protected override void OnTitleChanged (string? title)
	{
		base.OnTitleChanged (title);
		actionBar?.SetTitleFromActivity (title);
	}
}

[Register ("android/support/v7/app/ActionBar", DoNotGenerateAcw = true)]
public class ActionBar : Java.Lang.Object
{
	readonly Android.App.Activity activity;
	string? title;

	internal ActionBar (Android.App.Activity activity) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		this.activity = activity;
	}

	public string? Title {
		get => title ?? activity.Title;
		set => title = value;
	}

	internal void SetTitleFromActivity (string? value) => title = value;

	public void SetTitle (int resId) => Title = activity.GetString (resId);

	public string? Subtitle { get; set; }

	public bool IsShowing { get; private set; } = true;

	/// <summary>Stand-in: the up ("home") button is shown; a tap on it is the menu item Android.Resource.Id.Home.</summary>
	public bool DisplayHomeAsUp { get; private set; }

	public bool HomeButtonEnabled { get; private set; }

	public void Show () => IsShowing = true;

	public void Hide () => IsShowing = false;

	public void SetDisplayHomeAsUpEnabled (bool showHomeAsUp) => DisplayHomeAsUp = showHomeAsUp;

	public void SetHomeButtonEnabled (bool enabled) => HomeButtonEnabled = enabled;

	public void SetIcon (int resId)
	{
	}
}
