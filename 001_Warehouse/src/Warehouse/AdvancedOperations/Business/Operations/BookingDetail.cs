/*
 * Represents one booking line as a priced operation detail. Most booking data is kept in the
 * detail's generic property bag under BookingProfile keys: arrival, departure, location type id,
 * adults, guest ids, rate type and status. Location and display names are held in private fields
 * that are filled lazily from the caches. The Evaluate methods run in a chain: setting a location
 * can set its location type, and setting the rate type prices the rate item and may override the
 * price with a matching price rule. Committing drops blank guest entries first, and CheckIn,
 * CheckOut and NoShow stamp a time and move the status.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.AdvancedOperations.Business.Bookings;
using Warehouse.Data;

namespace Warehouse.AdvancedOperations.Business.Operations
{
    public class BookingDetail : PriceOutOperationDetail
    {
        private LocationsTag _locationType;
        private string _locationTypeName;
        private Location _location;
        private string _locationName;
        private string _guests;
        /// <summary>
        /// -1 means no location; LocationName only looks the cache up for ids above zero.
        /// </summary>
        private long _locationId = -1;
        private Booking _parent;

        public BookingDetail()
        {
            sign = 0;
            lotId = 1;
        }

        [JsonIgnore]
        public DateTime? Arrival
        {
            get { return GetDateTimePropertyValue(BookingProfile.ArrivalKey); }
            set
            {
                // The date-only view is notified only when SetPropertyValue returns true.
                if (SetPropertyValue(BookingProfile.ArrivalKey, value))
                    OnPropertyChanged(BookingProfile.ArrivalDateKey);
            }
        }

        [JsonIgnore]
        public DateTime? ArrivalDate
        {
            get { return Arrival?.Date; }
            // Keeps the stored time of day: with an arrival at 14:30, setting a new date gives
            // that date plus 14:30. With no stored arrival, the value is taken as is.
            set
            {
                var time = Arrival?.TimeOfDay;
                if (value.HasValue && time.HasValue)
                    Arrival = value.Value.Add(time.Value);
                else
                    Arrival = value;
            }
        }

        [JsonIgnore]
        public DateTime? ArrivalTime
        {
            // The getter returns the whole timestamp; only the setter isolates the time of day.
            get { return Arrival; }
            set
            {
                // Keeps the stored date and takes only the TimeOfDay of the value, so a 09:15
                // value on any day moves the arrival to 09:15 on its current date.
                var date = Arrival?.Date;
                if (value.HasValue && date.HasValue)
                    Arrival = date.Value.Add(value.Value.TimeOfDay);
                else
                    Arrival = value;
            }
        }

        [JsonIgnore]
        public DateTime? Departure
        {
            get { return GetDateTimePropertyValue(BookingProfile.DepartureKey); }
            set
            {
                if (SetPropertyValue(BookingProfile.DepartureKey, value))
                    OnPropertyChanged(BookingProfile.DepartureDateKey);
            }
        }

        [JsonIgnore]
        public DateTime? DepartureDate
        {
            get { return Departure?.Date; }
            set
            {
                // Same time-preserving rule as ArrivalDate, applied to the departure.
                var time = Departure?.TimeOfDay;
                if (value.HasValue && time.HasValue)
                    Departure = value.Value.Add(time.Value);
                else
                    Departure = value;
            }
        }

        [JsonIgnore]
        public DateTime? DepartureTime
        {
            get { return Departure; }
            set
            {
                // Same date-preserving rule as ArrivalTime, applied to the departure.
                var date = Departure?.Date;
                if (value.HasValue && date.HasValue)
                    Departure = date.Value.Add(value.Value.TimeOfDay);
                else
                    Departure = value;
            }
        }

        [JsonIgnore]
        public LocationsTag LocationType
        {
            get { return _locationType; }
            set { _locationType = value; }
        }

        [JsonIgnore]
        public long? LocationTypeId
        {
            get { return GetIntPropertyValue(BookingProfile.LocationTypeIdKey); }
            set
            {
                if (SetPropertyValue(BookingProfile.LocationTypeIdKey, value))
                    OnPropertyChanged(BookingProfile.LocationTypeNameKey);
            }
        }

        [JsonIgnore]
        public string LocationTypeName
        {
            get
            {
                // Resolves the name lazily, first from the assigned tag object and then from the
                // tag cache by id. A miss leaves the field null, so the lookup is repeated on the
                // next read.
                if (_locationTypeName == null && LocationType != null)
                    _locationTypeName = LocationType.Name;

                if (_locationTypeName == null && LocationTypeId > 0)
                    _locationTypeName = LocationsTag.Cache.GetById(LocationTypeId.Value)?.Name;

                return _locationTypeName ?? string.Empty;
            }
            set
            {
                if (_locationTypeName == value) return;

                _locationTypeName = value;
                OnPropertyChanged("LocationTypeName");
            }
        }

        [JsonIgnore]
        public Location Location
        {
            get { return _location; }
            set { _location = value; }
        }

        [DbColumn(DataField.LocationID)]
        public long LocationId
        {
            get { return _locationId; }
            set
            {
                if (_locationId == value)
                    return;

                _locationId = value;
                OnPropertyChanged("LocationId");
            }
        }

        [DbColumn(DataField.LocationName)]
        public string LocationName
        {
            get
            {
                // Same lazy lookup as LocationTypeName: from the Location object first, then from
                // the location cache by id.
                if (_locationName == null && Location != null)
                    _locationName = Location.Name;

                if (_locationName == null && _locationId > 0)
                    _locationName = Location.Cache.GetById(_locationId)?.Name;

                return _locationName ?? string.Empty;
            }
            set
            {
                if (_locationName == value)
                    return;

                _locationName = value;
                OnPropertyChanged("LocationName");
            }
        }

        [JsonIgnore]
        public long? Adults
        {
            get { return GetIntPropertyValue(BookingProfile.AdultsKey); }
            set
            {
                if (SetPropertyValue(BookingProfile.AdultsKey, value))
                    OnPropertyChanged(BookingProfile.GuestsQtyKey);
            }
        }

        [JsonIgnore]
        public long[] GuestsIds
        {
            get { return GetIntPropertiesValues(BookingProfile.GuestIdKey); }
            set
            {
                if (SetPropertiesValues(BookingProfile.GuestIdKey, value))
                {
                    // Clears the cached joined names so that Guests rebuilds them on the next
                    // read.
                    _guests = null;
                    OnPropertyChanged(BookingProfile.GuestsKey);
                    OnPropertyChanged(BookingProfile.GuestsListKey);
                }
            }
        }

        [JsonIgnore]
        public string Guests
        {
            get
            {
                // Joins the names of the guests found in the partner cache with ListSeparator; ids
                // missing from the cache are skipped. The result is cached until GuestsIds is set
                // again.
                return _guests ??= string.Join(BookingProfile.ListSeparator,
                    GuestsIds
                        .Select(guestId => Partner.Cache.GetById(guestId))
                        .Where(partner => partner != null)
                        .Select(partner => partner.Name)
                );
            }

        }

        [JsonIgnore]
        public string RateTypeName
        {
            get { return GetStringPropertyValue(BookingProfile.RateTypeKey); }
            set
            {
                if (SetPropertyValue(BookingProfile.RateTypeKey, value))
                    OnPropertyChanged(BookingProfile.RateTypeNameKey);
            }
        }

        [JsonIgnore]
        public BookingStatus BookingStatus
        {
            get
            {
                var status = GetIntPropertyValue(BookingProfile.BookingStatusKey);
                // A booking with no stored status reads as Inquired.
                return status == null ? BookingStatus.Inquired : (BookingStatus) status.Value;
            }
            set
            {
                if (SetPropertyValue(BookingProfile.BookingStatusKey, (long) value))
                    OnPropertyChanged(BookingProfile.BookingStatusKey);
            }
        }

        [JsonIgnore]
        public Booking Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public override void CommitProperties(Operation operation, bool trackChanges, bool annulling, Func<OperationDetail, OperationProperty, bool> trackDetailIdChange = null)
        {
            // remove guests with empty values
            if (properties != null)
            {
                // Walks backwards so RemoveAt does not shift entries that have not been checked
                // yet.
                for (int i = properties.Count - 1; i >= 0; --i)
                {
                    var property = properties[i];
                    // A guest entry without a value is dropped from the list; if it was already
                    // stored (Id above zero), its row is deleted as well.
                    if (property.Key == BookingProfile.GuestIdKey && !property.IntValue.HasValue)
                    {
                        properties.RemoveAt(i);
                        if (property.Id > 0)
                            OperationProperty.Delete(property.Id);
                    }
                }
            }

            // Runs after the cleanup so that the base commit never sees the blank guest entries.
            base.CommitProperties(operation, trackChanges, annulling, trackDetailIdChange);
        }

        public bool LocationTypeEvaluate(LocationsTag locationType)
        {
            LocationType = locationType;
            // A null tag stores id -1 and an empty name, and the method returns false.
            LocationTypeId = locationType?.Id ?? -1;
            LocationTypeName = locationType?.Name ?? string.Empty;

            return locationType != null;
        }

        public bool LocationEvaluate(Location location, BookingProfile profile)
        {
            // The id and name are overwritten even for null, but Location itself is only replaced
            // for a non-null location.
            LocationId = location?.Id ?? -1;
            LocationName = location?.Name ?? string.Empty;

            if (location == null)
                return false;

            Location = location;

            // type of this location is not defined in a booking, or it's not assigned to the location
            if (LocationTypeId == null || LocationTypeId <= 0 ||
                !LocationsTag.ConnectionCache.CheckIfAssigned(location.Id, LocationTypeId.Value, TagConnectionType.Manual))
            {
                // try to predict location type
                long locationTypeId = profile.GetLocationType(location.Id);
                // The predicted type is applied only when the profile returns a positive id;
                // otherwise the current type stays.
                if (locationTypeId > 0)
                    LocationTypeEvaluate(LocationsTag.Cache.GetById(locationTypeId));
            }

            return true;
        }

        public bool RateTypeEvaluate(string name, long rateItemId)
        {
            RateTypeName = name;

            var item = Item.Cache.GetById(rateItemId);
            // Prices the detail from the rate item taken from the item cache; the outcome of this
            // call is what the method returns.
            var outcome = ItemEvaluate(new ItemEvaluateArgs
            {
                Item = item
            });

            // With a constant price, the location-type price rule is not consulted.
            if (UsesConstantPrice)
                return outcome;

            // Looks up the rule with the current location type and the itemId field.
            // OriginalPriceOut is changed only when a matching rule exists.
            var adjustment = GetBaseRateAdjustment(LocationTypeId, itemId);
            if (adjustment != null)
                OriginalPriceOut = adjustment.Value;

            return outcome;
        }

        public static double? GetBaseRateAdjustment(long? locationTypeId, long rateItemId)
        {
            // Without a positive location type and a positive item id there is nothing to match,
            // so no adjustment is returned.
            if (locationTypeId == null || locationTypeId.Value <= 0 || rateItemId <= 0)
                return null;

            // Builds a template rule: location tag condition, item condition, a Price action and
            // the RetailIn operation. Cached rules are compared with it through IsEqual.
            var rule = new PriceRule();
            rule.Conditions.Add(new PriceRuleCondition(
                PriceRuleCondition.ConditionType.ObjectTag, new object[] { locationTypeId }, false
            ));
            rule.Conditions.Add(new PriceRuleCondition(
                PriceRuleCondition.ConditionType.Good, new object[] { rateItemId }, false
            ));
            rule.Actions.Add(new PriceRuleAction(
                PriceRuleAction.ActionType.Price
            ));
            rule.Operations.Add(OperationType.RetailIn);

            // When several cached rules match, the highest Priority wins; with matches at
            // priorities 5 and 10, the rule at 10 is used.
            var result = PriceRule.Cache.GetAll(false).Where(existing => existing.IsEqual(rule, false, true)).OrderByDescending(existing => existing.Priority).FirstOrDefault();

            // The price is the first value of the first action of the winning rule.
            if (result != null)
                return Convert.ToDouble(result.Actions[0].Values[0]);

            return null;
        }

        public void CheckIn()
        {
            // Stamps the check-in moment as a property before the status changes.
            SetPropertyValue(BookingProfile.CheckInKey, BusinessDomain.Now);

            BookingStatus = BookingStatus.Arrived;
            // Mirrors the Arrived status onto the location's status property. The property is
            // created for _locationId when the location has none yet, then committed immediately.
            var property = LocationsProperty.Cache.Get(_locationId).OfType<LocationBookingStatusProperty>().FirstOrDefault();
            if (property == null)
            {
                property = new LocationBookingStatusProperty();
                property.LocationId = _locationId;
            }
            property.IntValue = (int)BookingStatus.Arrived;
            property.CommitChanges();
        }

        public void CheckOut()
        {
            SetPropertyValue(BookingProfile.CheckOutKey, BusinessDomain.Now);
            // Checking out resets the status to Nothing; the check-out moment is kept in its own
            // property.
            BookingStatus = BookingStatus.Nothing;
        }

        public void NoShow()
        {
            // Records when the no-show was marked, then sets the NoShow status.
            SetPropertyValue(BookingProfile.NoShowKey, BusinessDomain.Now);
            BookingStatus = BookingStatus.NoShow;
        }
    }
}
