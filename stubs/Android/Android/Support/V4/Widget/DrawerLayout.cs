// Stand-in for the Android host (Mono.Android + support library v4): DrawerLayout, a layout with a
// navigation drawer that slides in from a side. Opening/closing is immediate and tells the drawer
// listeners (opened/closed, state changes).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.Widget;

[Register ("android/support/v4/widget/DrawerLayout", DoNotGenerateAcw = true)]
public class DrawerLayout : ViewGroup
{
	public const int StateIdle = 0;
	public const int StateSettling = 2;

	readonly List<IDrawerListener> listeners = new List<IDrawerListener> ();
	readonly HashSet<Android.Views.View> open = new HashSet<Android.Views.View> ();

	public DrawerLayout (Context? context) : base (context)
	{
	}

	protected DrawerLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public event EventHandler<DrawerOpenedEventArgs>? DrawerOpened;

	public event EventHandler<DrawerClosedEventArgs>? DrawerClosed;

	public void AddDrawerListener (IDrawerListener listener) => listeners.Add (listener);

	/// <summary>The drawer: a child after the first (the content), for the gravity; the last such child when several.</summary>
	Android.Views.View? Drawer (int gravity) => Children.Skip (1).LastOrDefault ();

	public bool IsDrawerOpen (Android.Views.View drawer) => open.Contains (drawer);

	public bool IsDrawerOpen (int drawerGravity) => Drawer (drawerGravity) is { } drawer && open.Contains (drawer);

	/// <summary>
	/// The gravity is not read. A missing drawer is ignored here, where the support library throws
	/// IllegalArgumentException.
	/// </summary>
	public void OpenDrawer (int gravity)
	{
		if (Drawer (gravity) is { } drawer)
			OpenDrawer (drawer);
	}

	public void OpenDrawer (Android.Views.View drawerView)
	{
		if (!open.Add (drawerView))
			return;
		foreach (var l in listeners.ToList ()) {
			l.OnDrawerStateChanged (StateSettling);
			l.OnDrawerSlide (drawerView, 1f);
			l.OnDrawerOpened (drawerView);
			l.OnDrawerStateChanged (StateIdle);
		}
		DrawerOpened?.Invoke (this, new DrawerOpenedEventArgs (drawerView));
	}

	public void CloseDrawer (int gravity)
	{
		if (Drawer (gravity) is { } drawer)
			CloseDrawer (drawer);
	}

	public void CloseDrawer (Android.Views.View drawerView)
	{
		if (!open.Remove (drawerView))
			return;
		foreach (var l in listeners.ToList ()) {
			l.OnDrawerStateChanged (StateSettling);
			l.OnDrawerSlide (drawerView, 0f);
			l.OnDrawerClosed (drawerView);
			l.OnDrawerStateChanged (StateIdle);
		}
		DrawerClosed?.Invoke (this, new DrawerClosedEventArgs (drawerView));
	}

	public interface IDrawerListener
	{
		void OnDrawerClosed (Android.Views.View drawerView);

		void OnDrawerOpened (Android.Views.View drawerView);

		void OnDrawerSlide (Android.Views.View drawerView, float slideOffset);

		void OnDrawerStateChanged (int newState);
	}

	public class DrawerOpenedEventArgs : EventArgs
	{
		public DrawerOpenedEventArgs (Android.Views.View drawerView) => DrawerView = drawerView;

		public Android.Views.View DrawerView { get; }
	}

	public class DrawerClosedEventArgs : EventArgs
	{
		public DrawerClosedEventArgs (Android.Views.View drawerView) => DrawerView = drawerView;

		public Android.Views.View DrawerView { get; }
	}
}
