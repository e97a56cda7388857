// Stand-in for the Android host (Mono.Android): android.view.ViewGroup, a view that holds child views
// in order, and its LayoutParams (sizes and margins, kept as set).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;

namespace Android.Views;

[Register ("android/view/ViewGroup", DoNotGenerateAcw = true)]
public abstract class ViewGroup : View, IViewParent, IViewManager
{
	readonly List<View> children = new List<View> ();

	protected ViewGroup (Context? context) : base (context)
	{
	}

	protected ViewGroup (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	IViewParent? IViewParent.Parent => Parent;

	public int ChildCount => children.Count;

	public View? GetChildAt (int index) => index >= 0 && index < children.Count ? children [index] : null;

	public int IndexOfChild (View? child) => child == null ? -1 : children.IndexOf (child);

	/// <summary>Stand-in: the children in order.</summary>
	public IReadOnlyList<View> Children => children.AsReadOnly ();

	public virtual void AddView (View? child) => AddView (child, -1, null);

	public virtual void AddView (View? child, int index) => AddView (child, index, null);

	public virtual void AddView (View? child, LayoutParams? @params) => AddView (child, -1, @params);

	public virtual void AddView (View? child, int width, int height) => AddView (child, -1, new LayoutParams (width, height));

	public virtual void AddView (View? child, int index, LayoutParams? @params)
	{
		if (child == null)
			throw new ArgumentNullException (nameof (child), "Cannot add a null child view to a ViewGroup");
		if (child.Parent != null)
			throw new InvalidOperationException ("The specified child already has a parent. You must call removeView() on the child's parent first.");
		if (@params != null)
			child.LayoutParameters = @params;
		child.Parent = this;
		// An index past the end appends here; Android throws IndexOutOfBoundsException for it and
		// appends only for a negative index.
		if (index < 0 || index > children.Count)
			children.Add (child);
		else
			children.Insert (index, child);
		OnViewAdded (child);
	}

	void IViewManager.AddView (View? view, LayoutParams? @params) => AddView (view, @params);

	public virtual void RemoveView (View? view)
	{
		if (view != null && children.Remove (view))
			Detach (view);
	}

	public virtual void RemoveAllViews ()
	{
		var old = children.ToArray ();
		children.Clear ();
		foreach (var view in old)
			Detach (view);
	}

	void Detach (View view)
	{
		if (view.HasFocus)
			view.FindWindow ()?.SetFocus (null);
		view.Parent = null;
		OnViewRemoved (view);
	}

	public virtual void OnViewAdded (View? child)
	{
	}

	public virtual void OnViewRemoved (View? child)
	{
	}

	protected internal override View? FindViewTraversal (int id)
	{
		if (Id == id)
			return this;
		foreach (var child in children.ToArray ()) {
			var found = child.FindViewTraversal (id);
			if (found != null)
				return found;
		}
		return null;
	}

	protected internal override View? FindViewWithTagTraversal (Java.Lang.Object? tag)
	{
		var found = base.FindViewWithTagTraversal (tag);
		foreach (var child in children.ToArray ()) {
			if (found != null)
				break;
			found = child.FindViewWithTagTraversal (tag);
		}
		return found;
	}

	[Register ("android/view/ViewGroup$LayoutParams", DoNotGenerateAcw = true)]
	public class LayoutParams : Java.Lang.Object
	{
		public const int MatchParent = -1;
		public const int WrapContent = -2;

		public LayoutParams (int width, int height) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			Width = width;
			Height = height;
		}

		public LayoutParams (LayoutParams source) : this (source.Width, source.Height)
		{
		}

		public int Width { get; set; }

		public int Height { get; set; }
	}

	[Register ("android/view/ViewGroup$MarginLayoutParams", DoNotGenerateAcw = true)]
	public class MarginLayoutParams : LayoutParams
	{
		public MarginLayoutParams (int width, int height) : base (width, height)
		{
		}

		public MarginLayoutParams (LayoutParams source) : base (source)
		{
			if (source is MarginLayoutParams m)
				SetMargins (m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
		}

		public int LeftMargin { get; set; }

		public int TopMargin { get; set; }

		public int RightMargin { get; set; }

		public int BottomMargin { get; set; }

		public void SetMargins (int left, int top, int right, int bottom)
		{
			LeftMargin = left;
			TopMargin = top;
			RightMargin = right;
			BottomMargin = bottom;
		}
	}
}
