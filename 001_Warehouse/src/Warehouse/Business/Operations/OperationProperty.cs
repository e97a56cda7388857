/*
 * Represents one key/value entry attached to an operation or to one of its detail lines. It maps
 * to database columns through DbColumn attributes and stores its value in the typed columns
 * IntValue, NumberValue, StringValue and DateValue. Each mapped setter ignores an unchanged value;
 * otherwise it marks the entry dirty and raises PropertyChanged, so CommitChanges writes only
 * entries changed since they were loaded or last committed. Static helpers wrap
 * BusinessDomain.DataAccessProvider for lookup, last-update queries, string suggestions and
 * deletion, and the loaders clear the dirty flag before returning.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Warehouse.Data;
using Warehouse.Business.Entities;
using Warehouse.Data.Model;
using Newtonsoft.Json;

namespace Warehouse.Business.Operations
{
    public class OperationProperty : ICloneable
    {
        /// <summary>
        /// Values used for Key: this constant text is what gets stored and queried, for example
        /// NOTE_KEY is the key OperationWithPropertiesBase reads and writes for an operation's
        /// note.
        /// </summary>
        public const string HOTEL_RESERVATION_ROOM_KEY = "HotelReservationRoom";
        public const string HOTEL_RESERVATION_GUEST_KEY = "HotelReservationGuest";
        public const string HOTEL_RESERVATION_EVENT_KEY = "HotelReservationEvent";
        public const string HOTEL_RESERVATION_COMPANY_KEY = "HotelReservationCompany";
        public const string PAYMENT_NOTE_PRINTED_KEY = "PaymentNotePrinted";
        public const string TIME_KEY = "Time";
        public const string TRANSPORT_KEY = "Transport";
        public const string STATUS_KEY = "Status";
        public const string NUMBER_OF_PEOPLE_KEY = "NumberOfPeople";
        public const string INVOICE_NUMBER_KEY = "InvoiceNumber";
        public const string INVOICE_DATE_KEY = "InvoiceDate";
        public const string INVOICE_TAX_DATE_KEY = "InvoiceTaxDate";
        public const string INVOICE_RECIPIENT_KEY = "InvoiceRecipient";
        public const string INVOICE_RECIPIENT_ID_KEY = "InvoiceRecipientId";
        public const string INVOICE_PROVIDER_KEY = "InvoiceProvider";
        public const string INVOICE_REASON_KEY = "InvoiceReason";
        public const string INVOICE_DESCRIPTION_KEY = "InvoiceDescription";
        public const string INVOICE_LOCATION_KEY = "InvoiceLocation";
        public const string SOURCE_ORDER_KEY = "SourceOrder";
        public const string SOURCE_ORDER_REQUEST_KEY = "SourceOrderRequest";
        public const string PARENT_OPERATION_KEY = "ParentOperation";
        public const string RECEIPT_HEADER_KEY = "ReceiptHeader";
        public const string RECEIPT_FOOTER_KEY = "ReceiptFooter";
        public const string NOTE_KEY = "Note";
        public const string PROMOTION_START_KEY = "PromotionStart";
        public const string PROMOTION_END_KEY = "PromotionEnd";
        public const string PROMOTION_PRICE_GROUP_KEY = "PromotionPriceGroup";
        public const string ACCEPT_CALLBACK_URL_KEY = "AcceptCallbackUrl";
        public const string REJECT_CALLBACK_URL_KEY = "RejectCallbackUrl";
        public const string COMPLETE_CALLBACK_URL_KEY = "CompleteCallbackUrl";
        public const string LOYALTY_DATA_KEY = "LoyaltyData";
        public const string PARENT_OPERATION_DETAIL_KEY = "ParentOperationDetail";
        public const string STORAGE_LOCATION_KEY = "Storage";
        public const string MANUFACTURER_KEY = "Manufacturer";
        public const string LOT_KEY = "Lot";
        public const string SERIAL_NUMBER_KEY = "SerialNumber";
        public const string EXPIRATION_DATE_KEY = "ExpirationDate";
        public const string PRODUCTION_DATE_KEY = "ProductionDate";
        public const string ACCOMPANYING_DOCUMENT_KEY = "AccompanyingDocument";
        public const string SUBSCRIPTION_START_KEY = "SubscriptionStart";
        public const string SUBSCRIPTION_END_KEY = "SubscriptionEnd";
        public const string CARD_TIME_SCHEDULE_KEY = "CardTimeSchedule";
        public const string ACCESS_CONTROLLER_CARD_KEY = "AccessControllerCard";
        public const string STARTED_PREPARING_KEY = "StartedPreparing";
        public const string READY_TO_SERVE_KEY = "ReadyToServe";
        public const string SERVED_KEY = "Served";
        public const string CURRENT_AVAILABILITY_KEY = "CurrentAvailability";
        public const string BOOKING_ARRIVAL_KEY = "BookingArrival";
        public const string BOOKING_DEPARTURE_KEY = "BookingDeparture";
        public const string BOOKING_ADULTS_KEY = "BookingAdults";
        public const string BOOKING_LOCATION_TYPE_KEY = "BookingLocationType";
        public const string BOOKING_RATE_TYPE_KEY = "BookingRateType";
        public const string BOOKING_STATUS_KEY = "BookingStatus";
        public const string BOOKING_CHECKED_IN_KEY = "BookingCheckedIn";
        public const string BOOKING_CHECKED_OUT_KEY = "BookingCheckedOut";
        public const string BOOKING_NO_SHOW_KEY = "BookingNoShow";
        public const string ATTACHED_PARTNER_KEY = "AttachedPartner";
        public const string SOURCE_DETAIL_KEY = "SourceDetail";

        /// <summary>
        /// Groups the three kitchen progress keys in the order started preparing, ready to serve,
        /// served.
        /// </summary>
        public static readonly string[] KitchenStatusKeys = { STARTED_PREPARING_KEY, READY_TO_SERVE_KEY, SERVED_KEY };

        /// <summary>
        /// Status starts as Active and Id as 0, while CreatedAt and Timestamp hold the DateTime
        /// default until assigned.
        /// </summary>
        private long _id = 0;
        private OperationType? _operationType = null;
        private long? _operationNumber = null;
        private long? _operationDetailId = null;
        private string _key = null;
        private long? _intValue = null;
        private double? _numberValue = null;
        private string _stringValue = null;
        private DateTime? _dateValue = null;
        private int _order = 0;
        private DateTime _createdAt;
        private DateTime _timestamp;
        private StatusType _status = StatusType.Active;
        private bool _isDirty;
        private ItemProperty _sourceProperty;
        /// <summary>
        /// Private delegate behind the public PropertyChanged event, which notifyPropertyChanged
        /// invokes directly.
        /// </summary>
        private event PropertyChangedEventHandler PropertyChangedEvent;

        [DbColumn(DataField.Id)]
        public long Id
        {
            get { return _id; }
            set
            {
                // An unchanged assignment returns early, so it neither dirties the entry nor
                // raises PropertyChanged; every DbColumn property below follows the same pattern.
                if (_id == value) return;
                _id = value;
                notifyPropertyChanged("Id");
            }
        }

        [DbColumn(DataField.OperationType)]
        public OperationType? OperationType
        {
            get { return _operationType; }
            set
            {
                if (_operationType == value) return;
                _operationType = value;
                notifyPropertyChanged("OperationType");
            }
        }

        [DbColumn(DataField.OperationNumber)]
        public long? OperationNumber
        {
            get { return _operationNumber; }
            set
            {
                // Lifted nullable equality: assigning null over null counts as unchanged, while
                // null versus 5 counts as a change.
                if (_operationNumber == value) return;
                _operationNumber = value;
                notifyPropertyChanged("OperationNumber");
            }
        }

        [DbColumn(DataField.OperationDetailId)]
        public long? OperationDetailId
        {
            get { return _operationDetailId; }
            set
            {
                if (_operationDetailId == value) return;
                _operationDetailId = value;
                notifyPropertyChanged("OperationDetailId");
            }
        }

        [DbColumn(DataField.Key, 255)]
        public string Key
        {
            get { return _key; }
            set
            {
                // String == compares contents, so assigning an equal but distinct string instance
                // is treated as unchanged.
                if (_key == value) return;
                _key = value;
                notifyPropertyChanged("Key");
            }
        }

        [DbColumn(DataField.IntValue)]
        public long? IntValue
        {
            get { return _intValue; }
            set
            {
                if (_intValue == value) return;
                _intValue = value;
                notifyPropertyChanged("IntValue");
            }
        }

        [DbColumn(DataField.NumberValue)]
        public double? NumberValue
        {
            get { return _numberValue; }
            set
            {
                // For double?, NaN never equals NaN, so assigning NaN over NaN still dirties the
                // entry and raises the event.
                if (_numberValue == value) return;
                _numberValue = value;
                notifyPropertyChanged("NumberValue");
            }
        }

        [DbColumn(DataField.StringValue, 3000)]
        public string StringValue
        {
            get { return _stringValue; }
            set
            {
                if (_stringValue == value) return;
                _stringValue = value;
                notifyPropertyChanged("StringValue");
            }
        }

        [DbColumn(DataField.DateValue)]
        public DateTime? DateValue
        {
            get { return _dateValue; }
            set
            {
                if (_dateValue == value) return;
                _dateValue = value;
                notifyPropertyChanged("DateValue");
            }
        }

        [DbColumn(DataField.Order)]
        public int Order
        {
            get { return _order; }
            set
            {
                if (_order == value) return;
                _order = value;
                notifyPropertyChanged("Order");
            }
        }

        [DbColumn(DataField.CreatedAt)]
        public DateTime CreatedAt
        {
            get { return _createdAt; }
            set
            {
                if (_createdAt == value) return;
                _createdAt = value;
                notifyPropertyChanged("CreatedAt");
            }
        }

        [DbColumn(DataField.Timestamp)]
        public DateTime Timestamp
        {
            get { return _timestamp; }
            set
            {
                if (_timestamp == value) return;
                _timestamp = value;
                notifyPropertyChanged("Timestamp");
            }
        }

        [DbColumn(DataField.Status)]
        public StatusType Status
        {
            get { return _status; }
            set
            {
                if (_status == value) return;
                _status = value;
                notifyPropertyChanged("Status");
            }
        }

        /// <summary>
        /// Set to true by any real change through a mapped setter, and cleared by CommitChanges and
        /// the static loaders. Assigning it directly raises no event.
        /// </summary>
        public bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
        }

        /// <summary>
        /// Excluded from JSON, and unlike the mapped properties it carries no DbColumn attribute.
        /// </summary>
        [JsonIgnore]
        public ItemProperty SourceProperty
        {
            get { return _sourceProperty; }
            set { _sourceProperty = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { PropertyChangedEvent += value; }
            remove { PropertyChangedEvent -= value; }
        }

        /// <summary>
        /// Marks the entry dirty before raising the event, so a handler that reads IsDirty already
        /// sees true.
        /// </summary>
        private void notifyPropertyChanged(string info)
        {
            IsDirty = true;
            if (PropertyChangedEvent != null) PropertyChangedEvent(this, new PropertyChangedEventArgs(info));
        }

        /// <summary>
        /// Writes through the data access provider only when dirty, then clears the flag even when
        /// nothing was written, and returns this so calls can be chained. If the write throws, the
        /// flag stays set because the reset is never reached.
        /// </summary>
        public OperationProperty CommitChanges()
        {
            if (IsDirty)
            {
                BusinessDomain.DataAccessProvider.AddUpdateOperationProperty(this);
            }
            IsDirty = false;

            return this;
        }

        /// <summary>
        /// Every filter defaults to null. The status enum is passed as its int value (Processed
        /// becomes 2), or as null when no status is given.
        /// </summary>
        public static List<OperationProperty> GetAll(OperationType? operationType = null, long? operationId = null, long[] detailIds = null, string key = null, long? intValue = null, string stringValue = null, string stringContains = null, DateTime? date = null, DateTime? dateBefore = null, OperationProperty.StatusType? status = null, DateTime? createdAfter = null, DateTime? createdBefore = null)
        {
            var result = BusinessDomain.DataAccessProvider.GetAllOperationProperties<OperationProperty>(operationType, operationId, detailIds, key, intValue, stringValue, stringContains, date, dateBefore, status == null ? null : (int?)status, createdAfter, createdBefore);

            // Loaded entries are marked clean so that CommitChanges does not write them back until
            // a setter changes a value.
            foreach (var item in result) item.IsDirty = false;
            return result;
        }

        public static OperationProperty GetById(long propertyId)
        {
            var op = BusinessDomain.DataAccessProvider.GetOperationPropertyById<OperationProperty>(propertyId);

            // A missing id yields null, which is returned as is.
            if (op != null) op.IsDirty = false;

            return op;
        }

        /// <summary>
        /// Pass-through to the provider; keys is a params array, so callers may list any number of
        /// property keys, or none.
        /// </summary>
        public static ObjectsContainer<DateTime, long> GetLastUpdate(OperationType? operationType, long[] skipIds, params string[] keys)
        {
            return BusinessDomain.DataAccessProvider.GetLastOperationPropertyUpdate(operationType, skipIds, keys);
        }

        public static IManageableListModel<string> GetStringSuggestions(OperationType? operationType, string key, int? status)
        {
            var da = BusinessDomain.DataAccessProvider;
            // The provider's result is then cast to IFilterable, which throws InvalidCastException
            // if it does not implement that interface. The alias of the StringValue column is
            // added to its FilterProperties.
            var result = da.GetOperationPropertyStringSuggestions(operationType, key, status);

            ((IFilterable)result).FilterProperties.Add(new[] { da.FieldsTable.GetFieldAlias(DataField.StringValue) });

            return result;
        }

        /// <summary>
        /// Deletes by id through the provider; loaded instances in memory keep their state.
        /// </summary>
        public static void Delete(long propertyId)
        {
            BusinessDomain.DataAccessProvider.DeleteOperationProperty(propertyId);
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy: the clone shares SourceProperty, keeps the same
        /// IsDirty value and shares the PropertyChanged subscribers, since the event's delegate
        /// field is copied too.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Stored through the Status column; GetAll passes its status filter as these int values.
        /// </summary>
        public enum StatusType
        {
            Active = 0,
            Inactive = 1,
            Processed = 2,
        }
    }
}
