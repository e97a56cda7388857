/*
 * Lists goods and preparations so the user can browse, edit or pick them. RefreshModel builds a
 * sorted, searchable item model, and RefreshAdapter binds it to an ItemsAdapter. List taps,
 * long-press menus and scanned barcodes all lead to SelectItem or EditItem. If the activity was
 * started for a result, it returns a single itemId or, in multi-select mode, a JSON list of
 * ItemSelectionInfo built up over several numpad dialogs. Otherwise it opens EditNewItem and
 * reloads the list when that returns Ok. The itemButtonClicked flag ignores further taps until the
 * pending dialog or child activity finishes.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using LanviTia.Adapters;
using LanviTia.Controls;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business;
using static Warehouse.Business.BusinessDomain;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/item")]
    class ChooseEditItems : BaseListActivity
    {
        /// <summary>
        /// These two request codes tell OnActivityResult which results came from creating or
        /// editing an item; only they cause a reload.
        /// </summary>
        private const int REQUEST_CODE_NEW_ITEM = 300;
        private const int REQUEST_CODE_EDIT_ITEM = 301;

        /// <summary>
        /// Items picked so far in multi-select mode. They are saved as JSON in OnSaveInstanceState
        /// so they survive recreation, and all of them are returned in the selectedItems extra.
        /// </summary>
        private List<ItemSelectionInfo> multiSelected = new List<ItemSelectionInfo>();

        private IManageableListModel<Item> model = null;

        /// <summary>
        /// Set when a list tap is handled and cleared when the dialog or activity it opened
        /// completes, or when no action is allowed, so taps in between are ignored.
        /// </summary>
        private bool itemButtonClicked;

        protected override string PageName
        {
            get { return "Choose Edit Items"; }
        }

        protected override IFilterable FilterModel
        {
            get { return model; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            OnCreateNavigated(bundle);

            // When AutoLoginUser returns true, the rest of the setup is skipped.
            if (AutoLoginUser())
                return;

            Title = Translator.GetString("All Items");

            RefreshModelAndAdapterInBackground();
            
            livBaseList.ItemLongClick += livBaseList_ItemLongClick;

            // The bundle is non-null only when the activity is being recreated; this restores the
            // selection written by OnSaveInstanceState.
            if(bundle != null)
                multiSelected = JsonConvert.DeserializeObject<List<ItemSelectionInfo>>(bundle.GetString("multiSelected"));
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutString("multiSelected", JsonConvert.SerializeObject(multiSelected));
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.search_and_add, menu);

            // The add button is shown only to users allowed to create items.
            btnFab.Visibility = RestrictionTree.HasAccess("mnuEditGoodsbtnNew") ? ViewStates.Visible : ViewStates.Gone;

            var searchMenuItem = menu.FindItem(Resource.Id.action_search);
            searchMenuItem.SetTitle(Translator.GetString("Search"));
            var searchView = (Android.Support.V7.Widget.SearchView)searchMenuItem.ActionView;
            searchView.SetOnQueryTextListener(this);

            return base.OnCreateOptionsMenu(menu);
        }

        protected override void OnBtnFabClicked(object sender, System.EventArgs e)
        {
            StartActivityForResult(typeof (EditNewItem), REQUEST_CODE_NEW_ITEM);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // Cleared before anything else so taps work again after any result, including
            // Canceled.
            itemButtonClicked = false;

            base.OnActivityResult(requestCode, resultCode, data);

            if (resultCode != Result.Ok)
                return;

            // Results from other request codes leave the list unchanged.
            if (requestCode != REQUEST_CODE_NEW_ITEM && requestCode != REQUEST_CODE_EDIT_ITEM)
                return;

            RefreshModelAndAdapterInBackground();
        }

        protected override void RefreshModel()
        {
            // Promotion data is fully loaded before the items are read.
            PromotionDescription.Cache.EnsureCompleteLoad();

            // The flags are combined with | so both goods and preparations are included.
            model = Item.GetAll(null, null, false, false, true, ItemType.Good | ItemType.Preparation);
            model.Sort("Name", SortDirection.Ascending);

            // Search text is matched against the code, name and all three barcode fields.
            // Reapplying LastQueryText keeps the current search after a reload.
            model.FilterProperties.Add("Code", "Name", "BarCode", "BarCode2", "BarCode3");
            model.SetFilter(LastQueryText);
        }

        protected override int GetModelCount()
        {
            return model.Count;
        }

        protected override void SetEmptyAdapter()
        {
            ApplicationDomain.Invoke(() =>
            {
                // An empty placeholder list with availability hidden and customer prices.
                ListAdapter = new ItemsAdapter(this,
                    new BindingListModel<Item>(), false, PriceGroup.ToCustomer);
            });
        }

        protected override void RefreshAdapter(bool modelRefreshed)
        {
            var adapter = ListAdapter as ItemsAdapter;

            // If the bound adapter reports removed objects and the model was not just reloaded,
            // the model is rebuilt before it is bound again.
            if (adapter?.HasRemovedObjects == true && !modelRefreshed)
                RefreshModel();

            ApplicationDomain.Invoke(() =>
            {
                // Availability is always shown when browsing standalone; a calling activity must
                // ask for it with the showAvailability extra. The price group comes from the
                // priceGroup extra and defaults to ToCustomer.
                bool showAvailability = this.CallingActivity == null || this.Intent.GetBooleanExtra("showAvailability", false);

                var priceGroup = (PriceGroup)Intent.GetIntExtra("priceGroup", (int)PriceGroup.ToCustomer);
                ListAdapter = new ItemsAdapter(this, model, showAvailability, priceGroup);
            });
        }

        protected override void OnListItemClick(ListView l, View v, int position, long id)
        {
            if (itemButtonClicked)
                return;

            itemButtonClicked = true;

            ItemsAdapter adapter = (ItemsAdapter)ListAdapter;
            Item item = adapter[position];

            // When started for a result, a tap picks the item instead of editing it.
            if (this.CallingActivity != null)
            {
                SelectItem(item.Id);
                return;
            }

            // Without edit permission nothing opens, so the flag is reset to accept the next tap.
            if (RestrictionTree.HasAccess("mnuEditGoodsbtnEdit"))
                EditItem(item.Id);
            else
                itemButtonClicked = false;
        }

        protected override void OnStart()
        {
            base.OnStart();
            // The scanner is active only between OnStart and OnStop, while the list is visible.
            EnableBarcodeScanner();
        }

        protected override void OnStop()
        {
            base.OnStop();
            DisableBarcodeScanner();
        }

        protected internal override void OnBarcodeScanned(object sender, BarcodeScannedArgs e)
        {
            // The barcode lookup runs in the background; the toast or the selection then happens
            // on the UI thread.
            ApplicationDomain.InvokeBackgroundAction(() =>
            {
                Item item = Item.GetByBarCode(e.Barcode);

                RunOnUiThread(() =>
                {
                    if (item == null)
                    {
                        LongToast(Translator.GetString("The item was not found!"));
                        return;
                    }

                    SelectItem(item.Id);
                });
            }, null, 500, true);
        }

        private void SelectItem(long itemId)
        {
            // The standalone path matches OnListItemClick: edit if permitted, otherwise release
            // the tap guard.
            if (this.CallingActivity == null)
            {
                if (RestrictionTree.HasAccess("mnuEditGoodsbtnEdit"))
                    EditItem(itemId);
                else
                    itemButtonClicked = false;
                return;
            }

            // In multi-select mode each item opens a numpad dialog. Choosing "and new" keeps the
            // activity open to pick more; otherwise the whole accumulated list is returned.
            if (Intent.GetBooleanExtra("multiSelect", false))
            {
                ApplicationDomain.InvokeBackgroundAction(() =>
                {
                    Item item = Item.Cache.GetById(itemId);

                    RunOnUiThread(() =>
                    {
                        ItemSelectionNumpad.Show(this, 1D, 0D, (itemInfo, andNew) =>
                        {
                            multiSelected.Add(itemInfo);
                            // The guard is reset in both the confirm and the cancel callbacks, so
                            // the next tap works either way.
                            itemButtonClicked = false;

                            if (andNew)
                                return;

                            Intent intent = new Intent();
                            intent.PutExtra("selectedItems", JsonConvert.SerializeObject(multiSelected));
                            SetResult(Result.Ok, intent);
                            Finish();
                        }, () => { itemButtonClicked = false; }, item,
                        Intent.GetBooleanExtra("showDiscount", false), true);
                    });
                }, null, 500, false);
                return;
            }

            // In single-select mode only the id is returned, in the itemId extra.
            Intent intent2 = new Intent();
            intent2.PutExtra("itemId", itemId);
            SetResult(Result.Ok, intent2);
            Finish();
        }

        private void livBaseList_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // Menu entries depend on permissions; with neither edit nor delete access, no menu
            // appears.
            var items = new List<KeyValuePair<int, string>>();
            if (RestrictionTree.HasAccess("mnuEditGoodsbtnEdit"))
                items.Add(new KeyValuePair<int, string>(Resource.Id.mnuEditItem, Translator.GetString("Edit")));
            if (RestrictionTree.HasAccess("mnuEditGoodsbtnDelete"))
                items.Add(new KeyValuePair<int, string>(Resource.Id.mnuDeleteItem, Translator.GetString("Delete")));

            if (items.Count == 0)
                return;

            ItemsAdapter adapter = (ItemsAdapter)ListAdapter;
            Item item = adapter[e.Position];

            new AlertDialog.Builder(this)
            .SetTitle(item.Name)
            .SetAdapter(new BasicActionsAdapter(this, items.ToArray()), (o, args) =>
            {
                // args.Which indexes the same items list that was given to BasicActionsAdapter, so
                // the position maps straight to a menu id.
                switch (items[args.Which].Key)
                {
                    case Resource.Id.mnuDeleteItem:

                        new AlertDialog.Builder(this)
                        .SetMessage(Translator.GetString("Are you sure you want to delete this item?"))
                        .SetPositiveButton(Translator.GetString("Yes"),
                            (o1, args1) => { adapter.RemoveItemEntity(e.Position); })
                        .SetNegativeButton(Translator.GetString("No"),
                            (o1, args1) => { })
                        .Show();
                        break;
                    case Resource.Id.mnuEditItem:
                        EditItem(item.Id);
                        break;
                }
            })
            .Show();
        }

        private void EditItem(long itemId)
        {
            // New and edit both use EditNewItem; the itemId extra selects the item to edit, and
            // REQUEST_CODE_EDIT_ITEM makes OnActivityResult reload the list on Ok.
            Intent intent = new Intent(this, typeof(EditNewItem));
            intent.PutExtra("itemId", itemId);

            StartActivityForResult(intent, REQUEST_CODE_EDIT_ITEM);
        }
    }
}
