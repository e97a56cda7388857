/*
 * Extends the support-library drawer toggle so other code can subscribe to the drawer opening and
 * closing as .NET events. These events are raised before the base class handles the same callback.
 * The constructor arguments are also kept in fields. Slide and state-change callbacks pass
 * straight through to the base class.
 */
using System;
using Android.App;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Views;

namespace LanviTia.Controls
{
    /// <summary>
    /// Event data for the drawer events. The open and close handlers fill only DrawerView;
    /// SlideOffset and NewState keep their defaults.
    /// </summary>
    internal class ActionBarDrawerEventArgs : EventArgs
    {
        public View DrawerView { get; set; }
        public float SlideOffset { get; set; }
        public int NewState { get; set; }
    }

    internal class CustomActionBarDrawerToggle : ActionBarDrawerToggle
    {
        /// <summary>
        /// Both events fire with ActionBarDrawerEventArgs as their arguments. They are skipped when
        /// nothing is subscribed.
        /// </summary>
        public event ActionBarDrawerChangedEventHandler DrawerClosed;
        public event ActionBarDrawerChangedEventHandler DrawerOpened;

        private readonly Activity activity;
        private readonly DrawerLayout drawerLayout;
        private readonly int openDrawerContentDescRes;
        private readonly int closeDrawerContentDescRes;

        public const int IdHome = 16908332;

        public CustomActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
            : base(activity, drawerLayout, openDrawerContentDescRes, closeDrawerContentDescRes)
        {
            this.activity = activity;
            this.drawerLayout = drawerLayout;
            this.openDrawerContentDescRes = openDrawerContentDescRes;
            this.closeDrawerContentDescRes = closeDrawerContentDescRes;
        }

        /// <summary>
        /// Subscribers run before base.OnDrawerClosed, and the same order is used for opening.
        /// </summary>
        public override void OnDrawerClosed(View drawerView)
        {
            DrawerClosed?.Invoke(this, new ActionBarDrawerEventArgs { DrawerView = drawerView });
            base.OnDrawerClosed(drawerView);
        }

        public override void OnDrawerOpened(View drawerView)
        {
            DrawerOpened?.Invoke(this, new ActionBarDrawerEventArgs { DrawerView = drawerView });
            base.OnDrawerOpened(drawerView);
        }

        public override void OnDrawerSlide(View drawerView, float slideOffset)
        {
            base.OnDrawerSlide(drawerView, slideOffset);
        }

        public override void OnDrawerStateChanged(int newState)
        {
            base.OnDrawerStateChanged(newState);
        }
    }
}
