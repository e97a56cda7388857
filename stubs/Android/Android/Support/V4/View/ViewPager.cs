// Stand-in for the Android host (Mono.Android + support library v4): ViewPager and PagerAdapter, pages
// shown one at a time. After the adapter is set or its data changes, the pager (on the UI thread)
// drops pages the adapter reports gone (GetItemPosition = PositionNone) and instantiates the current
// page and its neighbours (OffscreenPageLimit). The host turns pages by setting CurrentItem.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.View;

[Register ("android/support/v4/view/PagerAdapter", DoNotGenerateAcw = true)]
public abstract class PagerAdapter : Java.Lang.Object
{
	public const int PositionUnchanged = -1;
	public const int PositionNone = -2;

	protected PagerAdapter () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
	}

	protected PagerAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	internal event EventHandler? DataSetChanged;

	public abstract int Count { get; }

	public virtual int GetItemPosition (Java.Lang.Object @object) => PositionUnchanged;

	public abstract Java.Lang.Object InstantiateItem (ViewGroup container, int position);

	public abstract void DestroyItem (ViewGroup container, int position, Java.Lang.Object @object);

	public abstract bool IsViewFromObject (Android.Views.View view, Java.Lang.Object @object);

	public virtual void NotifyDataSetChanged () => DataSetChanged?.Invoke (this, EventArgs.Empty);
}

[Register ("android/support/v4/view/ViewPager", DoNotGenerateAcw = true)]
public class ViewPager : ViewGroup
{
	PagerAdapter? adapter;
	int currentItem;
	bool layoutQueued;
	readonly Dictionary<int, Java.Lang.Object> pages = new Dictionary<int, Java.Lang.Object> ();

	public ViewPager (Context? context) : base (context)
	{
	}

	protected ViewPager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public event EventHandler<PageSelectedEventArgs>? PageSelected;

	public int OffscreenPageLimit { get; set; } = 1;

	/// <summary>Stand-in: the instantiated pages by position.</summary>
	public IReadOnlyDictionary<int, Java.Lang.Object> Pages => pages;

	public PagerAdapter? Adapter {
		get => adapter;
		set {
			if (adapter != null) {
				adapter.DataSetChanged -= OnDataSetChanged;
				foreach (var page in pages.ToList ())
					adapter.DestroyItem (this, page.Key, page.Value);
				pages.Clear ();
			}
			adapter = value;
			currentItem = 0;
			if (adapter != null)
				adapter.DataSetChanged += OnDataSetChanged;
			QueueLayout ();
		}
	}

	public int CurrentItem {
		get => currentItem;
		set => SetCurrentItem (value, true);
	}

	/// <summary>
	/// smoothScroll is ignored, and the page turns at once.
	/// </summary>
	public void SetCurrentItem (int item, bool smoothScroll)
	{
		var count = adapter?.Count ?? 0;
		item = Math.Max (0, Math.Min (item, count - 1));
		if (item == currentItem && pages.ContainsKey (item))
			return;
		var changed = item != currentItem;
		currentItem = item;
		Populate ();
		if (changed)
			PageSelected?.Invoke (this, new PageSelectedEventArgs (item));
	}

	void OnDataSetChanged (object? sender, EventArgs e)
	{
		if (adapter == null)
			return;
		var kept = new Dictionary<int, Java.Lang.Object> ();
		foreach (var page in pages) {
			var position = adapter.GetItemPosition (page.Value);
			if (position == PagerAdapter.PositionNone)
				adapter.DestroyItem (this, page.Key, page.Value);
			else
				kept [position == PagerAdapter.PositionUnchanged ? page.Key : position] = page.Value;
		}
		pages.Clear ();
		foreach (var page in kept)
			pages [page.Key] = page.Value;
		QueueLayout ();
	}

	void QueueLayout ()
	{
		if (layoutQueued)
			return;
		layoutQueued = true;
		Android.App.ActivityThread.Post (() => {
			layoutQueued = false;
			Populate ();
		});
	}

	/// <summary>Instantiates the current page and its neighbours; drops the pages farther away.</summary>
	public void Populate ()
	{
		if (adapter == null)
			return;
		var count = adapter.Count;
		if (currentItem >= count)
			currentItem = Math.Max (0, count - 1);
		foreach (var page in pages.ToList ())
			if (page.Key >= count || Math.Abs (page.Key - currentItem) > OffscreenPageLimit) {
				adapter.DestroyItem (this, page.Key, page.Value);
				pages.Remove (page.Key);
			}
		for (int i = Math.Max (0, currentItem - OffscreenPageLimit); i < count && i <= currentItem + OffscreenPageLimit; i++)
			if (!pages.ContainsKey (i))
				pages [i] = adapter.InstantiateItem (this, i);
		// Only the current page's view is shown and the others are Gone. The real ViewPager lays
		// out its pages side by side, off screen.
		foreach (var child in Children)
			child.Visibility = pages.TryGetValue (currentItem, out var current) && adapter.IsViewFromObject (child, current) ? ViewStates.Visible : ViewStates.Gone;
	}

	public class PageSelectedEventArgs : EventArgs
	{
		public PageSelectedEventArgs (int position)
		{
			Position = position;
		}

		public int Position { get; }
	}
}
