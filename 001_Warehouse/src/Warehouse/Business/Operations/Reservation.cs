/*
 * A reservation is a RestaurantOrder holding a booking: persons, arrival, a departure kept as an
 * operation property, and lot, description and option fields mapped to columns. CommitChanges
 * works inside one ReadCommitted transaction: it gets an id for a new reservation, writes a marker
 * detail, commits properties, then commits a cloned restaurant order under the same id when that
 * clone has lines. Its details load as RestaurantOrder rows for this id. Annul zeros persons,
 * clears the loaded lines and commits the result.
 */
using System;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Operations
{
    public class Reservation : RestaurantOrder
    {
        #region Constants

        public const int MINIMUM_MINUTES_STAY = 10;

        #endregion


        #region Internal fields

        private double persons;

        #endregion


        #region Constructors

        public Reservation()
        {
            operationType = OperationType.Reservation;
            currencyId = 1;
            currencyRate = 1;
        }

        #endregion


        #region New properties

        /// <summary>
        /// Starts at -1 until a value is set.
        /// </summary>
        int detailId = -1;

        [DbColumn(DataField.DetailId)]
        public virtual int DetailId
        {
            get { return detailId; }
            set
            {
                detailId = value;
                OnPropertyChanged(nameof(DetailId));
            }
        }

        [DbColumn(DataField.Persons)]
        public double Persons
        {
            get { return persons; }
            set
            {
                persons = value;
                // Persons, Description, Options, CreatedAt and Arrival notify with their
                // PropertyKeys names rather than nameof.
                OnPropertyChanged(Operation.PropertyKeys.Persons);
            }
        }

        /// <summary>
        /// Overridden only to attach the DbColumn mapping; get and set pass straight to the base.
        /// </summary>
        [DbColumn(DataField.CurrencyId)]
        public override long? CurrencyId
        {
            get { return base.CurrencyId; }
            set { base.CurrencyId = value; }
        }

        [DbColumn(DataField.CurrencyRate)]
        public override double? CurrencyRate
        {
            get { return base.CurrencyRate; }
            set { base.CurrencyRate = value; }
        }

        string lot = "";

        [DbColumn(DataField.Lot, 50)]
        public string Lot
        {
            get { return lot; }
            set
            {
                lot = value;
                OnPropertyChanged(nameof(Lot));
            }
        }

        [DbColumn(DataField.Description, 3000)]
        public string Description
        {
            get
            {
                // Note wins when it has any non-whitespace text; otherwise Lot is returned, which
                // defaults to "".
                string note = Note;
                if (!string.IsNullOrWhiteSpace(note))
                    return note;
                return lot;
            }
            set
            {
                // Note and Lot both receive the value, so the getter's source holds it whichever
                // branch it takes.
                Note = value;
                Lot = value;
                OnPropertyChanged(Operation.PropertyKeys.Description);
            }
        }

        int lotId = 1;

        [DbColumn(DataField.LotId)]
        public int LotId
        {
            get { return lotId; }
            set
            {
                lotId = value;
                OnPropertyChanged(nameof(LotId));
            }
        }

        OperationOption options;

        [DbColumn(DataField.Options)]
        public OperationOption Options
        {
            get { return options; }
            set
            {
                // Equal values return early, so no change notification is raised; CreatedAt does
                // the same.
                if (options == value)
                    return;

                options = value;
                OnPropertyChanged(Operation.PropertyKeys.Options);
            }
        }

        DateTime createdAt;

        [DbColumn(DataField.CreatedAt)]
        public DateTime CreatedAt
        {
            get { return createdAt; }
            set
            {
                if (createdAt == value)
                    return;

                createdAt = value;
                OnPropertyChanged(Operation.PropertyKeys.CreatedAt);
            }
        }

        DateTime arrival;

        [DbColumn(DataField.Arrival)]
        public DateTime Arrival
        {
            get { return arrival; }
            set
            {
                arrival = value;
                OnPropertyChanged(Operation.PropertyKeys.Arrival);
                // Date follows the arrival's calendar day, so a 21:30 arrival sets Date to 00:00
                // of that day.
                Date = value.Date;
            }
        }

        [JsonIgnore]
        public DateTime Departure
        {
            get
            {
                DateTime? value = GetDateTimePropertyValue(Operation.PropertyKeys.Departure);

                // A missing departure is filled on first read with Arrival plus
                // DefaultReservationStay minutes and written back through the setter, so reading
                // has a side effect; e.g. arrival 19:00 and a stay of 120 gives 21:00.
                if (value == null)
                {
                    value = Arrival.AddMinutes(BusinessDomain.AppConfiguration.DefaultReservationStay);
                    Departure = (DateTime)value;
                }

                return (DateTime)value;
            }
            set
            {
                if (SetPropertyValue(Operation.PropertyKeys.Departure, value))
                    OnPropertyChanged(nameof(Departure));
            }
        }

        [JsonIgnore]
        public TimeSpan Stay
        {
            // Stay is derived, and setting it moves only Departure; e.g. arrival 19:00 and 90
            // minutes sets departure 20:30.
            get { return Departure - Arrival; }
            set { Departure = Arrival.Add(value); }
        }
        #endregion

        public override void CommitChanges(bool logChanges = false, bool logNewDetailChanges = false, long? mainAvailabilityLocation = null, bool checkAvailability = false, bool trackCommitChanges = true)
        {
            // Every write below shares this transaction, and Complete is called only after the
            // order commit and AfterOperationSaved.
            using (DbTransaction transaction = new DbTransaction(BusinessDomain.DataAccessProvider, IsolationLevel.ReadCommitted))
            {
                bool newOperation = true;

                // A New reservation gets an id and newOperation becomes false; an existing one
                // keeps true and loads all its properties first.
                if (State == OperationState.New)
                {
                    id = CreateNewId();
                    newOperation = false;
                }
                else
                {
                    LoadAllProperties();
                }

                // The arrival, formatted with the general short date and time pattern, goes into
                // the marker detail's Note alongside the reference document and creation time.
                RestaurantOrderDetail detail = new RestaurantOrderDetail { ReferenceDocumentId = referenceDocumentId, Note = arrival.ToString("g"), CreatedAt = createdAt };

                BusinessDomain.DataAccessProvider.AddUpdateDetail(this, detail, false, ItemsManagementType.Auto, false,
                    DataField.OperationDetailId, true);

                // The second argument is true only for an existing reservation whose Persons is
                // zero.
                CommitProperties(true, newOperation && Persons.IsZero(), null);

                RestaurantOrder order = GetRestaurantOrder();
                // An order is written only when the clone has lines or removed lines. It reuses this id, and its
                // properties are cleared so the reservation's properties are not committed a
                // second time.
                if (order.Details.Count > 0 || order.RemovedDetails.Count > 0)
                {
                    order.Id = id;
                    order.Properties.Clear();

                    // The order type follows the reservation type's range: below
                    // ClientDocumentAddUpdate RestaurantOrder, below TenantDocumentAddUpdate
                    // TenantOrder, else VipOrder.
                    if (operationType < OperationType.ClientDocumentAddUpdate)
                        order.OperationType = OperationType.RestaurantOrder;
                    else if (operationType < OperationType.TenantDocumentAddUpdate)
                        order.OperationType = OperationType.TenantOrder;
                    else
                        order.OperationType = OperationType.VipOrder;

                    order.CommitChanges(logChanges, logNewDetailChanges, mainAvailabilityLocation, checkAvailability, trackCommitChanges);
                    // After the order commit, this reservation's details list is replaced by the
                    // order's.
                    details = order.Details;
                }
                
                AfterOperationSaved(false);

                transaction.Complete();
            }
        }

        protected override void LoadDetailsInternal(bool loadCorrections)
        {
            // Returns at once when already loaded; otherwise the lines are read as RestaurantOrder
            // details for this id, arranged into combos, and IsDirty is reset after
            // OnDetailsLoaded so loading does not count as an edit.
            if (detailsLoaded)
                return;

            details.Clear();
            details.AddRange(ArrangeComboDetails(BusinessDomain.DataAccessProvider.GetOperationDetailsById<RestaurantOrderDetail>(OperationType.RestaurantOrder, id, partnerId, locationId, date, userId, loggedInUserId, BusinessDomain.AppConfiguration.ItemsManagementUseLots, loadCorrections)));
            OnDetailsLoaded();
            IsDirty = false;
            detailsLoaded = true;
        }

        /// <summary>
        /// This method anulates operation by updating existing document and setting amounts to zero.
        /// </summary>
        public override void Annul()
        {
            // Persons is zeroed first, then details are loaded so ClearDetails(true) works on the
            // stored lines before Commit.
            Persons = 0;
            LoadDetails(false);
            ClearDetails(true);
            Commit();
        }

        public override RestaurantOrder GetRestaurantOrder()
        {
            // CommitChanges later replaces this -1 id and RestaurantClosing type before committing
            // the clone; setting every OriginalQuantity to 0 and IsDirty to true marks all lines
            // as changed.
            var order = this.Clone<RestaurantOrder, RestaurantOrderDetail>();
            order.OperationType = OperationType.RestaurantClosing;
            order.Id = -1;
            order.RemovedDetails.AddRange(RemovedDetails);

            foreach (RestaurantOrderDetail detail in order.Details)
                detail.OriginalQuantity = 0;

            order.IsDirty = true;
            return order;
        }

        public static LazyListModel<Reservation> GetAll(long? locationId, long? customerId, long? userId, DateTime? from,
            DateTime? to, bool includeCompleted)
        {
            // The Departure key is passed because departure is stored as a property, not a column.
            return BusinessDomain.DataAccessProvider.GetReservations<Reservation>(locationId, customerId, userId, from, to, includeCompleted, Operation.PropertyKeys.Departure);
        }

        public static Reservation GetById(long reservationId)
        {
            Reservation reservation = BusinessDomain.DataAccessProvider.GetReservationById<Reservation>(reservationId);

            if (reservation != null)
            {
                // Details are loaded before IsDirty is reset, as in Promotion.GetById.
                reservation.LoadDetails(false);
                reservation.IsDirty = false;
            }

            return reservation;
        }
    }
}
