/*
 * Lists all users with a search filter, and lets a caller pick one or lets the user create, edit
 * and delete users. Each action is gated by RestrictionTree access keys. The list is rebuilt
 * through the base class's background refresh. RefreshModel loads, sorts and filters the users.
 * RefreshAdapter wraps the result in a new UsersAdapter. Returning from EditNewUser with an Ok
 * result triggers the same refresh. A tap either returns the chosen user id or opens the editor. A
 * long press offers Edit and Delete in a dialog.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using LanviTia.Adapters;
using System;
using System.Collections.Generic;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/ic_action_accounts")]
    class ChooseEditUsers : BaseListActivity
    {
        protected override string PageName => "Choose Edit Users";
        /// <summary>
        /// Exposes the current model to the base list's search; the object is replaced each time
        /// RefreshModel runs.
        /// </summary>
        protected override Warehouse.Data.Model.IFilterable FilterModel => model;

        /// <summary>
        /// These request codes tell the two EditNewUser launches apart in OnActivityResult, though
        /// both lead to the same refresh.
        /// </summary>
        private const int REQUEST_CODE_NEW_USER = 300;
        private const int REQUEST_CODE_EDIT_USER = 301;

        private Warehouse.Data.Model.IManageableListModel<User> model;

        protected override void OnCreate(Bundle bundle)
        {
            OnCreateNavigated(bundle);

            if (AutoLoginUser())
            {
                return;
            }

            Title = Translator.GetString("Users");

            RefreshModelAndAdapterInBackground();
            livBaseList.ItemLongClick += livBaseList_ItemLongClick;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.MenuEditUsers, menu);

            // The button's visibility is decided each time the options menu is built, from the
            // "mnuEditUsersbtnNew" access key.
            btnFab.Visibility = BusinessDomain.RestrictionTree.HasAccess("mnuEditUsersbtnNew") ? ViewStates.Visible : ViewStates.Gone;

            var item = menu.FindItem(Resource.Id.mnuSearch);
            item.SetTitle(Translator.GetString("Search"));

            var searchView = (Android.Support.V7.Widget.SearchView)item.ActionView;
            // This activity handles search queries. The last query is kept in LastQueryText, which
            // RefreshModel reapplies.
            searchView.SetOnQueryTextListener(this);

            return base.OnCreateOptionsMenu(menu);
        }

        protected override void OnBtnFabClicked(object sender, EventArgs e)
        {
            StartActivityForResult(typeof(EditNewUser), REQUEST_CODE_NEW_USER);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // A cancelled editor leaves the list as it is. Only an Ok result for one of the two
            // request codes reloads it.
            if (resultCode != Result.Ok)
            {
                return;
            }

            switch (requestCode)
            {
                case REQUEST_CODE_NEW_USER:
                case REQUEST_CODE_EDIT_USER:
                    RefreshModelAndAdapterInBackground();
                    break;
            }
        }

        protected override void RefreshModel()
        {
            // Users are sorted by Name, matched on Code and Name, and filtered by the last query,
            // so a reload keeps the current search.
            model = User.GetAll();
            model.Sort("Name", Warehouse.Data.SortDirection.Ascending);
            model.FilterProperties.Add("Code", "Name");
            model.SetFilter(LastQueryText);
        }

        protected override int GetModelCount()
        {
            return model.Count;
        }

        protected override void SetEmptyAdapter()
        {
            // Adapter assignment goes through ApplicationDomain.Invoke here, the same way as in
            // RefreshAdapter.
            ApplicationDomain.Invoke(() => ListAdapter = new UsersAdapter(this, new Warehouse.Data.Model.BindingListModel<User>()));
        }

        protected override void RefreshAdapter(bool modelRefreshed = false)
        {
            var adapter = ListAdapter as UsersAdapter;
            // If entities were removed through the current adapter and the caller has not just
            // reloaded the model, the model is reloaded first. This means the new adapter is built
            // from fresh data instead of the model the removals came from.
            if (adapter?.HasRemovedObjects == true && !modelRefreshed)
            {
                RefreshModel();
            }

            ApplicationDomain.Invoke(() => ListAdapter = new UsersAdapter(this, model));
        }

        protected override void OnListItemClick(ListView l, View v, int position, long id)
        {
            UsersAdapter adapter = (UsersAdapter)ListAdapter;
            User user = adapter[position];

            // A non-null CallingActivity means this screen was started for a result. The tap then
            // returns the user's id with Ok and closes. Otherwise the user is edited if allowed;
            // without access the tap does nothing.
            if (CallingActivity != null)
            {
                Intent intent = new Intent();
                intent.PutExtra("userId", user.Id);
                SetResult(Result.Ok, intent);
                Finish();
            }
            else if (BusinessDomain.RestrictionTree.HasAccess("mnuEditUsersbtnEdit"))
            {
                EditUser(user);
            }
        }

        private void livBaseList_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // Only permitted actions are added. Each key is the action's drawable id, which the
            // click handler below switches on.
            var items = new List<KeyValuePair<int, string>>();

            if (BusinessDomain.RestrictionTree.HasAccess("mnuEditUsersbtnEdit"))
            {
                items.Add(new KeyValuePair<int, string>(Resource.Drawable.EditAction, Translator.GetString("Edit")));
            }

            if (BusinessDomain.RestrictionTree.HasAccess("mnuEditUsersbtnDelete"))
            {
                items.Add(new KeyValuePair<int, string>(Resource.Drawable.DeleteAction, Translator.GetString("Delete")));
            }

            // With neither Edit nor Delete access, no dialog is shown.
            if (items.Count == 0)
            {
                return;
            }

            var adapter = (UsersAdapter)ListAdapter;
            User user = adapter[e.Position];

            new Android.App.AlertDialog.Builder(this)
                .SetTitle(user.Name)
                .SetAdapter(new BasicActionsAdapter(this, items.ToArray()), (object o, DialogClickEventArgs args) =>
                {
                    // args.Which indexes the items list, whose order matches the adapter built
                    // from it.
                    switch (items[args.Which].Key)
                    {
                        case Resource.Drawable.DeleteAction:
                            var loggedInUser = BusinessDomain.LoggedInUser;
                            // A non-super user may delete only users of strictly lower level, so
                            // an equal level is refused. A super user skips this check but, like
                            // everyone, still cannot delete themselves.
                            if (loggedInUser.UserLevel != Warehouse.Business.Entities.UserAccessLevel.SuperUser && user.UserLevel >= loggedInUser.UserLevel)
                            {
                                LongToast(Translator.GetString("Deleting users with access level higher or equal of the current's one is not allowed!"));
                                return;
                            }

                            if (user.Id == loggedInUser.Id)
                            {
                                LongToast(Translator.GetString("Cannot delete the currently active user!"));
                                return;
                            }

                            new Android.App.AlertDialog.Builder(this)
                                .SetMessage(String.Format(Translator.GetString("Do you want to delete user with name \"{0}\"?"), user.Name))
                                .SetPositiveButton(Translator.GetString("Yes"), (object o1, DialogClickEventArgs args1) => { adapter.RemoveEntity(e.Position); })
                                .SetNegativeButton(Translator.GetString("No"), (object o1, DialogClickEventArgs args1) => { })
                                .Show();
                            break;
                        case Resource.Drawable.EditAction:
                            EditUser(user);
                            break;
                    }
                })
                .Show();
        }

        private void EditUser(User user)
        {
            // A user with Id 1 is refused before the CanEdit check. Each refusal shows a toast and
            // opens no editor.
            if (user.Id == 1)
            {
                LongToast(String.Format(Translator.GetString("Cannot edit the default user \"{0}\"!"), user.Name));
                return;
            }

            if (!user.CanEdit())
            {
                LongToast(Translator.GetString("Editing users with access level higher or equal of the current's one is not allowed!"));
                return;
            }

            var editNewUserIntent = new Intent(this, typeof(EditNewUser));
            // The userId extra tells EditNewUser which user to load; the new-user path starts it
            // without this extra.
            editNewUserIntent.PutExtra("userId", user.Id);
            StartActivityForResult(editNewUserIntent, REQUEST_CODE_EDIT_USER);
        }
    }
}
