/*
 * Provides a shared list screen: it loads a common layout, routes list taps, long taps and the
 * floating button to virtual hooks, and runs model reloads and search filtering on background
 * actions. Subclasses fill in RefreshModel, FilterModel, GetModelCount, SetEmptyAdapter and
 * RefreshAdapter. A full reload and a filter pass both call these in the order set filter, get
 * count, refresh adapter. Search text from the SearchView is kept in lastQueryText, debounced
 * while typing and applied at once on submit. The same text is applied again after each full
 * reload, so a reload keeps the current search.
 */
using System;
using Warehouse.Business;
using Warehouse.Data.Model;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using static Android.Views.View;

namespace LanviTia.Activities
{
    internal abstract class BaseListActivity : BaseActivity, Android.Support.V7.Widget.SearchView.IOnQueryTextListener
    {
        private readonly DebounceHelper filterDebouncer;

        /// <summary>
        /// Latest search text. It is null until the SearchView reports a change or a submit, and in
        /// that case SetFilter receives null.
        /// </summary>
        private string lastQueryText;

        [AndroidView]
        protected readonly LinearLayout lilHeader = null;

        [AndroidView]
        protected readonly ListView livBaseList = null;

        [AndroidView]
        protected readonly LinearLayout lilLoading = null;

        [AndroidView]
        protected readonly TextView lblNoData = null;

        [AndroidView]
        protected readonly LinearLayout lilFooter = null;

        [AndroidView]
        protected readonly Refractored.Fab.FloatingActionButton btnFab = null;

        /// <summary>
        /// Set while a background filter pass runs, so FilterNow does not start a second pass on
        /// top of it.
        /// </summary>
        private bool isFiltering;

        protected IListAdapter ListAdapter
        {
            get => livBaseList.Adapter;
            // Setting a new adapter also notifies it, so a BaseAdapter subclass redraws its rows
            // at once.
            set
            {
                livBaseList.Adapter = value;
                if (value is BaseAdapter a)
                {
                    a.NotifyDataSetChanged();
                }
            }
        }

        /// <summary>
        /// Null by default, which makes FilterNow return at once and makes a full reload skip the
        /// filter step.
        /// </summary>
        protected virtual IFilterable FilterModel => null;

        protected string LastQueryText => lastQueryText;

        protected BaseListActivity()
        {
            // FilterNow is the debounced action, with 500 passed as the debounce argument.
            this.filterDebouncer = new DebounceHelper(FilterNow, 500);
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.CommonListActivity);
            livBaseList.ItemClick += (sender, e) => OnListItemClick(livBaseList, e.View, e.Position, e.Id);
            livBaseList.ItemLongClick += (sender, e) => OnListItemLongClick(livBaseList, e.View, e.Position, e.Id);
            btnFab.AttachToListView(livBaseList);
            btnFab.Click += OnBtnFabClicked;
        }

        /// <summary>
        /// Does the same wiring as OnCreate but with the navigated content view. It calls
        /// BaseActivity.OnCreate directly, so a subclass calls it in place of base.OnCreate;
        /// calling both would set the content view twice and attach each handler twice.
        /// </summary>
        protected void OnCreateNavigated(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetNavigatedContentView(Resource.Layout.CommonListActivity);
            livBaseList.ItemClick += (sender, e) => OnListItemClick(livBaseList, e.View, e.Position, e.Id);
            livBaseList.ItemLongClick += (sender, e) => OnListItemLongClick(livBaseList, e.View, e.Position, e.Id);
            btnFab.AttachToListView(livBaseList);
            btnFab.Click += OnBtnFabClicked;
        }

        protected virtual void OnListItemClick(ListView l, View v, int position, long id)
        { }

        protected virtual void OnListItemLongClick(ListView l, View v, int position, long id)
        { }

        protected virtual void OnBtnFabClicked(object sender, EventArgs e)
        { }

        protected virtual void RefreshModel()
        { }

        protected virtual int GetModelCount()
        {
            return 0;
        }

        protected virtual void SetEmptyAdapter()
        { }

        protected virtual void RefreshAdapter(bool modelRefreshed)
        { }

        /// <summary>
        /// Clears the list first, on the calling thread, so stale rows are not shown during the
        /// reload. The remaining steps run in one background action, and onSuccess runs only after
        /// RefreshAdapter returns. If any step throws, the later steps and onSuccess are skipped.
        /// </summary>
        protected void RefreshModelAndAdapterInBackground(Action onSuccess = null)
        {
            SetEmptyAdapter();

            ApplicationDomain.InvokeBackgroundAction(() =>
            {
                Log.Info("MineLor", $"{nameof(RefreshModelAndAdapterInBackground)}: Refreshing model");

                RefreshModel();

                Log.Info("MineLor", $"{nameof(RefreshModelAndAdapterInBackground)}: Setting search filter \"{lastQueryText}\" to model");
                // Applies the current search again so the reloaded model still shows filtered
                // results.
                FilterModel?.SetFilter(lastQueryText);

                Log.Info("MineLor", $"{nameof(RefreshModelAndAdapterInBackground)}: Getting model count");
                GetModelCount();

                Log.Info("MineLor", $"{nameof(RefreshModelAndAdapterInBackground)}: Refreshing adapter");
                // Passes true to say the model itself was reloaded, unlike the false that
                // FilterNow passes.
                RefreshAdapter(true);

                Log.Info("MineLor", $"{nameof(RefreshModelAndAdapterInBackground)}: Refreshing adapter completed");

                onSuccess?.Invoke();

            }, waitBeforeMessage: 500);
        }

        #region SearchView listeners

        public bool OnQueryTextChange(string newText)
        {
            // Returns true to mark the change as handled; filtering happens later, when the
            // debouncer fires.
            lastQueryText = newText;

            Log.Info("MineLor", $"{nameof(OnQueryTextChange)}: Setting search filter to \"{newText}\" and starting debounce");

            filterDebouncer.Signal();

            return true;
        }

        public bool OnQueryTextSubmit(string query)
        {
            lastQueryText = query;

            // A submit skips the debounce and filters at once with the submitted text.
            FilterNow();

            return true;
        }

        private void FilterNow()
        {
            // Read once, so the background action uses the same instance even if FilterModel later
            // returns another.
            var filterModel = FilterModel;
            if (filterModel == null)
                return;

            if (isFiltering)
            {
                // A pass is already running, so this signals again to get another pass afterwards.
                // Because SetFilter reads lastQueryText only when it runs, that later pass uses
                // the newest text.
                filterDebouncer.Signal();
                return;
            }

            isFiltering = true;

            ApplicationDomain.InvokeBackgroundAction(() =>
            {
                Log.Info("MineLor", $"{nameof(FilterNow)}: Setting search filter \"{lastQueryText}\" to model");
                filterModel.SetFilter(lastQueryText);

                Log.Info("MineLor", $"{nameof(FilterNow)}: Getting model count");
                GetModelCount();

                Log.Info("MineLor", $"{nameof(FilterNow)}: Refreshing adapter");
                RefreshAdapter(false);

                Log.Info("MineLor", $"{nameof(FilterNow)}: Refreshing adapter completed");

                isFiltering = false;

            }, waitBeforeMessage: 500);
        }

        #endregion
    }
}
