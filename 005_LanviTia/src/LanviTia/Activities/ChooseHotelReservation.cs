/*
 * Lets the user search for hotel reservations and pick one that can take the current payment as a
 * room charge. Before starting the activity, the caller sets the static AvailableSearchTypes and
 * SearchCallback and passes the amount in the "PaymentAmount" extra; the chosen reservation comes
 * back through the static Selected property. The search-by button opens a single-choice dialog,
 * whose choice is saved in the HotelLink config and shown on the button. The search button runs
 * SearchCallback in a background action and shows the result on the list. A recognized card fills
 * the search box and runs a key search the same way.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using LanviTia.Adapters;
using Warehouse.AdvancedOperations.HotelLink;
using Warehouse.AdvancedOperations.HotelLink.Model;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;
using static Android.Views.View;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/sale")]
    internal class ChooseHotelReservation : BaseActivity
    {
        [AndroidView] private readonly ListView livBaseList = null;
        [AndroidView] private readonly Button btnSearchBy = null;
        [AndroidView] private readonly TextView txtSearch = null;
        [AndroidView] private readonly Button btnSearch = null;
        [AndroidView] private readonly TextView lblNoData = null;

        /// <summary>
        /// Amount to be charged, read from the intent extra, or 0 when the extra is missing. It is
        /// passed to each adapter, and row taps compare it with each credit limit.
        /// </summary>
        private double paymentAmount;

        /// <summary>
        /// Static so the results outlive an activity recreation; OnCreate shows them again when a
        /// saved bundle is present.
        /// </summary>
        private static HotelReservation[] lastResult;

        //When this activity starts, the calling code must provide a delegate to do a search using the actual interface to HotelLink 
        //and it must provide a list of available search types
        public static HotelReservationSearchType[] AvailableSearchTypes { get; set; }
        public static Func<string, HotelReservationSearchType, HotelReservation[]> SearchCallback { get; set; }

        /// <summary>
        /// Set when an acceptable reservation is tapped. It is the only way the choice reaches the
        /// caller, since the Ok result carries no data.
        /// </summary>
        public static HotelReservation Selected { get; set; }

        private IListAdapter ListAdapter
        {
            get => livBaseList.Adapter;
            set
            {
                livBaseList.Adapter = value;
                if (value is BaseAdapter a)
                {
                    a.NotifyDataSetChanged();
                }
            }
        }

        protected override string PageName => "Hotel Link Reservation Search";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetNavigatedContentView(Resource.Layout.ChooseReservation);

            livBaseList.ItemClick += (sender, e) => OnListItemClick(e.Position);

            if (AutoLoginUser()) return;

            Title = Translator.GetString("Search For Reservations");

            paymentAmount = Intent.GetDoubleExtra("PaymentAmount", 0);

            // A saved bundle means the activity is being recreated, so the last results are
            // restored instead of showing an empty list.
            if (bundle != null && lastResult != null)
            {
                SetAdapter(lastResult);
            }
            else
            {
                SetEmptyAdapter();
            }

            btnSearchBy.Click += (sender, args) =>
                {
                    // Dialog entries are built only for the types the caller made available, in
                    // the fixed order Room, Guest, Key, Company, Event.
                    var allSearchTypes = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<HotelReservationSearchType, string>>();

                    if (AvailableSearchTypes.Contains(HotelReservationSearchType.Room)) allSearchTypes.Add(new
                        System.Collections.Generic.KeyValuePair<HotelReservationSearchType, string>(
                        HotelReservationSearchType.Room, Translator.GetString("Search by room")));

                    if (AvailableSearchTypes.Contains(HotelReservationSearchType.Guest)) allSearchTypes.Add(new
                        System.Collections.Generic.KeyValuePair<HotelReservationSearchType, string>(
                        HotelReservationSearchType.Guest, Translator.GetString("Search by guest")));

                    if (AvailableSearchTypes.Contains(HotelReservationSearchType.Key)) allSearchTypes.Add(new
                        System.Collections.Generic.KeyValuePair<HotelReservationSearchType, string>(
                        HotelReservationSearchType.Key, Translator.GetString("Search by key")));

                    if (AvailableSearchTypes.Contains(HotelReservationSearchType.Company)) allSearchTypes.Add(new
                        System.Collections.Generic.KeyValuePair<HotelReservationSearchType, string>(
                        HotelReservationSearchType.Company, Translator.GetString("Search by company")));

                    if (AvailableSearchTypes.Contains(HotelReservationSearchType.Event)) allSearchTypes.Add(new
                        System.Collections.Generic.KeyValuePair<HotelReservationSearchType, string>(
                        HotelReservationSearchType.Event, Translator.GetString("Search by event")));

                    var lConfig = HotelLinkConfig.Addin;

                    var lastIdx = Array.IndexOf(AvailableSearchTypes, lConfig.LastSearchType);

                    new AlertDialog.Builder(this).SetTitle(Translator.GetString("Search By"))
                        .SetSingleChoiceItems(allSearchTypes.Select(l => l.Value).ToArray(), lastIdx, (o, eventArgs) =>
                        {
                            // eventArgs.Which indexes allSearchTypes, so the saved type matches
                            // the label the user tapped.
                            lConfig.LastSearchType = allSearchTypes[eventArgs.Which].Key;

                            BusinessDomain.AppConfiguration.SaveSetting(() => lConfig.LastSearchType, lConfig);

                            UpdateSearchByButtonText();

                            var dialog = (AlertDialog)o;

                            dialog.Dismiss();
                        }).Show();
                };

            // Falls back to the first available type when the saved type is not offered, so
            // searches always use an offered type. First throws if AvailableSearchTypes is empty
            // and Contains throws if it is null, so the caller must set it before starting.
            if (!AvailableSearchTypes.Contains(HotelLinkConfig.Addin.LastSearchType))
            {
                var lConfig = HotelLinkConfig.Addin;
                lConfig.LastSearchType = AvailableSearchTypes.First();
                BusinessDomain.AppConfiguration.SaveSetting(() => lConfig.LastSearchType, lConfig);
            }

            UpdateSearchByButtonText();

            btnSearch.Click += BtnSearchOnClick;

            btnSearch.Text = Translator.GetString("Search");
        }

        protected override void OnStart()
        {
            base.OnStart();
            // The card reader is enabled only while the activity is started, between OnStart and
            // OnStop.
            EnableCardReader();
        }

        protected override void OnStop()
        {
            base.OnStop();
            DisableCardReader();
        }

        //Implements capability of searching for reservation by using RFID when reservation search activity is on
        protected override void OnCardRecognized(object sender, CardReadArgs args)
        {
            Invoke(() =>
            {
                var lConfig = HotelLinkConfig.Addin;

                // A card read switches the saved search type to Key only when Key is among the
                // available types and is not already selected.
                if (AvailableSearchTypes.Contains(HotelReservationSearchType.Key) &&
                    lConfig.LastSearchType != HotelReservationSearchType.Key)
                {
                    lConfig.LastSearchType = HotelReservationSearchType.Key;

                    BusinessDomain.AppConfiguration.SaveSetting(() => lConfig.LastSearchType, lConfig);

                    UpdateSearchByButtonText();
                }

                // Puts the card id in the search box and fires the same click handler as a manual
                // search, so a card read takes the same background path.
                txtSearch.Text = args.CardId;

                btnSearch.PerformClick();
            });
        }

        /// <summary>
        /// Maps the saved search type to the button label; a value outside the five handled types
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private void UpdateSearchByButtonText()
        {
            switch (HotelLinkConfig.Addin.LastSearchType)
            {
                case HotelReservationSearchType.Room:
                    btnSearchBy.Text = Translator.GetString("Search by room:");
                    break;
                case HotelReservationSearchType.Guest:
                    btnSearchBy.Text = Translator.GetString("Search by guest:");
                    break;
                case HotelReservationSearchType.Key:
                    btnSearchBy.Text = Translator.GetString("Search by key:");
                    break;
                case HotelReservationSearchType.Company:
                    btnSearchBy.Text = Translator.GetString("Search by company:");
                    break;
                case HotelReservationSearchType.Event:
                    btnSearchBy.Text = Translator.GetString("Search by event:");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void SetEmptyAdapter()
        {
            ApplicationDomain.Invoke(() =>
            {
                // Even the empty list uses HotelReservationAdapter, so the cast in OnListItemClick
                // holds for every adapter this class sets.
                ListAdapter = new HotelReservationAdapter(this, Array.Empty<HotelReservation>(), paymentAmount);
            });
        }

        private void OnListItemClick(int position)
        {
            // Taps on rows that cannot take the charge are ignored. For example, with
            // paymentAmount 80 and CreditLimit 50 the tap is ignored; a null CreditLimit counts as
            // no limit.
            HotelReservationAdapter adapter = (HotelReservationAdapter)ListAdapter;

            var reservation = adapter[position];

            if (!reservation.CanAcceptRoomCharge) return;

            if (reservation.CreditLimit != null && reservation.CreditLimit < paymentAmount) return;

            Selected = reservation;

            // Without a calling activity, Selected is still set, but the screen stays open instead
            // of returning Ok.
            if (CallingActivity == null) return;

            SetResult(Result.Ok);
            Finish();
        }

        private void BtnSearchOnClick(object sender, EventArgs eventArgs)
        {
            // Read on the UI thread before the background action starts, so the search uses the
            // text present at the moment of the click.
            string searchText = txtSearch.Text;

            ApplicationDomain.InvokeBackgroundAction(() =>
                {
                    var callback = SearchCallback;
                    // With no callback set, the search does nothing and the list is left
                    // unchanged.
                    if (callback == null) return;

                    HotelReservation[] result;
                    try
                    {
                        // Blank or whitespace text skips the callback and yields an empty result,
                        // which shows the no-data message.
                        result = string.IsNullOrWhiteSpace(searchText)
                            ? Array.Empty<HotelReservation>()
                            : callback(searchText, HotelLinkConfig.Addin.LastSearchType);
                    }
                    catch (Exception ex)
                    {
                        // On failure, the error is logged and a toast is shown, while the previous
                        // results stay both on screen and in lastResult.
                        ex.LogException(null, Warehouse.Business.ErrorSeverity.Information);
                        LongToast(Translator.GetString("An error occurred while searching for a reservation!"));
                        return;
                    }

                    // Saved before being shown, so a recreated activity can restore it.
                    lastResult = result;

                    SetAdapter(result);

                }, waitBeforeMessage: 500);
        }

        private void SetAdapter(HotelReservation[] result)
        {
            ApplicationDomain.Invoke(() =>
                {
                    // An empty result hides the list and shows the message, leaving the previous
                    // adapter in place but hidden. Any rows replace the adapter and make the list
                    // visible.
                    if (result.Length == 0)
                    {
                        lblNoData.Text = Translator.GetString("No reservations found!");
                        lblNoData.Visibility = ViewStates.Visible;
                        livBaseList.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        lblNoData.Visibility = ViewStates.Gone;
                        ListAdapter = new HotelReservationAdapter(this, result, paymentAmount);
                        livBaseList.Visibility = ViewStates.Visible;
                    }
                }
            );
        }
    }
}
