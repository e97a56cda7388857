/*
 * Base list fragment that lays a hidden floating button over the list and filters a subclass model
 * from search text. Subclasses fill in the empty hooks. RefreshModelAndAdapterInBackground first
 * shows an empty adapter, then reloads the model and rebuilds the adapter in a background action.
 * Search text arrives through the SearchView listener. Typing is debounced while submitting
 * filters at once, and both paths end in FilterNow.
 */
using LanviTia.Activities;
using Refractored.Fab;
using Warehouse.Business;
using Warehouse.Data.Model;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using System;

namespace LanviTia.Fragments
{
    internal abstract class BaseListFragment : Android.Support.V4.App.ListFragment, Android.Support.V7.Widget.SearchView.IOnQueryTextListener
    {
        /// <summary>
        /// Coalesces rapid OnQueryTextChange calls into FilterNow calls. It is built around
        /// FilterNow with 500 as its second argument.
        /// </summary>
        private readonly DebounceHelper filterDebouncer;

        protected FloatingActionButton btnFab;

        /// <summary>
        /// FilterNow's background delegate reads this field when it runs, so text typed after the
        /// filter is scheduled is the text that gets applied.
        /// </summary>
        private string lastSearchQuery;

        /// <summary>
        /// Hides the base property. A host activity that is not a BaseActivity makes this cast
        /// throw.
        /// </summary>
        protected new BaseActivity Activity => (BaseActivity)base.Activity;

        /// <summary>
        /// Null by default, which makes FilterNow do nothing; a subclass returns a model to enable
        /// search.
        /// </summary>
        protected virtual IFilterable FilterModel => null;

        public string LastSearchQuery => lastSearchQuery;

        protected BaseListFragment()
        {
            filterDebouncer = new DebounceHelper(FilterNow, 500.0);
        }

        public override void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Assumes the ListView sits directly inside a FrameLayout, so the button can be
            // layered over it.
            FrameLayout listFrame = (FrameLayout)ListView.Parent;
            btnFab = new FloatingActionButton(Context)
            {
                Visibility = ViewStates.Gone
            };
            btnFab.SetColorNormalResId(Resource.Color.colorAccent);
            btnFab.SetImageResource(Resource.Drawable.plus);
            btnFab.Click += OnBtnFabClicked;
            // -1 and -2 are Android's MatchParent and WrapContent sizes. The gravity pins the
            // button to the bottom-right, with 16-unit margins converted to pixels.
            listFrame.AddView(btnFab, new FrameLayout.LayoutParams(-1, -2)
            {
                Gravity = GravityFlags.Right | GravityFlags.Bottom,
                RightMargin = ComponentHelper.ToPixels(Context, 16),
                BottomMargin = ComponentHelper.ToPixels(Context, 16)
            });
            btnFab.AttachToListView(ListView);
        }

        protected virtual void OnBtnFabClicked(object sender, EventArgs e)
        {
        }

        protected virtual void RefreshModel()
        {
        }

        protected virtual int GetModelCount()
        {
            return 0;
        }

        protected virtual void SetEmptyAdapter()
        {
        }

        protected virtual void RefreshAdapter()
        {
        }

        protected void RefreshModelAndAdapterInBackground()
        {
            // Clears the list on the calling thread before the slower reload runs in the
            // background.
            SetEmptyAdapter();
            ApplicationDomain.InvokeBackgroundAction(delegate
            {
                RefreshModel();
                GetModelCount();
                RefreshAdapter();
            }, null, 500);
        }

        public bool OnQueryTextChange(string newText)
        {
            lastSearchQuery = newText;
            filterDebouncer.Signal();
            return true;
        }

        public bool OnQueryTextSubmit(string query)
        {
            lastSearchQuery = query;
            FilterNow();
            return true;
        }

        private void FilterNow()
        {
            // FilterModel is read once, so the background action works on this instance even if
            // the property later returns another.
            IFilterable filterModel = FilterModel;
            if (filterModel != null)
            {
                ApplicationDomain.InvokeBackgroundAction(delegate
                {
                    filterModel.SetFilter(lastSearchQuery);
                    GetModelCount();
                    RefreshAdapter();
                }, null, 500);
            }
        }
    }
}
