/*
 * Groups booking details that share arrival, departure, location type and item into one bindable
 * row, so they can be edited together. The constructor copies the shared values from the first
 * detail and takes the count of details as the quantity. The date and location setters store the
 * new value and then write it to every grouped detail. While they do so, the parent booking's
 * EditingFromDetailByType flag is set to true, and it is restored afterwards. The date and time
 * properties each edit one part of a DateTime and keep the other part. GroupKey and GetGroupKey
 * build the same key string, one from this group and one from a single detail, so a detail can be
 * matched to its group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.DataBinding;

namespace Warehouse.AdvancedOperations.Business.Operations
{
    public partial class BookingDetailByType : INotifyPropertyChanged
    {
        /// <summary>
        /// Booking whose EditingFromDetailByType flag is raised while a value is being written into
        /// the grouped details.
        /// </summary>
        private readonly Booking _parentBooking;
        private PropertyChangedEventHandler _propertyChangedEventHandler;
        /// <summary>
        /// The grouped details; each location and date setter writes its value to every one of
        /// them.
        /// </summary>
        private readonly List<BookingDetail> _details;
        private DateTime? _arrival;
        private DateTime? _departure;
        private LocationsTag _locationType;
        private long? _locationTypeId;
        private string _locationTypeName;
        /// <summary>
        /// Starts as the number of grouped details; changing it later does not add or remove
        /// details.
        /// </summary>
        private long _quantity;
        private long _itemId;
        private string _rateTypeName;

        /// <summary>
        /// sourceDetails must hold at least one item, because the shared values are read from the
        /// first one and an empty sequence makes _details[0] throw. ToList makes a new list, so
        /// later changes to the passed sequence do not reach the group.
        /// </summary>
        public BookingDetailByType(Booking booking, IEnumerable<BookingDetail> sourceDetails)
        {
            _parentBooking = booking;
            _details = sourceDetails.ToList();

            var detail = _details[0];
            _arrival = detail.Arrival;
            _departure = detail.Departure;
            // Assigned through the property rather than the field, so the same tag is also written
            // back to every detail in the group.
            LocationType = detail.LocationType;
            _locationTypeId = detail.LocationTypeId;
            _quantity = _details.Count;
            _itemId = detail.ItemId;
            _rateTypeName = detail.RateTypeName;
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add => _propertyChangedEventHandler += value;
            remove => _propertyChangedEventHandler -= value;
        }

        public List<BookingDetail> Details => _details;

        public DateTime? Arrival
        {
            get { return _arrival; }
            set
            {
                if (_arrival == value)
                {
                    return;
                }

                _arrival = value;
                // The previous flag value is saved and put back in finally, so a nested edit keeps
                // the outer state and an exception from a detail setter does not leave the flag
                // raised.
                var editingFromDetailByType = _parentBooking.EditingFromDetailByType;
                try
                {
                    _parentBooking.EditingFromDetailByType = true;
                    foreach (var d in _details)
                    {
                        d.Arrival = value;
                    }
                }
                finally
                {
                    _parentBooking.EditingFromDetailByType = editingFromDetailByType;
                }

                // Raised once for the group after all details have been updated, not once per
                // detail.
                OnPropertyChanged();
            }
        }

        public DateTime? ArrivalDate
        {
            get
            {
                var arrival = Arrival;
                return arrival?.Date;
            }
            // Keeps the current time of day: if Arrival is at 14:30 and a new date is assigned,
            // Arrival becomes that date at 14:30. The new value is expected at midnight, because
            // any time it carries is added on top. With no current Arrival, or a null value, the
            // value is taken as it is.
            set
            {
                var origin = Arrival;
                var originTime = origin?.TimeOfDay;
                if (value != null && originTime != null)
                {
                    Arrival = value.Value.Add(originTime.Value);
                }
                else
                {
                    Arrival = value;
                }
            }
        }

        public DateTime? ArrivalTime
        {
            // Returns the full Arrival, including the date.
            get
            {
                return Arrival;
            }
            // Only the time of day of value is used: setting 09:15 while Arrival already has a
            // date keeps that date and replaces its time. With no current Arrival, the whole
            // value, date and time, is taken.
            set
            {
                var origin = Arrival;
                var date = origin?.Date;
                if (value != null && date != null)
                {
                    Arrival = date.Value.Add(value.Value.TimeOfDay);
                }
                else
                {
                    Arrival = value;
                }
            }
        }


        public DateTime? Departure
        {
            get { return _departure; }
            set
            {
                if (_departure == value)
                {
                    return;
                }

                // Same steps as Arrival: store the value, write it to every detail with the flag
                // raised, then raise one change.
                _departure = value;
                var editingFromDetailByType = _parentBooking.EditingFromDetailByType;
                try
                {
                    _parentBooking.EditingFromDetailByType = true;
                    foreach (var d in _details)
                    {
                        d.Departure = value;
                    }
                }
                finally
                {
                    _parentBooking.EditingFromDetailByType = editingFromDetailByType;
                }

                OnPropertyChanged();
            }
        }

        public DateTime? DepartureDate
        {
            get
            {
                var departure = Departure;
                return departure?.Date;
            }
            // Keeps the current departure time of day, in the same way ArrivalDate does for
            // arrival.
            set
            {
                var origin = Departure;
                var originTime = origin?.TimeOfDay;
                if (value != null && originTime != null)
                {
                    Departure = value.Value.Add(originTime.Value);
                }
                else
                {
                    Departure = value;
                }
            }
        }

        public DateTime? DepartureTime
        {
            get
            {
                return Departure;
            }
            // Replaces only the time of day of Departure and keeps its date; with no current
            // Departure, the whole value is taken.
            set
            {
                var origin = Departure;
                var date = origin?.Date;
                if (value != null && date != null)
                {
                    Departure = date.Value.Add(value.Value.TimeOfDay);
                }
                else
                {
                    Departure = value;
                }
            }
        }

        public LocationsTag LocationType
        {
            get { return _locationType; }
            set
            {
                // Compared by reference, so a different tag instance with equal data still counts
                // as a change and is written to the details.
                if (ReferenceEquals(_locationType, value))
                {
                    return;
                }

                _locationType = value;
                var editingFromDetailByType = _parentBooking.EditingFromDetailByType;
                try
                {
                    _parentBooking.EditingFromDetailByType = true;
                    foreach (var d in _details)
                    {
                        d.LocationType = value;
                    }
                }
                finally
                {
                    _parentBooking.EditingFromDetailByType = editingFromDetailByType;
                }
            }
        }

        public long? LocationTypeId
        {
            get { return _locationTypeId; }
            set
            {
                if (_locationTypeId == value)
                {
                    return;
                }

                _locationTypeId = value;
                var editingFromDetailByType = _parentBooking.EditingFromDetailByType;
                try
                {
                    _parentBooking.EditingFromDetailByType = true;
                    foreach (var d in _details)
                    {
                        d.LocationTypeId = value;
                    }
                }
                finally
                {
                    _parentBooking.EditingFromDetailByType = editingFromDetailByType;
                }

                OnPropertyChanged();
            }
        }

        public string LocationTypeName
        {
            // Resolved lazily and cached in _locationTypeName. The name comes first from the
            // current tag. If only a positive id is known, the tag is loaded from
            // LocationsTag.Cache, and that goes through the LocationType setter, so it also
            // updates every detail. Null, zero and negative ids, such as the -1 from
            // LocationTypeEvaluate, are not looked up, and an unresolved name is returned as an
            // empty string.
            get
            {
                if (_locationTypeName == null && _locationType != null)
                {
                    _locationTypeName = _locationType.Name;
                }

                if (_locationTypeName == null)
                {
                    var locationTypeId = LocationTypeId;
                    if (locationTypeId != null && locationTypeId > 0)
                    {
                        LocationType = LocationsTag.Cache.GetById((long) LocationTypeId);
                        _locationTypeName = _locationType?.Name;
                    }
                }

                return _locationTypeName ?? string.Empty;
            }
            set
            {
                if (_locationTypeName == value)
                {
                    return;
                }

                // A name set directly is written to the details as it is, without being checked
                // against LocationType or LocationTypeId.
                _locationTypeName = value;
                var editingFromDetailByType = _parentBooking.EditingFromDetailByType;
                try
                {
                    _parentBooking.EditingFromDetailByType = true;
                    foreach (var d in _details)
                    {
                        d.LocationTypeName = value;
                    }
                }
                finally
                {
                    _parentBooking.EditingFromDetailByType = editingFromDetailByType;
                }

                OnPropertyChanged();
            }
        }

        public long Quantity
        {
            get { return _quantity; }
            set
            {
                if (_quantity == value)
                {
                    return;
                }

                _quantity = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Unlike the date and location setters, ItemId, Quantity and RateTypeName change only this
        /// object and are never written to the grouped details.
        /// </summary>
        public long ItemId
        {
            get { return _itemId; }
            set
            {
                if (_itemId == value)
                {
                    return;
                }

                _itemId = value;
                OnPropertyChanged();
            }
        }

        public string RateTypeName
        {
            get { return _rateTypeName; }
            set
            {
                if (_rateTypeName == value)
                {
                    return;
                }

                _rateTypeName = value;
                OnPropertyChanged();
            }
        }

        public string GroupKey
        {
            get
            {
                // Must keep the same format as GetGroupKey so that a group and its details produce
                // equal keys. The "g" format uses the current culture's short date and time, and
                // missing parts become empty: no dates, no location type id and item 5 give
                // "___5".
                return $"{Arrival?.ToString("g")}_{Departure?.ToString("g")}_{LocationTypeId}_{ItemId}";
            }
        }

        /// <summary>
        /// Sets tag, id and name together, each through its setter, so every detail gets all three.
        /// A null tag gives id -1 and an empty name, and the result tells whether a tag was
        /// supplied.
        /// </summary>
        public bool LocationTypeEvaluate(LocationsTag locationType)
        {
            LocationType = locationType;
            LocationTypeId = locationType?.Id ?? -1;
            LocationTypeName = locationType?.Name ?? string.Empty;
            return locationType != null;
        }

        /// <summary>
        /// The name comes first in the arguments but the id is assigned first; each assignment
        /// raises its own change.
        /// </summary>
        public void RateTypeEvaluate(string name, long id)
        {
            ItemId = id;
            RateTypeName = name;
        }

        public static string GetGroupKey(BookingDetail d)
        {
            return $"{d.Arrival?.ToString("g")}_{d.Departure?.ToString("g")}_{d.LocationTypeId}_{d.ItemId}";
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters call this without
        /// arguments.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            _propertyChangedEventHandler?.Invoke(this,
                new PropertyChangedEventArgs(propertyName));
        }
    }
}
