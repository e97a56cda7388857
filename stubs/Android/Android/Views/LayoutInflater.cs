// Stand-in for the Android host (Mono.Android): android.view.LayoutInflater, which builds a layout
// resource's view tree. The stand-in has no XML reader of its own: a layout id is resolved by
//   1. LayoutInflater.LayoutFactory, which the host sets (it reads the app's layout XML), else
//   2. the built-in framework layouts (Android.Resource.Layout.SimpleListItem1 …).
// An id none of them knows raises InflateException (Android's Resources.NotFoundException case).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Runtime;
using Android.Widget;

namespace Android.Views;

[Register ("android/view/LayoutInflater", DoNotGenerateAcw = true)]
public class LayoutInflater : Java.Lang.Object
{
	static readonly object gate = new object ();
	static readonly ConditionalWeakTable<Context, LayoutInflater> inflaters = new ConditionalWeakTable<Context, LayoutInflater> ();

	static LayoutInflater ()
	{
		FrameworkLayouts.Register ();
	}

	protected LayoutInflater (Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		Context = context;
	}

	protected LayoutInflater (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
		Context = Android.App.Application.Context;
	}

	public virtual Context Context { get; }

	/// <summary>
	/// The host's layout reader: builds the view tree of a layout id for a context (null when it
	/// does not know the id). Set once by the host before the first screen.
	/// </summary>
	public static Func<Context, int, View?>? LayoutFactory { get; set; }

	/// <summary>A new view tree for the layout id (see the type's summary for how it is resolved).</summary>
	public static View InflateLayout (Context context, int layoutId)
	{
		var view = LayoutFactory?.Invoke (context, layoutId);
		if (view != null)
			return view;
		Func<Context, View>? build;
		lock (gate)
			FrameworkLayouts.Builders.TryGetValue (layoutId, out build);
		if (build == null)
			throw new InflateException ($"Layout resource 0x{layoutId:x8} is unknown: no layout builder (LayoutInflater.LayoutFactory) knows it");
		return build (context);
	}

	public static LayoutInflater From (Context? context)
	{
		if (context == null)
			throw new ArgumentNullException (nameof (context));
		lock (gate)
			return inflaters.GetValue (context, c => new LayoutInflater (c));
	}

	public virtual View? Inflate (int resource, ViewGroup? root)
	{
		return Inflate (resource, root, root != null);
	}

	/// <summary>Builds the layout; attached to root, it returns root (as Android), else the new tree.</summary>
	public virtual View? Inflate (int resource, ViewGroup? root, bool attachToRoot)
	{
		var view = InflateLayout (Context, resource);
		if (root != null && attachToRoot) {
			root.AddView (view);
			return root;
		}
		return view;
	}
}

/// <summary>The layout could not be built.</summary>
public class InflateException : Exception
{
	public InflateException (string message) : base (message)
	{
	}

	public InflateException (string message, Exception inner) : base (message, inner)
	{
	}
}

/// <summary>The framework's own row layouts (android.R.layout) that adapters and dialogs use.</summary>
static class FrameworkLayouts
{
	internal static readonly Dictionary<int, Func<Context, View>> Builders = new Dictionary<int, Func<Context, View>> ();

	internal static void Register ()
	{
		Add (global::Android.Resource.Layout.SimpleListItem1, c => new TextView (c) { Id = global::Android.Resource.Id.Text1 });
		Add (global::Android.Resource.Layout.SimpleSpinnerItem, c => new TextView (c) { Id = global::Android.Resource.Id.Text1 });
		Add (global::Android.Resource.Layout.SimpleDropDownItem1Line, c => new TextView (c) { Id = global::Android.Resource.Id.Text1 });
		Add (global::Android.Resource.Layout.SelectDialogItem, c => new TextView (c) { Id = global::Android.Resource.Id.Text1 });
		Add (global::Android.Resource.Layout.SimpleSpinnerDropDownItem, c => new CheckedTextView (c) { Id = global::Android.Resource.Id.Text1 });
		Add (global::Android.Resource.Layout.SimpleListItemChecked, c => new CheckedTextView (c) { Id = global::Android.Resource.Id.Text1 });
		Add (global::Android.Resource.Layout.SimpleListItemSingleChoice, c => new CheckedTextView (c) { Id = global::Android.Resource.Id.Text1 });
		Add (global::Android.Resource.Layout.SimpleListItemMultipleChoice, c => new CheckedTextView (c) { Id = global::Android.Resource.Id.Text1 });
		Add (global::Android.Resource.Layout.SelectDialogSingleChoice, c => new CheckedTextView (c) { Id = global::Android.Resource.Id.Text1 });
		Add (global::Android.Resource.Layout.SelectDialogMultiChoice, c => new CheckedTextView (c) { Id = global::Android.Resource.Id.Text1 });
		Add (global::Android.Resource.Layout.SimpleListItem2, c => {
			var layout = new TwoLineListItem (c);
			layout.AddView (new TextView (c) { Id = global::Android.Resource.Id.Text1 });
			layout.AddView (new TextView (c) { Id = global::Android.Resource.Id.Text2 });
			return layout;
		});
	}

	static void Add (int id, Func<Context, View> build) => Builders [id] = build;
}
