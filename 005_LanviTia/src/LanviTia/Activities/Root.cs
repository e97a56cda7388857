/*
 * Routes incoming requests to the right screen. The activity has no title bar. On creation and on
 * every new intent, Route runs as a background action. It checks the intent's extras in a fixed
 * order, and the first one present decides which activity to start, which is then marked with
 * "startedByRoot". Most branches first call AutoLoginUser and stop if it returns true. The login,
 * connection, workstation, database and upgrade branches skip that check. When the activity
 * resumes after a back press, it tears down the business domain and finishes.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Warehouse.Business;
using Warehouse.Data;
using Warehouse.Sync;

namespace LanviTia.Activities
{
    [Android.App.Activity]
    class Root : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Requesting a window feature must happen before any content is set, which is why it
            // comes right after base.OnCreate.
            Window.RequestFeature(WindowFeatures.NoTitle);

            Route();
        }

        protected override void OnNewIntent(Intent intent)
        {
            // The screens reach Root with ClearTop | SingleTop: the Root already at the bottom
            // of the task gets the request here and routes it like a fresh start.
            base.OnNewIntent(intent);
            // Route reads the activity's Intent property, so it is replaced first. Otherwise the
            // new request would be routed using the old extras.
            Intent = intent;
            Route();
        }

        void Route()
        {
            // All the checks and the StartActivity call run inside this action, so each "return"
            // below only leaves the action and starts nothing.
            ApplicationDomain.InvokeBackgroundAction(() =>
            {
                Intent intent;

                // "operationType" is checked before every "do..." extra, so it wins when an intent
                // carries both.
                if (Intent.HasExtra("operationType"))
                {
                    if (AutoLoginUser())
                        return;

                    // HasExtra was already checked, so the -1 default is only a formality here.
                    var type = (OperationType)Intent.GetIntExtra("operationType", -1);
                    // With "direct", the operation screen for the type is opened straight away and
                    // receives the type and the autosave id. Without it,
                    // ChooseEditLocations.AutoEnterGroups builds the intent.
                    if (Intent.GetBooleanExtra("direct", false))
                    {
                        Type activityType = null;
                        switch (type)
                        {
                            case OperationType.Sale:
                                activityType = typeof(OperationSale);
                                break;
                            case OperationType.Purchase:
                                activityType = typeof(OperationPurchase);
                                break;
                            case OperationType.Transfer:
                                activityType = typeof(OperationTransfer);
                                break;
                            case OperationType.StockTaking:
                                activityType = typeof(OperationStockTaking);
                                break;
                            case OperationType.Waste:
                                activityType = typeof(OperationWaste);
                                break;
                            case OperationType.SalesOrder:
                                activityType = typeof(OperationSalesOrder);
                                break;
                            case OperationType.PurchaseOrder:
                                activityType = typeof(OperationPurchaseOrder);
                                break;
                            case OperationType.Production:
                                break;
                        }

                        intent = new Intent(this, activityType);
                        intent.PutExtra("operationType", (int)type);
                        // GetStringExtra gives null when the incoming intent has no "autosaveId",
                        // and that null is passed on as is.
                        intent.PutExtra("autosaveId", Intent.GetStringExtra("autosaveId"));
                    }
                    else
                        intent = ChooseEditLocations.AutoEnterGroups(this, type);
                }
                else if (Intent.HasExtra("doInvoice"))
                {
                    if (AutoLoginUser())
                        return;

                    intent = new Intent(this, typeof(NewInvoice));
                    // Copies every incoming extra to the invoice screen, including the "doInvoice"
                    // flag itself.
                    intent.PutExtras(Intent.Extras);
                }
                else if (Intent.HasExtra("doRsGeWaybill"))
                {
                    if (AutoLoginUser())
                        return;

                    intent = new Intent(this, typeof(NewRsGeWaybill));
                    // As with invoices, all incoming extras, including "doRsGeWaybill", are passed
                    // on unchanged.
                    intent.PutExtras(Intent.Extras);
                }
                else if (Intent.HasExtra("doPriceChecker"))
                {
                    if (AutoLoginUser())
                        return;

                    intent = new Intent(this, typeof(PriceChecker));
                }
                else if (Intent.HasExtra("doReports"))
                {
                    if (AutoLoginUser())
                        return;

                    intent = new Intent(this, typeof(ReportsList));
                    // Tells ReportsList which entry to open at; the other list screens get no
                    // extra besides "startedByRoot".
                    intent.PutExtra("root", "mnuReports");
                }
                else if (Intent.HasExtra("doInventory"))
                {
                    if (AutoLoginUser())
                        return;

                    intent = new Intent(this, typeof(ChooseEditItems));
                }
                else if (Intent.HasExtra("doVATGroups"))
                {
                    if (AutoLoginUser())
                        return;

                    intent = new Intent(this, typeof(ChooseEditVATGroups));
                }
                else if (Intent.HasExtra("doUsers"))
                {
                    if (AutoLoginUser())
                        return;

                    intent = new Intent(this, typeof(ChooseEditUsers));
                }
                else if (Intent.HasExtra("doDevices"))
                {
                    if (AutoLoginUser())
                        return;

                    intent = new Intent(this, typeof(ChooseEditDevices));
                }
                else if (Intent.HasExtra("doPayments"))
                {
                    if (AutoLoginUser())
                        return;

                    intent = new Intent(this, typeof(ChooseEditPayments));
                }
                else if (Intent.HasExtra("doSettings"))
                {
                    if (AutoLoginUser())
                        return;

                    intent = new Intent(this, typeof(Settings));
                }
                else if (Intent.HasExtra("doArchiveDatabase"))
                {
                    if (AutoLoginUser())
                        return;

                    intent = new Intent(this, typeof(ArchiveDatabase));
                }
                else if (Intent.HasExtra("doAbout"))
                {
                    if (AutoLoginUser())
                        return;

                    intent = new Intent(this, typeof(About));
                }
                else if (Intent.HasExtra("doSeldaNex"))
                {
                    if (AutoLoginUser())
                        return;

                    // Opens cloud management (signing in if needed) without starting any screen from here, so
                    // this branch returns before the startedByRoot mark.
                    DataHelper.FireAndForget(() => SyncHelper.OpenManagement(true));
                    return;
                }
                else if (Intent.HasExtra("doLogin"))
                {
                    // This branch and the four below do not call AutoLoginUser.
                    intent = new Intent(this, typeof(Login));
                }
                else if (Intent.HasExtra("doConnectError"))
                {
                    intent = new Intent(this, typeof(DBConnectError));
                }
                else if (Intent.HasExtra("doChooseWorkstation"))
                {
                    intent = new Intent(this, typeof(ChooseWorkstation));
                }
                else if (Intent.HasExtra("doDatabase"))
                {
                    intent = new Intent(this, typeof(DBConnect));
                }
                else if (Intent.HasExtra("doUpgradeDatabase"))
                {
                    intent = new Intent(this, typeof(DBUpgrade));
                    // Forwards the user id, or -1 when the incoming intent has none.
                    intent.PutExtra("loggedUid", Intent.GetLongExtra("loggedUid", -1));
                }
                else
                    return;

                // Only reached when a branch built an intent. An intent with none of the known
                // extras returns above without starting anything.
                intent.PutExtra("startedByRoot", true);
                StartActivity(intent);
            }, waitBeforeMessage: 500);
        }

        protected override void OnResume()
        {
            // When BackPressed is set, leaving the routed screens back to Root shuts down. The
            // business domain is deinitialized and the Initialized signal reset before finishing,
            // so a later start initializes again. base.OnResume still runs afterwards, as Android
            // requires.
            if (BackPressed)
            {
                BusinessDomain.Deinitialize();
                ApplicationDomain.Initialized.Reset();

                Finish();
            }

            base.OnResume();
        }
    }
}
