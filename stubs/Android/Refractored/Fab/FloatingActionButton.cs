// Stand-in for the Android host: Refractored.Fab.FloatingActionButton (the FloatingActionButton
// library for Xamarin.Android), a round button over a list. Kept as an image button; attaching it
// to a list is remembered.
using System;
using Android.Content;
using Android.Runtime;
using Android.Widget;

namespace Refractored.Fab;

[Register ("com/refractored/fab/FloatingActionButton", DoNotGenerateAcw = true)]
public class FloatingActionButton : ImageButton
{
	public FloatingActionButton (Context? context) : base (context)
	{
	}

	protected FloatingActionButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public AbsListView? AttachedList { get; private set; }

	public int ColorNormalResId { get; private set; }

	public int Size { get; set; }

	public bool IsVisible => Visibility == Android.Views.ViewStates.Visible;

	public void AttachToListView (AbsListView listView) => AttachedList = listView;

	public void SetColorNormalResId (int colorResId) => ColorNormalResId = colorResId;

	public void Show () => Visibility = Android.Views.ViewStates.Visible;

	public void Show (bool animate) => Show ();

	public void Hide () => Visibility = Android.Views.ViewStates.Gone;

	public void Hide (bool animate) => Hide ();
}
