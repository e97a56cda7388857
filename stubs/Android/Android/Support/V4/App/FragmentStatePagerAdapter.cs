// Stand-in for the Android host (Mono.Android + support library v4): FragmentStatePagerAdapter, a
// ViewPager adapter whose pages are fragments: a page shown is GetItem
// (position) added to the pager's FragmentManager with the ViewPager as its container.
using System;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;

namespace Android.Support.V4.App;

[Register ("android/support/v4/app/FragmentStatePagerAdapter", DoNotGenerateAcw = true)]
public abstract class FragmentStatePagerAdapter : PagerAdapter
{
	readonly FragmentManager? manager;

	protected FragmentStatePagerAdapter (FragmentManager fm)
	{
		manager = fm;
	}

	protected FragmentStatePagerAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public abstract Fragment GetItem (int position);

	public override Java.Lang.Object InstantiateItem (ViewGroup container, int position)
	{
		var fragment = GetItem (position);
		manager?.Add (fragment, container.Id, null, container);
		return fragment;
	}

	public override void DestroyItem (ViewGroup container, int position, Java.Lang.Object @object)
	{
		if (@object is Fragment fragment)
			manager?.Remove (fragment);
	}

	public override bool IsViewFromObject (Android.Views.View view, Java.Lang.Object @object) => (@object as Fragment)?.View == view;
}
