// Stand-in for the Android host (Mono.Android + support library v7): ActionBarDrawerToggle, which ties
// the action bar's home button to a DrawerLayout: a tap on home opens or closes the drawer.
using System;
using Android.App;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Views;

namespace Android.Support.V7.App;

[Register ("android/support/v7/app/ActionBarDrawerToggle", DoNotGenerateAcw = true)]
public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
{
	readonly DrawerLayout? drawerLayout;

	public ActionBarDrawerToggle (Activity activity, DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
		: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		this.drawerLayout = drawerLayout;
	}

	public ActionBarDrawerToggle (Activity activity, DrawerLayout drawerLayout, Android.Support.V7.Widget.Toolbar? toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
		: this (activity, drawerLayout, openDrawerContentDescRes, closeDrawerContentDescRes)
	{
	}

	protected ActionBarDrawerToggle (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public bool DrawerIndicatorEnabled { get; set; } = true;

	public virtual void OnDrawerClosed (View drawerView)
	{
	}

	public virtual void OnDrawerOpened (View drawerView)
	{
	}

	public virtual void OnDrawerSlide (View drawerView, float slideOffset)
	{
	}

	public virtual void OnDrawerStateChanged (int newState)
	{
	}

	public void SyncState ()
	{
	}

	/// <summary>The home button toggles the drawer; true when the item was the home button.</summary>
	public bool OnOptionsItemSelected (IMenuItem? item)
	{
		if (item == null || item.ItemId != global::Android.Resource.Id.Home || !DrawerIndicatorEnabled || drawerLayout == null)
			return false;
		if (drawerLayout.IsDrawerOpen (GravityCompatStart))
			drawerLayout.CloseDrawer (GravityCompatStart);
		else
			drawerLayout.OpenDrawer (GravityCompatStart);
		return true;
	}

	const int GravityCompatStart = 8388611;
}
