// Stand-in for the Android host (Mono.Android + support library v4): FragmentManager and
// FragmentTransaction. A committed transaction runs on the UI thread (or at once with
// ExecutePendingTransactions): added fragments get their lifecycle up to the activity's state and
// their view is put into the container view; removed ones are taken down.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.App;

[Register ("android/support/v4/app/FragmentManager", DoNotGenerateAcw = true)]
public class FragmentManager : Java.Lang.Object
{
	readonly FragmentActivity activity;
	readonly List<Fragment> added = new List<Fragment> ();
	readonly Queue<FragmentTransaction> pending = new Queue<FragmentTransaction> ();
	readonly Stack<FragmentTransaction> backStack = new Stack<FragmentTransaction> ();
	bool executeQueued;

	internal FragmentManager (FragmentActivity activity) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		this.activity = activity;
	}

	/// <summary>The fragments added, in order.</summary>
	public IList<Fragment> Fragments => added.ToList ();

	public FragmentTransaction BeginTransaction () => new FragmentTransaction (this);

	internal void Enqueue (FragmentTransaction transaction)
	{
		pending.Enqueue (transaction);
		if (executeQueued)
			return;
		executeQueued = true;
		Android.App.ActivityThread.Post (() => ExecutePendingTransactions ());
	}

	public bool ExecutePendingTransactions ()
	{
		executeQueued = false;
		var any = pending.Count > 0;
		while (pending.Count > 0) {
			var transaction = pending.Dequeue ();
			transaction.Run ();
			if (transaction.AddedToBackStack)
				backStack.Push (transaction);
		}
		return any;
	}

	/// <summary>The view the fragment's view goes into: the activity's view with the container id.</summary>
	ViewGroup? Container (int containerViewId)
	{
		// A missing container gives null here, so the view is left unplaced. The support library
		// throws IllegalArgumentException for a non-zero id that has no view.
		return containerViewId == 0 ? null : activity.FindViewById (containerViewId) as ViewGroup;
	}

	internal void Add (Fragment fragment, int containerViewId, string? tag, ViewGroup? container = null)
	{
		// A second add of the same fragment is ignored here; the support library throws
		// IllegalStateException.
		if (added.Contains (fragment))
			return;
		fragment.Id = containerViewId;
		fragment.Tag = tag;
		added.Add (fragment);
		fragment.PerformAttach (activity, this);
		fragment.PerformCreate (container ?? Container (containerViewId));
		MoveToActivityState (fragment);
		if (fragment.HasOptionsMenu)
			activity.InvalidateOptionsMenu ();
	}

	internal void Remove (Fragment fragment)
	{
		if (!added.Remove (fragment))
			return;
		fragment.PerformRemove ();
		if (fragment.HasOptionsMenu)
			activity.InvalidateOptionsMenu ();
	}

	internal void Replace (int containerViewId, Fragment fragment, string? tag)
	{
		foreach (var old in added.Where (f => f.Id == containerViewId && f != fragment).ToList ())
			Remove (old);
		Add (fragment, containerViewId, tag);
	}

	void MoveToActivityState (Fragment fragment)
	{
		switch (activity.State) {
		case Android.App.ActivityState.Started:
		case Android.App.ActivityState.Paused:
			fragment.PerformStart ();
			break;
		case Android.App.ActivityState.Resumed:
			fragment.PerformStart ();
			fragment.PerformResume ();
			break;
		}
	}

	internal void DispatchState (FragmentState state)
	{
		foreach (var fragment in added.ToList ()) {
			switch (state) {
			case FragmentState.Started:
				fragment.PerformStart ();
				break;
			case FragmentState.Resumed:
				fragment.PerformStart ();
				fragment.PerformResume ();
				break;
			case FragmentState.Paused:
				fragment.PerformPause ();
				break;
			case FragmentState.Stopped:
				fragment.PerformStop ();
				break;
			case FragmentState.Destroyed:
				Remove (fragment);
				break;
			}
		}
	}
}

[Register ("android/support/v4/app/FragmentTransaction", DoNotGenerateAcw = true)]
public class FragmentTransaction : Java.Lang.Object
{
	readonly FragmentManager manager;
	readonly List<(char op, int container, Fragment fragment, string? tag)> ops = new List<(char, int, Fragment, string?)> ();
	readonly List<Fragment> replaced = new List<Fragment> ();
	bool committed;

	internal FragmentTransaction (FragmentManager manager) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		this.manager = manager;
	}

	internal bool AddedToBackStack { get; private set; }

	public FragmentTransaction Add (int containerViewId, Fragment fragment) => Op ('a', containerViewId, fragment, null);

	public FragmentTransaction Add (int containerViewId, Fragment fragment, string? tag) => Op ('a', containerViewId, fragment, tag);

	public FragmentTransaction Add (Fragment fragment, string? tag) => Op ('a', 0, fragment, tag);

	public FragmentTransaction Replace (int containerViewId, Fragment fragment) => Op ('r', containerViewId, fragment, null);

	public FragmentTransaction Replace (int containerViewId, Fragment fragment, string? tag) => Op ('r', containerViewId, fragment, tag);

	public FragmentTransaction Remove (Fragment fragment) => Op ('d', fragment.Id, fragment, null);

	/// <summary>
	/// Nothing is hidden or shown in this stub; the support library hides or shows the fragment's
	/// view.
	/// </summary>
	public FragmentTransaction Show (Fragment fragment) => this;

	public FragmentTransaction Hide (Fragment fragment) => this;

	public FragmentTransaction SetTransition (int transit) => this;

	public FragmentTransaction SetCustomAnimations (int enter, int exit) => this;

	public FragmentTransaction AddToBackStack (string? name)
	{
		AddedToBackStack = true;
		return this;
	}

	FragmentTransaction Op (char op, int container, Fragment fragment, string? tag)
	{
		ops.Add ((op, container, fragment, tag));
		return this;
	}

	public int Commit ()
	{
		if (committed)
			throw new InvalidOperationException ("commit already called");
		committed = true;
		manager.Enqueue (this);
		// Always 0 here. The support library returns the back stack entry id, or -1 when
		// AddToBackStack was not called.
		return 0;
	}

	public int CommitAllowingStateLoss () => Commit ();

	public void CommitNow ()
	{
		committed = true;
		Run ();
	}

	public void CommitNowAllowingStateLoss () => CommitNow ();

	internal void Run ()
	{
		foreach (var (op, container, fragment, tag) in ops) {
			switch (op) {
			case 'a':
				manager.Add (fragment, container, tag);
				break;
			case 'r':
				replaced.AddRange (manager.Fragments.Where (f => f.Id == container && f != fragment));
				manager.Replace (container, fragment, tag);
				break;
			case 'd':
				manager.Remove (fragment);
				break;
			}
		}
	}

	/// <summary>Undoes the transaction (back stack pop): added fragments go, replaced ones come back.</summary>
	internal void Reverse ()
	{
		foreach (var (op, container, fragment, tag) in Enumerable.Reverse (ops)) {
			if (op == 'a' || op == 'r')
				manager.Remove (fragment);
		}
		foreach (var fragment in replaced)
			manager.Add (fragment, fragment.Id, fragment.Tag);
	}
}
