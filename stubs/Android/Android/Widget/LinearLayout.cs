// Stand-in for the Android host (Mono.Android): the layouts of android.widget (LinearLayout,
// RelativeLayout, FrameLayout, TableLayout, TableRow, ScrollView, HorizontalScrollView) and their
// LayoutParams. They hold children in order and keep their settings; nothing is measured.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget;

public enum Orientation
{
	Horizontal = 0,
	Vertical = 1,
}

[Register ("android/widget/LinearLayout", DoNotGenerateAcw = true)]
public class LinearLayout : ViewGroup
{
	public LinearLayout (Context? context) : base (context)
	{
	}

	protected LinearLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public Orientation Orientation { get; set; }

	public float WeightSum { get; set; } = -1f;

	/// <summary>
	/// Starts at 0 here; Android's default gravity is start and top.
	/// </summary>
	public GravityFlags Gravity { get; set; }

	[Register ("android/widget/LinearLayout$LayoutParams", DoNotGenerateAcw = true)]
	public new class LayoutParams : MarginLayoutParams
	{
		public LayoutParams (int width, int height) : base (width, height)
		{
		}

		public LayoutParams (int width, int height, float weight) : base (width, height)
		{
			Weight = weight;
		}

		public LayoutParams (ViewGroup.LayoutParams source) : base (source)
		{
		}

		public float Weight { get; set; }

		public GravityFlags Gravity { get; set; } = (GravityFlags) (-1);
	}
}

[Register ("android/widget/FrameLayout", DoNotGenerateAcw = true)]
public class FrameLayout : ViewGroup
{
	public FrameLayout (Context? context) : base (context)
	{
	}

	protected FrameLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	[Register ("android/widget/FrameLayout$LayoutParams", DoNotGenerateAcw = true)]
	public new class LayoutParams : MarginLayoutParams
	{
		public LayoutParams (int width, int height) : base (width, height)
		{
		}

		public LayoutParams (int width, int height, GravityFlags gravity) : base (width, height)
		{
			Gravity = gravity;
		}

		public LayoutParams (ViewGroup.LayoutParams source) : base (source)
		{
		}

		public GravityFlags Gravity { get; set; } = (GravityFlags) (-1);
	}
}

[Register ("android/widget/RelativeLayout", DoNotGenerateAcw = true)]
public class RelativeLayout : ViewGroup
{
	public RelativeLayout (Context? context) : base (context)
	{
	}

	protected RelativeLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public GravityFlags Gravity { get; set; }

	[Register ("android/widget/RelativeLayout$LayoutParams", DoNotGenerateAcw = true)]
	public new class LayoutParams : MarginLayoutParams
	{
		readonly Dictionary<LayoutRules, int> rules = new Dictionary<LayoutRules, int> ();

		public LayoutParams (int width, int height) : base (width, height)
		{
		}

		public LayoutParams (ViewGroup.LayoutParams source) : base (source)
		{
		}

		/// <summary>
		/// Always empty, as this stub has no AddRule; Android keeps a value for every verb, 0 when
		/// it is not set.
		/// </summary>
		public IReadOnlyDictionary<LayoutRules, int> Rules => rules;
	}
}

public enum LayoutRules
{
	LeftOf = 0,
	RightOf = 1,
	Above = 2,
	Below = 3,
	AlignBaseline = 4,
	AlignLeft = 5,
	AlignTop = 6,
	AlignRight = 7,
	AlignBottom = 8,
	AlignParentLeft = 9,
	AlignParentTop = 10,
	AlignParentRight = 11,
	AlignParentBottom = 12,
	CenterInParent = 13,
	CenterHorizontal = 14,
	CenterVertical = 15,
	StartOf = 16,
	EndOf = 17,
	AlignStart = 18,
	AlignEnd = 19,
	AlignParentStart = 20,
	AlignParentEnd = 21,
}

[Register ("android/widget/TableLayout", DoNotGenerateAcw = true)]
public class TableLayout : LinearLayout
{
	public TableLayout (Context? context) : base (context)
	{
		Orientation = Orientation.Vertical;
	}

	protected TableLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	[Register ("android/widget/TableLayout$LayoutParams", DoNotGenerateAcw = true)]
	public new class LayoutParams : LinearLayout.LayoutParams
	{
		/// <summary>
		/// Width is kept as given here; Android's TableLayout.LayoutParams always sets it to
		/// MatchParent.
		/// </summary>
		public LayoutParams (int width, int height) : base (width, height)
		{
		}

		public LayoutParams (int width, int height, float weight) : base (width, height, weight)
		{
		}
	}
}

[Register ("android/widget/TableRow", DoNotGenerateAcw = true)]
public class TableRow : LinearLayout
{
	public TableRow (Context? context) : base (context)
	{
		Orientation = Orientation.Horizontal;
	}

	protected TableRow (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	[Register ("android/widget/TableRow$LayoutParams", DoNotGenerateAcw = true)]
	public new class LayoutParams : LinearLayout.LayoutParams
	{
		public LayoutParams () : base (MatchParent, WrapContent)
		{
		}

		public LayoutParams (int width, int height) : base (width, height)
		{
		}

		public LayoutParams (int width, int height, float weight) : base (width, height, weight)
		{
		}

		public LayoutParams (int column) : base (MatchParent, WrapContent)
		{
			Column = column;
		}

		public int Column { get; set; } = -1;
	}
}

[Register ("android/widget/ScrollView", DoNotGenerateAcw = true)]
public class ScrollView : FrameLayout
{
	public ScrollView (Context? context) : base (context)
	{
	}

	protected ScrollView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}
}

[Register ("android/widget/HorizontalScrollView", DoNotGenerateAcw = true)]
public class HorizontalScrollView : FrameLayout
{
	public HorizontalScrollView (Context? context) : base (context)
	{
	}

	protected HorizontalScrollView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}
}

/// <summary>The two-line row of android.R.layout.simple_list_item_2.</summary>
[Register ("android/widget/TwoLineListItem", DoNotGenerateAcw = true)]
public class TwoLineListItem : RelativeLayout
{
	public TwoLineListItem (Context? context) : base (context)
	{
	}

	protected TwoLineListItem (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public TextView? Text1 => FindViewById<TextView> (global::Android.Resource.Id.Text1);

	public TextView? Text2 => FindViewById<TextView> (global::Android.Resource.Id.Text2);
}
