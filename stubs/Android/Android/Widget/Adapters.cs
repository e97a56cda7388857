// Stand-in for the Android host (Mono.Android): the adapters of android.widget (IAdapter, IListAdapter,
// ISpinnerAdapter, BaseAdapter, BaseAdapter<T>, ArrayAdapter, ArrayAdapter<T>): they hand an
// AdapterView (ListView, Spinner …) its rows through GetView. NotifyDataSetChanged makes the views
// that show the adapter build their rows again (on the UI thread, as Android's next layout pass).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget;

public interface IAdapter
{
	int Count { get; }

	Java.Lang.Object? GetItem (int position);

	long GetItemId (int position);

	View? GetView (int position, View? convertView, ViewGroup? parent);

	int GetItemViewType (int position);

	int ViewTypeCount { get; }

	bool HasStableIds { get; }

	bool IsEmpty { get; }
}

public interface IListAdapter : IAdapter
{
	bool IsEnabled (int position);
}

public interface ISpinnerAdapter : IAdapter
{
	View? GetDropDownView (int position, View? convertView, ViewGroup? parent);
}

/// <summary>Stand-in: a managed value handed out as a Java object (GetItem of an adapter of plain objects).</summary>
public sealed class ManagedValue : Java.Lang.Object
{
	public ManagedValue (object? value) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		Value = value;
	}

	public object? Value { get; }

	public override string ToString () => Value?.ToString () ?? string.Empty;

	internal static Java.Lang.Object? Wrap (object? value) => value == null ? null : value as Java.Lang.Object ?? new ManagedValue (value);

	internal static object? Unwrap (object? value) => value is ManagedValue m ? m.Value : value;
}

[Register ("android/widget/BaseAdapter", DoNotGenerateAcw = true)]
public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
{
	protected BaseAdapter () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
	}

	protected BaseAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	/// <summary>Stand-in: raised by NotifyDataSetChanged/Invalidated; the views showing the adapter listen to it.</summary>
	internal event EventHandler? DataSetChanged;

	public abstract int Count { get; }

	public abstract Java.Lang.Object? GetItem (int position);

	public abstract long GetItemId (int position);

	public abstract View? GetView (int position, View? convertView, ViewGroup? parent);

	public virtual View? GetDropDownView (int position, View? convertView, ViewGroup? parent) => GetView (position, convertView, parent);

	public virtual int GetItemViewType (int position) => 0;

	public virtual int ViewTypeCount => 1;

	public virtual bool HasStableIds => false;

	public virtual bool IsEmpty => Count == 0;

	public virtual bool IsEnabled (int position) => true;

	public virtual void NotifyDataSetChanged () => DataSetChanged?.Invoke (this, EventArgs.Empty);
}

/// <summary>Xamarin's typed adapter: the app gives this[position]; GetItem hands it out as a Java object.</summary>
public abstract class BaseAdapter<T> : BaseAdapter
{
	protected BaseAdapter ()
	{
	}

	protected BaseAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public abstract T this [int position] { get; }

	public override Java.Lang.Object? GetItem (int position) => ManagedValue.Wrap (this [position]);
}

/// <summary>
/// android.widget.ArrayAdapter: rows from a list of objects; a row is the layout resource (its
/// TextView, or the one with the given id) showing the object's ToString ().
/// </summary>
[Register ("android/widget/ArrayAdapter", DoNotGenerateAcw = true)]
public class ArrayAdapter : BaseAdapter
{
	private protected readonly List<object?> items;
	readonly int resource;
	readonly int textViewResourceId;
	int dropDownResource;
	bool notifyOnChange = true;

	public ArrayAdapter (Context context, int textViewResourceId) : this (context, textViewResourceId, 0, (IList?) null)
	{
	}

	public ArrayAdapter (Context context, int resource, int textViewResourceId) : this (context, resource, textViewResourceId, (IList?) null)
	{
	}

	public ArrayAdapter (Context context, int textViewResourceId, IList? objects) : this (context, textViewResourceId, 0, objects)
	{
	}

	public ArrayAdapter (Context context, int textViewResourceId, Java.Lang.Object[]? objects) : this (context, textViewResourceId, 0, objects)
	{
	}

	public ArrayAdapter (Context context, int resource, int textViewResourceId, IList? objects)
	{
		Context = context;
		this.resource = dropDownResource = resource;
		this.textViewResourceId = textViewResourceId;
		items = objects == null ? new List<object?> () : objects.Cast<object?> ().ToList ();
	}

	protected ArrayAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
		Context = Android.App.Application.Context;
		items = new List<object?> ();
	}

	public Context Context { get; }

	public override int Count => items.Count;

	public override Java.Lang.Object? GetItem (int position) => ManagedValue.Wrap (items [position]);

	public override long GetItemId (int position) => position;

	public override void NotifyDataSetChanged ()
	{
		base.NotifyDataSetChanged ();
		notifyOnChange = true;
	}

	private protected void Changed ()
	{
		if (notifyOnChange)
			NotifyDataSetChanged ();
	}

	public void Add (Java.Lang.Object? @object)
	{
		items.Add (@object);
		Changed ();
	}

	public void AddAll (ICollection? collection)
	{
		if (collection != null)
			items.AddRange (collection.Cast<object?> ());
		Changed ();
	}

	public void AddAll (params Java.Lang.Object[] items)
	{
		this.items.AddRange (items);
		Changed ();
	}

	public void Insert (Java.Lang.Object? @object, int index)
	{
		items.Insert (index, @object);
		Changed ();
	}

	public void Remove (Java.Lang.Object? @object)
	{
		RemoveValue (@object);
	}

	private protected void RemoveValue (object? value)
	{
		var at = items.FindIndex (i => Equals (i, ManagedValue.Unwrap (value)));
		if (at >= 0)
			items.RemoveAt (at);
		Changed ();
	}

	public void Clear ()
	{
		items.Clear ();
		Changed ();
	}

	public override View? GetView (int position, View? convertView, ViewGroup? parent) => RowView (position, convertView, resource);

	public override View? GetDropDownView (int position, View? convertView, ViewGroup? parent) => RowView (position, convertView, dropDownResource);

	View RowView (int position, View? convertView, int layout)
	{
		var view = convertView ?? LayoutInflater.InflateLayout (Context, layout);
		TextView? text;
		if (textViewResourceId == 0)
			text = view as TextView ?? throw new InvalidOperationException ("ArrayAdapter requires the resource ID to be a TextView");
		else
			text = view.FindViewById<TextView> (textViewResourceId);
		// A row with no view of textViewResourceId is returned unchanged here, where Android
		// throws. A null item shows as empty text here, where Android's toString call on it fails.
		if (text != null)
			text.Text = items [position]?.ToString ();
		return view;
	}
}

/// <summary>Xamarin's typed ArrayAdapter: the same rows, with the items as T.</summary>
public class ArrayAdapter<T> : ArrayAdapter
{
	public ArrayAdapter (Context context, int textViewResourceId) : base (context, textViewResourceId)
	{
	}

	public ArrayAdapter (Context context, int resource, int textViewResourceId) : base (context, resource, textViewResourceId)
	{
	}

	public ArrayAdapter (Context context, int textViewResourceId, IList<T>? objects) : base (context, textViewResourceId, 0, objects?.ToList ())
	{
	}

	public ArrayAdapter (Context context, int textViewResourceId, T[]? objects) : base (context, textViewResourceId, 0, objects)
	{
	}

	public ArrayAdapter (Context context, int resource, int textViewResourceId, IList<T>? objects) : base (context, resource, textViewResourceId, objects?.ToList ())
	{
	}

	public ArrayAdapter (Context context, int resource, int textViewResourceId, T[]? objects) : base (context, resource, textViewResourceId, objects)
	{
	}

	protected ArrayAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public new T GetItem (int position) => (T) items [position]!;

	public void Add (T @object)
	{
		items.Add (@object);
		NotifyIfWanted ();
	}

	public void AddAll (ICollection<T> collection)
	{
		items.AddRange (collection.Cast<object?> ());
		NotifyIfWanted ();
	}

	public void Insert (T @object, int index)
	{
		items.Insert (index, @object);
		NotifyIfWanted ();
	}

	public void Remove (T @object) => RemoveValue (@object);

	public int IndexOf (T item) => items.IndexOf (item);

	public void Sort (Comparison<T> comparison)
	{
		var sorted = items.Cast<T> ().ToList ();
		// List.Sort is not stable, so equal items may swap places here; Android's Collections.sort
		// keeps their order.
		sorted.Sort (comparison);
		items.Clear ();
		items.AddRange (sorted.Cast<object?> ());
		NotifyIfWanted ();
	}

	void NotifyIfWanted () => Changed ();
}
