// Stand-in for the Android host (Mono.Android): the views that show an adapter's rows (AdapterView,
// AbsListView, ListView, AbsSpinner, Spinner) and AutoCompleteTextView. When the adapter
// is set or its data changes, a layout pass is queued on the UI thread: it calls GetView for the rows
// (up to AdapterView.MaxRowsShown) and keeps them as the view's children, and a Spinner reports a
// changed selection through ItemSelected (also the first one, as Android does). The host taps a row
// with PerformItemClick (position) / PerformItemLongClick (position).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget;

[Register ("android/widget/AdapterView", DoNotGenerateAcw = true)]
public abstract class AdapterView : ViewGroup
{
	public const int InvalidPosition = -1;
	public const long InvalidRowId = long.MinValue;

	/// <summary>Stand-in: how many rows a layout pass builds (a screenful and more).</summary>
	public static int MaxRowsShown { get; set; } = 100;

	IAdapter? rawAdapter;
	bool layoutQueued;
	int selectedPosition = InvalidPosition;
	int notifiedPosition = InvalidPosition;
	readonly List<View> rows = new List<View> ();

	protected AdapterView (Context? context) : base (context)
	{
	}

	protected AdapterView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public event EventHandler<ItemClickEventArgs>? ItemClick;

	public event EventHandler<ItemLongClickEventArgs>? ItemLongClick;

	public event EventHandler<ItemSelectedEventArgs>? ItemSelected;

	public event EventHandler<NothingSelectedEventArgs>? NothingSelected;

	/// <summary>Stand-in: the row views of the last layout pass (position order, from 0).</summary>
	public IReadOnlyList<View> RowViews => rows.AsReadOnly ();

	public View? EmptyView { get; set; }

	public int Count => rawAdapter?.Count ?? 0;

	public IAdapter? RawAdapter => rawAdapter;

	private protected void SetRawAdapter (IAdapter? adapter)
	{
		if (rawAdapter is BaseAdapter old)
			old.DataSetChanged -= OnDataSetChanged;
		rawAdapter = adapter;
		if (adapter is BaseAdapter now)
			now.DataSetChanged += OnDataSetChanged;
		notifiedPosition = InvalidPosition;
		OnAdapterSet ();
		RequestLayoutPass ();
	}

	private protected virtual void OnAdapterSet ()
	{
	}

	void OnDataSetChanged (object? sender, EventArgs e)
	{
		OnDataChanged ();
		RequestLayoutPass ();
	}

	private protected virtual void OnDataChanged ()
	{
	}

	/// <summary>Queues a layout pass on the UI thread (once until it runs).</summary>
	private protected void RequestLayoutPass ()
	{
		if (layoutQueued)
			return;
		layoutQueued = true;
		Android.App.ActivityThread.Post (() => {
			layoutQueued = false;
			LayoutRows ();
		});
	}

	/// <summary>Stand-in: builds the rows now (GetView for each shown position) and reports a changed selection.</summary>
	public void LayoutRows ()
	{
		var adapter = rawAdapter;
		RemoveAllViews ();
		rows.Clear ();
		var count = adapter?.Count ?? 0;
		for (int i = 0; i < count && i < RowsToShow (count); i++) {
			var row = BuildRow (adapter!, i);
			if (row == null)
				continue;
			if (row.Parent is ViewGroup parent)
				parent.RemoveView (row);
			rows.Add (row);
			AddView (row);
		}
		if (EmptyView != null)
			EmptyView.Visibility = count == 0 ? ViewStates.Visible : ViewStates.Gone;
		AfterLayout ();
		CheckSelectionChanged ();
	}

	private protected virtual int RowsToShow (int count) => MaxRowsShown;

	private protected virtual void AfterLayout ()
	{
	}

	private protected virtual View? BuildRow (IAdapter adapter, int position) => adapter.GetView (position, null, this);

	/// <summary>The row view at the position (built by the adapter if it is not shown).</summary>
	public View? GetRowView (int position)
	{
		if (position >= 0 && position < rows.Count)
			return rows [position];
		return rawAdapter == null || position < 0 || position >= rawAdapter.Count ? null : rawAdapter.GetView (position, null, this);
	}

	public long GetItemIdAtPosition (int position) => rawAdapter == null || position < 0 || position >= rawAdapter.Count ? InvalidRowId : rawAdapter.GetItemId (position);

	// Selection (spinners; a list's selection is for keys only).

	public int SelectedItemPosition => selectedPosition;

	public long SelectedItemId => GetItemIdAtPosition (selectedPosition);

	public virtual View? SelectedView => selectedPosition < 0 ? null : GetRowView (selectedPosition);

	public virtual void SetSelection (int position)
	{
		selectedPosition = position >= 0 && position < Count ? position : (Count > 0 ? selectedPosition : InvalidPosition);
		RequestLayoutPass ();
	}

	private protected void SetSelectedPositionInternal (int position) => selectedPosition = position;

	void CheckSelectionChanged ()
	{
		if (!ReportsSelection || selectedPosition == notifiedPosition)
			return;
		notifiedPosition = selectedPosition;
		if (selectedPosition >= 0)
			ItemSelected?.Invoke (this, new ItemSelectedEventArgs (this, SelectedView, selectedPosition, SelectedItemId));
		else
			NothingSelected?.Invoke (this, new NothingSelectedEventArgs (this));
	}

	private protected virtual bool ReportsSelection => false;

	// Taps.

	/// <summary>A tap on a row: the ItemClick handlers. False when nobody listens.</summary>
	public virtual bool PerformItemClick (View? view, int position, long id)
	{
		OnItemTapped (position);
		if (ItemClick == null)
			return false;
		ItemClick (this, new ItemClickEventArgs (this, view, position, id));
		return true;
	}

	/// <summary>Stand-in: a tap on the row at the position (its view and id from the adapter).</summary>
	public bool PerformItemClick (int position)
	{
		if (position < 0 || position >= Count)
			throw new ArgumentOutOfRangeException (nameof (position), $"Row {position} of {Count}");
		return PerformItemClick (GetRowView (position), position, GetItemIdAtPosition (position));
	}

	/// <summary>Stand-in: a long press on the row at the position; true when a handler took it.</summary>
	public bool PerformItemLongClick (int position)
	{
		if (position < 0 || position >= Count)
			throw new ArgumentOutOfRangeException (nameof (position), $"Row {position} of {Count}");
		if (ItemLongClick == null)
			return false;
		var args = new ItemLongClickEventArgs (true, this, GetRowView (position), position, GetItemIdAtPosition (position));
		ItemLongClick (this, args);
		return args.Handled;
	}

	private protected virtual void OnItemTapped (int position)
	{
	}

	public class ItemClickEventArgs : EventArgs
	{
		public ItemClickEventArgs (AdapterView parent, View? view, int position, long id)
		{
			Parent = parent;
			View = view;
			Position = position;
			Id = id;
		}

		public AdapterView Parent { get; }
		public View? View { get; }
		public int Position { get; }
		public long Id { get; }
	}

	public class ItemLongClickEventArgs : EventArgs
	{
		public ItemLongClickEventArgs (bool handled, AdapterView parent, View? view, int position, long id)
		{
			Handled = handled;
			Parent = parent;
			View = view;
			Position = position;
			Id = id;
		}

		public bool Handled { get; set; }
		public AdapterView Parent { get; }
		public View? View { get; }
		public int Position { get; }
		public long Id { get; }
	}

	public class ItemSelectedEventArgs : EventArgs
	{
		public ItemSelectedEventArgs (AdapterView parent, View? view, int position, long id)
		{
			Parent = parent;
			View = view;
			Position = position;
			Id = id;
		}

		public AdapterView Parent { get; }
		public View? View { get; }
		public int Position { get; }
		public long Id { get; }
	}

	public class NothingSelectedEventArgs : EventArgs
	{
		public NothingSelectedEventArgs (AdapterView parent)
		{
			Parent = parent;
		}

		public AdapterView Parent { get; }
	}
}

/// <summary>Xamarin's typed AdapterView: Adapter is of the adapter interface the view takes.</summary>
public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
{
	protected AdapterView (Context? context) : base (context)
	{
	}

	protected AdapterView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public virtual T? Adapter {
		get => (T?) RawAdapter;
		set => SetRawAdapter (value);
	}
}

public enum ChoiceMode
{
	None = 0,
	Single = 1,
	Multiple = 2,
	MultipleModal = 3,
}

[Register ("android/widget/AbsListView", DoNotGenerateAcw = true)]
public abstract class AbsListView : AdapterView<IListAdapter>
{
	readonly SortedSet<int> checkedPositions = new SortedSet<int> ();

	protected AbsListView (Context? context) : base (context)
	{
	}

	protected AbsListView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public ChoiceMode ChoiceMode { get; set; }

	public bool IsItemChecked (int position) => checkedPositions.Contains (position);

	public void SetItemChecked (int position, bool value)
	{
		if (ChoiceMode == ChoiceMode.None)
			return;
		if (value && ChoiceMode == ChoiceMode.Single)
			checkedPositions.Clear ();
		if (value)
			checkedPositions.Add (position);
		else
			checkedPositions.Remove (position);
		ShowChecks ();
	}

	void ShowChecks ()
	{
		for (int i = 0; i < RowViews.Count; i++)
			if (RowViews [i] is ICheckable checkable)
				checkable.Checked = checkedPositions.Contains (i);
	}

	private protected override void OnAdapterSet () => checkedPositions.Clear ();

	private protected override View? BuildRow (IAdapter adapter, int position)
	{
		var row = base.BuildRow (adapter, position);
		if (row is ICheckable checkable && ChoiceMode != ChoiceMode.None)
			checkable.Checked = checkedPositions.Contains (position);
		return row;
	}

	private protected override void OnItemTapped (int position)
	{
		if (ChoiceMode == ChoiceMode.Single)
			SetItemChecked (position, true);
		else if (ChoiceMode == ChoiceMode.Multiple || ChoiceMode == ChoiceMode.MultipleModal)
			SetItemChecked (position, !IsItemChecked (position));
	}
}

[Register ("android/widget/ListView", DoNotGenerateAcw = true)]
public class ListView : AbsListView
{
	public ListView (Context? context) : base (context)
	{
	}

	protected ListView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public override void SetSelection (int position)
	{
	}
}

[Register ("android/widget/AbsSpinner", DoNotGenerateAcw = true)]
public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
{
	protected AbsSpinner (Context? context) : base (context)
	{
		Focusable = true;
	}

	protected AbsSpinner (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	private protected override bool ReportsSelection => true;

	private protected override void OnAdapterSet () => SetSelectedPositionInternal (Count > 0 ? 0 : InvalidPosition);

	private protected override void OnDataChanged ()
	{
		if (SelectedItemPosition >= Count)
			SetSelectedPositionInternal (Count - 1);
		else if (SelectedItemPosition < 0 && Count > 0)
			SetSelectedPositionInternal (0);
	}

	/// <summary>A spinner shows its selected row (its GetView) as its one child; the list is the drop-down (see DropDownRows).</summary>
	private protected override int RowsToShow (int count) => 0;

	private protected override void AfterLayout ()
	{
		if (SelectedItemPosition >= 0 && RawAdapter is { } adapter && adapter.GetView (SelectedItemPosition, null, this) is { } row) {
			if (row.Parent is ViewGroup parent)
				parent.RemoveView (row);
			AddView (row);
		}
	}

	public override View? SelectedView => SelectedItemPosition < 0 ? null : ChildCount > 0 ? GetChildAt (0) : base.SelectedView;

	/// <summary>Stand-in: the rows of the open drop-down list (GetDropDownView for each).</summary>
	public IReadOnlyList<View> DropDownRows {
		get {
			var list = new List<View> ();
			if (RawAdapter is ISpinnerAdapter adapter)
				for (int i = 0; i < adapter.Count && i < MaxRowsShown; i++)
					if (adapter.GetDropDownView (i, null, this) is { } row)
						list.Add (row);
			return list;
		}
	}

	public void SetSelection (int position, bool animate) => SetSelection (position);
}

[Register ("android/widget/Spinner", DoNotGenerateAcw = true)]
public class Spinner : AbsSpinner
{
	public Spinner (Context? context) : base (context)
	{
	}

	protected Spinner (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	/// <summary>A tap on a spinner opens its list; picking a row (host: "select") is SetSelection.</summary>
	public override bool PerformClick () => base.PerformClick () || Enabled;
}

/// <summary>
/// android.widget.AutoCompleteTextView: a text box with a suggestion list (its adapter). The host
/// picks a suggestion with PerformCompletion (position): the row's text goes into the box.
/// </summary>
[Register ("android/widget/AutoCompleteTextView", DoNotGenerateAcw = true)]
public class AutoCompleteTextView : EditText
{
	IListAdapter? adapter;

	public AutoCompleteTextView (Context? context) : base (context)
	{
	}

	protected AutoCompleteTextView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public IListAdapter? Adapter {
		get => adapter;
		set => adapter = value;
	}

	public void SetAdapter<T> (T? adapter) where T : class, IListAdapter => this.adapter = adapter;

	public bool IsPopupShowing { get; private set; }

	public event EventHandler<AdapterView.ItemClickEventArgs>? ItemClick;

	/// <summary>Stand-in: the suggestion at the position is picked (its text replaces the box's).</summary>
	public void PerformCompletion (int position)
	{
		if (adapter == null || position < 0 || position >= adapter.Count)
			throw new ArgumentOutOfRangeException (nameof (position));
		Text = adapter.GetItem (position)?.ToString ();
		IsPopupShowing = false;
		ItemClick?.Invoke (this, new AdapterView.ItemClickEventArgs (new ListView (Context) { Adapter = adapter }, null, position, adapter.GetItemId (position)));
	}
}
