// Stand-in for the Android host (Mono.Android + support library v4): FragmentActivity, an activity that
// hosts support fragments (SupportFragmentManager): they follow its lifecycle, add to its options menu
// and get their own activity results.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.App;

[Register ("android/support/v4/app/FragmentActivity", DoNotGenerateAcw = true)]
public class FragmentActivity : Android.App.Activity
{
	FragmentManager? fragments;
	readonly Dictionary<int, Fragment> resultFragments = new Dictionary<int, Fragment> ();
	int nextRequestIndex;

	public FragmentActivity ()
	{
	}

	protected FragmentActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public virtual FragmentManager SupportFragmentManager => fragments ??= new FragmentManager (this);

	internal void StartActivityFromFragment (Fragment fragment, Intent? intent, int requestCode)
	{
		// Any negative code starts without a result here. The support library does this only for
		// -1 and throws for other codes that use bits above the lower 16.
		if (requestCode < 0) {
			StartActivityForResult (intent, -1);
			return;
		}
		if ((requestCode & ~0xffff) != 0)
			throw new ArgumentException ("Can only use lower 16 bits for requestCode");
		var index = ++nextRequestIndex & 0x7fff;
		resultFragments [index] = fragment;
		StartActivityForResult (intent, (index << 16) + requestCode);
	}

	private protected override bool DeliverResultToFragment (int requestCode, Android.App.Result resultCode, Intent? data)
	{
		var index = requestCode >> 16;
		if (index == 0)
			return false;
		if (resultFragments.TryGetValue (index, out var fragment)) {
			resultFragments.Remove (index);
			if (fragment.IsAdded)
				fragment.OnActivityResult (requestCode & 0xffff, (int) resultCode, data);
		}
		return true;
	}

	private protected override void FragmentsStarted ()
	{
		fragments?.ExecutePendingTransactions ();
		fragments?.DispatchState (FragmentState.Started);
	}

	private protected override void FragmentsResumed ()
	{
		fragments?.ExecutePendingTransactions ();
		fragments?.DispatchState (FragmentState.Resumed);
	}

	private protected override void FragmentsCreateOptionsMenu (IMenu menu)
	{
		if (fragments == null)
			return;
		foreach (var fragment in fragments.Fragments)
			if (fragment.HasOptionsMenu && fragment.IsAdded) {
				fragment.OnCreateOptionsMenu (menu, MenuInflater);
				fragment.OnPrepareOptionsMenu (menu);
			}
	}

	private protected override bool FragmentsOptionsItemSelected (IMenuItem item)
	{
		if (fragments == null)
			return false;
		foreach (var fragment in fragments.Fragments)
			if (fragment.HasOptionsMenu && fragment.IsAdded && fragment.OnOptionsItemSelected (item))
				return true;
		return false;
	}

	protected override void OnPause ()
	{
		base.OnPause ();
		fragments?.DispatchState (FragmentState.Paused);
	}

	protected override void OnStop ()
	{
		base.OnStop ();
		fragments?.DispatchState (FragmentState.Stopped);
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		fragments?.DispatchState (FragmentState.Destroyed);
	}

	protected override void OnSaveInstanceState (Bundle outState)
	{
		base.OnSaveInstanceState (outState);
		if (fragments != null)
			foreach (var fragment in fragments.Fragments)
				fragment.OnSaveInstanceState (outState);
	}
}
