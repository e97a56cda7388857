using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Warehouse.Business.Operations;
using Android.App;
using Android.Content;
using Warehouse.Business;
using Warehouse.Sync;
using Warehouse.Sync.Common;
using Warehouse.Sync.ManageService;

namespace LanviTia
{
    /// <summary>
    /// Android implementation of the hooks for operations at locations managed by SeldaNex. The
    /// annul methods block the calling thread until the user answers a dialog.
    /// </summary>
    class DataExtender : DataExtenderBase
    {
        protected override void WaitForPendingStart(out object context)
        {
            // This only shows a toast and has nothing to hand back, so context is always null.
            ComponentHelper.LongToast(ApplicationDomain.CurrentActivity, Translator.GetString("Waiting for the operation to be completed..."));
            context = null;
        }

        protected override bool CanUseLocationInSeldaNexStockTaking(long locationId, Guid? replicaId)
        {
            // Stock-taking at a SeldaNex location is never allowed on this platform.
            return false;
        }

        /// <summary>
        /// This always refuses. The caller gets the explanation through message.
        /// </summary>
        protected override bool ChangeUserForSeldaNexOperation(Operation operation, out string message)
        {
            message = Translator.GetString("Editing operations with locations not managed by the current database is not allowed! You can create, edit and annul operations only from the database managing the location in the operation.");
            return false;
        }

        protected override void AnnulSeldaNexTransfer(Transfer transfer, Guid? thisReplicaId)
        {
            bool result = false;
            // The dialog is not cancelable, so only the Yes or No button can set this event and
            // release the WaitOne below. If the dialog could be dismissed any other way, the wait
            // would never end.
            var answered = new AutoResetEvent(false);
            new AlertDialog.Builder(ApplicationDomain.CurrentActivity).
                SetCancelable(false).
                SetMessage(Translator.GetString("This transfer is moving items to a location managed by SeldaNex. Do you want to login to SeldaNex and request for annullment?")).
                SetPositiveButton(Translator.GetString("Yes"),
                    delegate(object sender, DialogClickEventArgs args)
                    {
                        result = true;
                        answered.Set();
                    }).
                SetNegativeButton(Translator.GetString("No"),
                    delegate(object sender, DialogClickEventArgs args)
                    {
                        result = false;
                        answered.Set();
                    }).
                Show();
            answered.WaitOne();

            if (!result)
                return;
            
            // A failed login ends the flow without a message of its own.
            if (!SyncHelper.TryLogin())
                return;

            UserProfileDescription profile = SyncHelper.RequestUserProfile(null, false, false, true);

            // This is null when the profile request returned nothing or when the user has no
            // Manager-level group for this replica. Both cases end with the same message.
            var admins = profile?.GetGroup(GroupAccessLevel.Manager, thisReplicaId);
            if (admins == null)
            {
                ShowErrorDialog(Translator.GetString("You don't have Manager or higher level access to the group that this database is part of. Another manager or administrator can give you such accees and let you annul transfers to locations managed by SeldaNex."));
                return;
            }

            // Ids are formatted with the invariant culture, so the request does not depend on the
            // device locale.
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "GroupId", admins.Id.ToString() },
                { "Number", transfer.Id.ToString(System.Globalization.CultureInfo.InvariantCulture) },
                { "UserId", BusinessDomain.LoggedInUser.Id.ToString(System.Globalization.CultureInfo.InvariantCulture) }
            };

            AsyncHelper<AnnullTransferForPortalLocationCompletedEventArgs> helper = new AsyncHelper<AnnullTransferForPortalLocationCompletedEventArgs>();
            Manage serviceClient = helper.GetManagingInstance();
            // Subscribe before Run so the completion event is not missed.
            serviceClient.AnnullTransferForPortalLocationCompleted += helper.CompletedHandler;
            helper.Run(serviceClient.AnnullTransferForPortalLocationAsync, parameters, true);

            string callError = helper.TryGetErrorMessage();
            // Check this prefix before the general error branch, because this message would also
            // match the callError != null test. The item name is the text after the prefix:
            // "InsufficientItemAvailabilityException:Milk" gives "Milk".
            if (callError != null && callError.StartsWith("InsufficientItemAvailabilityException:"))
                ShowErrorDialog(string.Format(Translator.GetString("The transfer cannot be annulled due to insufficient availability of item \"{0}\"."), callError.Substring("InsufficientItemAvailabilityException:".Length)));
            else if (helper.Error || callError != null)
            {
                // Prefer the captured exception. Otherwise wrap the server message so the failure
                // is still logged.
                ErrorHandling.LogException(helper.LastError ?? new Exception(callError));

                ShowErrorDialog(Translator.GetString("An error occurred while annulling the transfer operation!"));
            }
            else
            {
                // Local data is not changed here. The annulled state only arrives through the next
                // sync from SeldaNex.
                SyncClient.ReSync();

                ShowErrorDialog(Translator.GetString("The operation completed successfully. The updated information will be synchronized from SeldaNex shortly."));
            }
        }

        /// <summary>
        /// Same flow as AnnulSeldaNexTransfer: confirm, log in, check Manager access, call the
        /// service, then resync on success.
        /// </summary>
        protected override void AnnulSeldaNexSale(Sale sale, Guid? thisReplicaId)
        {
            bool result = false;
            var answered = new AutoResetEvent(false);
            new AlertDialog.Builder(ApplicationDomain.CurrentActivity).
                SetCancelable(false).
                SetMessage(Translator.GetString("This sale is made from a location managed by SeldaNex. Do you want to login to SeldaNex and request for annullment?")).
                SetPositiveButton(Translator.GetString("Yes"),
                    delegate(object sender, DialogClickEventArgs args)
                    {
                        result = true;
                        answered.Set();
                    }).
                SetNegativeButton(Translator.GetString("No"),
                    delegate(object sender, DialogClickEventArgs args)
                    {
                        result = false;
                        answered.Set();
                    }).
                Show();
            answered.WaitOne();

            if (!result)
                return;

            if (!SyncHelper.TryLogin())
                return;

            UserProfileDescription profile = SyncHelper.RequestUserProfile(null, false, false, true);

            var admins = profile?.GetGroup(GroupAccessLevel.Manager, thisReplicaId);
            if (admins == null)
            {
                ShowErrorDialog(Translator.GetString("You don't have Manager or higher level access to the group that this database is part of. Another manager or administrator can give you such accees and let you annul sales for locations managed by SeldaNex."));
                return;
            }

            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "GroupId", admins.Id.ToString() },
                { "Number", sale.Id.ToString(System.Globalization.CultureInfo.InvariantCulture) },
                { "UserId", BusinessDomain.LoggedInUser.Id.ToString(System.Globalization.CultureInfo.InvariantCulture) }
            };

            AsyncHelper<AnnullSaleForPortalLocationCompletedEventArgs> helper = new AsyncHelper<AnnullSaleForPortalLocationCompletedEventArgs>();
            Manage serviceClient = helper.GetManagingInstance();
            serviceClient.AnnullSaleForPortalLocationCompleted += helper.CompletedHandler;
            helper.Run(serviceClient.AnnullSaleForPortalLocationAsync, parameters, true);

            string callError = helper.TryGetErrorMessage();
            if (callError != null && callError.StartsWith("InsufficientItemAvailabilityException:"))
                ShowErrorDialog(string.Format(Translator.GetString("The sale cannot be annulled due to insufficient availability of item \"{0}\"."), callError.Substring("InsufficientItemAvailabilityException:".Length)));
            else if (helper.Error || callError != null)
            {
                ErrorHandling.LogException(helper.LastError ?? new Exception(callError));

                ShowErrorDialog(Translator.GetString("An error occurred while annulling the sale operation!"));
            }
            else
            {
                SyncClient.ReSync();

                ShowErrorDialog(Translator.GetString("The operation completed successfully. The updated information will be synchronized from SeldaNex shortly."));
            }
        }

        /// <summary>
        /// Same flow as AnnulSeldaNexTransfer, applied to a stock-taking.
        /// </summary>
        protected override void AnnulSeldaNexStockTaking(StockTaking stockTaking, Guid? thisReplicaId)
        {
            bool result = false;
            var answered = new AutoResetEvent(false);
            new AlertDialog.Builder(ApplicationDomain.CurrentActivity).
                SetCancelable(false).
                SetMessage(Translator.GetString("This stock-taking is made from a location managed by SeldaNex. Do you want to login to SeldaNex and request for annullment?")).
                SetPositiveButton(Translator.GetString("Yes"),
                    delegate(object sender, DialogClickEventArgs args)
                    {
                        result = true;
                        answered.Set();
                    }).
                SetNegativeButton(Translator.GetString("No"),
                    delegate(object sender, DialogClickEventArgs args)
                    {
                        result = false;
                        answered.Set();
                    }).
                Show();
            answered.WaitOne();

            if (!result)
                return;

            if (!SyncHelper.TryLogin())
                return;

            UserProfileDescription profile = SyncHelper.RequestUserProfile(null, false, false, true);

            var admins = profile?.GetGroup(GroupAccessLevel.Manager, thisReplicaId);
            if (admins == null)
            {
                ShowErrorDialog(Translator.GetString("You don't have Manager or higher level access to the group that this database is part of. Another manager or administrator can give you such accees and let you annul stock-takings for locations managed by SeldaNex."));
                return;
            }

            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "GroupId", admins.Id.ToString() },
                { "Number", stockTaking.Id.ToString(System.Globalization.CultureInfo.InvariantCulture) },
                { "UserId", BusinessDomain.LoggedInUser.Id.ToString(System.Globalization.CultureInfo.InvariantCulture) }
            };

            AsyncHelper<AnnullStockTakingForPortalLocationCompletedEventArgs> helper = new AsyncHelper<AnnullStockTakingForPortalLocationCompletedEventArgs>();
            Manage serviceClient = helper.GetManagingInstance();
            serviceClient.AnnullStockTakingForPortalLocationCompleted += helper.CompletedHandler;
            helper.Run(serviceClient.AnnullStockTakingForPortalLocationAsync, parameters, true);

            string callError = helper.TryGetErrorMessage();
            if (callError != null && callError.StartsWith("InsufficientItemAvailabilityException:"))
                ShowErrorDialog(string.Format(Translator.GetString("The stock-taking cannot be annulled due to insufficient availability of item \"{0}\"."), callError.Substring("InsufficientItemAvailabilityException:".Length)));
            else if (helper.Error || callError != null)
            {
                ErrorHandling.LogException(helper.LastError ?? new Exception(callError));

                ShowErrorDialog(Translator.GetString("An error occurred while annulling the stock-taking operation!"));
            }
            else
            {
                SyncClient.ReSync();

                ShowErrorDialog(Translator.GetString("The operation completed successfully. The updated information will be synchronized from SeldaNex shortly."));
            }
        }

        /// <summary>
        /// This is not modal and does not wait, so it returns as soon as the dialog is shown. It is
        /// also used for the success message.
        /// </summary>
        static void ShowErrorDialog(string message)
        {
            new AlertDialog.Builder(ApplicationDomain.CurrentActivity).
                SetMessage(message).
                SetNeutralButton(Translator.GetString("Close"), delegate(object sender, DialogClickEventArgs args) { }).
                Show();
        }
    }
}
