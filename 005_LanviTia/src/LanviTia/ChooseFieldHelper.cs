/*
 * Lets the button next to a text entry pick a customer, item, location or user for data fields
 * that name one, instead of typing the name. AttachHandlers filters fields through
 * CanChooseDataField and creates a helper, which the button's Click subscription then keeps alive.
 * Each click starts the matching chooser activity through the owning activity. A delegate given to
 * DataHelper.FireAndForget waits on the activity's shared result event, reads the result code and
 * data, and looks the returned id up in that type's cache. On the UI thread it then writes the
 * name into the entry and calls the callback.
 */
using System;
using Android.Widget;
using LanviTia.Activities;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace LanviTia
{
    internal sealed class ChooseFieldHelper
    {
        private readonly BaseActivity activity;

        /// <summary>
        /// Receives the chosen record's name, and is written only inside RunOnUiThread.
        /// </summary>
        private readonly EditText entry;

        private readonly Button button;

        /// <summary>
        /// Its StrongField decides which chooser a click opens. The same groups are listed in
        /// CanChooseDataField.
        /// </summary>
        private readonly DbField field;

        /// <summary>
        /// Optional callback taking the chosen record and its name. In the chooser cases, a null
        /// callback also leaves the entry unchanged.
        /// </summary>
        private readonly Action<object, string> onSelection;

        private ChooseFieldHelper(BaseActivity activity, EditText entry, Button button, DbField field, Action<object, string> onSelection)
        {
            this.activity = activity;
            this.entry = entry;
            this.button = button;

            this.field = field;

            this.onSelection = onSelection;
        }

        /// <summary>
        /// Fields outside the chooser groups get no handler, so the button does nothing for them.
        /// The new helper needs no stored reference, because the Click subscription holds it.
        /// </summary>
        public static void AttachHandlers(BaseActivity activity, EditText entry, Button button, DbField field, Action<object, string> onSelection = null)
        {
            if (!CanChooseDataField(field))
                return;

            var tag = new ChooseFieldHelper(activity, entry, button, field, onSelection);
            tag.Attach();
        }

        private void Attach()
        {
            // With no button there is nothing to click, and the helper stays unused.
            if (button != null)
                button.Click += this.ButtonOnClicked;
        }

        private void ButtonOnClicked(object sender, EventArgs eventArgs)
        {
            // Each group of fields maps to one chooser activity and one result extra key:
            // customerId, itemId, locationId or userId.
            switch (field.StrongField)
            {
                case DataField.ChildCustomerName:
                case DataField.CustomerName:
                case DataField.IssuerName:

                    var customerIntent = new Android.Content.Intent(this.activity, typeof(ChooseEditPartners));
                    customerIntent.PutExtra("showAllPartners", true);                    
                    // The chooser is started first. The delegate then blocks on
                    // ProxyCallActivityResultEvent until the activity signals a result, so the
                    // click handler itself does not wait.
                    this.activity.ProxyCallStartActivityForResult(customerIntent);

                    DataHelper.FireAndForget(() =>
                    {
                        this.activity.ProxyCallActivityResultEvent.WaitOne();                        
                        // Any result code other than Ok, such as Canceled, ends here with no
                        // change to the entry or callback.
                        if (this.activity.ProxyCallResultCode != Android.App.Result.Ok)
                            return;

                        // The id falls back to 1 if the result data lacks customerId.
                        long id = this.activity.ProxyCallResultData.GetLongExtra("customerId", 1);
                        Partner customer = Partner.Cache.GetById(id);
                        if (customer != null && this.onSelection != null)
                        {
                            // Android widgets may only be changed on the UI thread, so the entry
                            // update and callback are posted there.
                            activity.RunOnUiThread(() =>
                            {
                                entry.Text = customer.Name;
                                onSelection(customer, customer.Name);
                            });
                        }
                    });                    
                    break;

                case DataField.ChildItemDescription:
                case DataField.ChildItemSKU:
                case DataField.ItemDescription:
                case DataField.ItemSKU:
                case DataField.PaletteItemDescription:

                    // This follows the customer flow, but the item chooser gets no extra and the
                    // result is read from itemId.
                    var itemIntent = new Android.Content.Intent(this.activity, typeof(ChooseEditItems));                    
                    this.activity.ProxyCallStartActivityForResult(itemIntent);

                    DataHelper.FireAndForget(() =>
                    {
                        this.activity.ProxyCallActivityResultEvent.WaitOne();
                        if (this.activity.ProxyCallResultCode != Android.App.Result.Ok)
                            return;

                        long id = this.activity.ProxyCallResultData.GetLongExtra("itemId", 1);
                        Item item = Item.Cache.GetById(id);
                        if (item != null && this.onSelection != null)
                        {
                            activity.RunOnUiThread(() =>
                            {
                                entry.Text = item.Name;
                                onSelection(item, item.Name);
                            });
                        }
                    });

                    break;

                case DataField.ActualSourceLocationName:
                case DataField.ActualTargetLocationName:
                case DataField.LocationName:

                    var warehouseIntent = new Android.Content.Intent(this.activity, typeof(ChooseEditLocations));
                    // This follows the customer flow, with the showAllLocations flag and the
                    // locationId result key.
                    warehouseIntent.PutExtra("showAllLocations", true);
                    this.activity.ProxyCallStartActivityForResult(warehouseIntent);

                    DataHelper.FireAndForget(() =>
                    {
                        this.activity.ProxyCallActivityResultEvent.WaitOne();
                        if (this.activity.ProxyCallResultCode != Android.App.Result.Ok)
                            return;

                        long id = this.activity.ProxyCallResultData.GetLongExtra("locationId", 1);
                        Location location = Location.Cache.GetById(id);
                        if (location != null && this.onSelection != null)
                        {
                            activity.RunOnUiThread(() =>
                            {
                                entry.Text = location.Name;
                                onSelection(location, location.Name);
                            });
                        }
                    });
                    break;

                case DataField.AddedByUserName:
                case DataField.ModifiedByUserName:
                case DataField.UserName:

                    // This follows the same flow again: the user chooser gets no extra and returns
                    // userId.
                    var userIntent = new Android.Content.Intent(this.activity, typeof(ChooseEditUsers));
                    this.activity.ProxyCallStartActivityForResult(userIntent);

                    DataHelper.FireAndForget(() =>
                    {
                        this.activity.ProxyCallActivityResultEvent.WaitOne();
                        if (this.activity.ProxyCallResultCode != Android.App.Result.Ok)
                            return;

                        long id = this.activity.ProxyCallResultData.GetLongExtra("userId", 1);
                        User user = User.Cache.GetById(id);
                        if (user != null && this.onSelection != null)
                        {
                            activity.RunOnUiThread(() =>
                            {
                                entry.Text = user.Name;
                                onSelection(user, user.Name);
                            });
                        }
                    });

                    break;

                default:
                    // Other fields clear the entry and report a null record with empty text.
                    entry.Text = string.Empty;
                    this.onSelection?.Invoke(null, string.Empty);
                    break;
            }
        }

        /// <summary>
        /// Must list the same groups as ButtonOnClicked. A field added here but not there would
        /// reach its default case and clear the entry on click. The field must be non-null, since
        /// StrongField is read directly.
        /// </summary>
        public static bool CanChooseDataField(DbField field)
        {
            switch (field.StrongField)
            {
                case DataField.ChildCustomerName:
                case DataField.CustomerName:
                case DataField.IssuerName:
                    return true;

                case DataField.ChildItemDescription:
                case DataField.ChildItemSKU:
                case DataField.ItemDescription:
                case DataField.ItemSKU:
                case DataField.PaletteItemDescription:
                    return true;

                case DataField.ActualSourceLocationName:
                case DataField.ActualTargetLocationName:
                case DataField.LocationName:
                    return true;

                case DataField.AddedByUserName:
                case DataField.ModifiedByUserName:
                case DataField.UserName:
                    return true;

                default:
                    return false;
            }
        }
    }
}
